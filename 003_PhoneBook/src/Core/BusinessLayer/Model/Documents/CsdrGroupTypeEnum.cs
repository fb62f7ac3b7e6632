/*
 * Same strings as CsdrGroupType but without an Unknown member, so the zero default here is Serial.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrGroupTypeEnum
{
	[EnumMember(Value = "SERIAL")]
	Serial,
	[EnumMember(Value = "PARALLEL")]
	Parallel,
}
