/*
 * Resolution kinds whose member names equal their upper-case JSON strings; UNKNOWN is zero and
 * carries no string. SP_PROJECT and CSDR_PROJECT are values of their own, not modifiers of SP and
 * CSDR.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum ResolutionType
{
	UNKNOWN,
	[EnumMember(Value = "APPROVED")] APPROVED,
	[EnumMember(Value = "PROJECT")] PROJECT,
	[EnumMember(Value = "FORWARD")] FORWARD,
	[EnumMember(Value = "PROTOCOL")] PROTOCOL,
	[EnumMember(Value = "CSDR")] CSDR,
	[EnumMember(Value = "EXECUTION")] EXECUTION,
	[EnumMember(Value = "INTERMEDIATE_EXECUTION")] INTERMEDIATE_EXECUTION,
	[EnumMember(Value = "CSDR_PROJECT")] CSDR_PROJECT,
	[EnumMember(Value = "SP")] SP, // Служебная переписка
	[EnumMember(Value = "SP_PROJECT")] SP_PROJECT, // Документ переписки в работе
}
