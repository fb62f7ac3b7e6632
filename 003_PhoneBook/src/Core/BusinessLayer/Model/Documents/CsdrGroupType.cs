/*
 * Serial or parallel group kind read from JSON strings; Unknown, as member zero, is what an unset
 * field of this type holds.
 */
using System.Runtime.Serialization;
using System.Web;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Extensions;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrGroupType
{
	Unknown,
	[EnumMember(Value = "SERIAL")]
	Serial,
	[EnumMember(Value = "PARALLEL")]
	Parallel,
}
