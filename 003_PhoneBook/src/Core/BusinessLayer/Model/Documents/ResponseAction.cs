/*
 * Follow-up actions such as GO_BACK or REFRESH; with no Unknown member, zero and so the default is
 * None.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum ResponseAction
{
	[EnumMember(Value = "NONE")] None,
	[EnumMember(Value = "GO_BACK")] GoBack,
	[EnumMember(Value = "REFRESH")] Refresh,
	[EnumMember(Value = "WITHOUT_SIGN")] WithoutSign,
	[EnumMember(Value = "GO_NEXT")] GoNext,
}
