/*
 * Member kinds, single user, group and two TO_USER variants, each with a JSON string; Unknown sits
 * at zero as the default.
 */
using System.Runtime.Serialization;
using System.Web;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Extensions;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrMemberTypeEnum
{
	Unknown,
	[EnumMember(Value = "USER")] User,
	[EnumMember(Value = "GROUP")] Group,
	[EnumMember(Value = "TO_USER")] ToUser,
	[EnumMember(Value = "TO_USER_RC")] ToUserRc,
}
