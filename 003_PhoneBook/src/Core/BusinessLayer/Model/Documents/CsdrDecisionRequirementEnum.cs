/*
 * Decision requirement values handled by DefaultUnknownStringEnumConverter; Unknown is first, so
 * it is the zero default of any unset field.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrDecisionRequirementEnum
{
	Unknown,
	[EnumMember(Value = "NONE")]
	None,
	[EnumMember(Value = "OWN_SIGNATURE")]
	OwnSignature,
	[EnumMember(Value = "DIGITAL_SIGNATURE")]
	DigitalSignature,
}
