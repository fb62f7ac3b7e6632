/*
 * Features a list block member can show; each JSON string is shorter than its member name, such as
 * EDS for IsEdsVisible.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrListBlockMemberFeaturesEnum
{
	Unknown,
	[EnumMember(Value = "EDS")] IsEdsVisible,
	[EnumMember(Value = "INTERNAL")] IsInternalCsdrVisible,
	[EnumMember(Value = "MANUAL")] IsManualVisible,
	[EnumMember(Value = "COMPACT")] IsCompactVisible,
}
