/*
 * List-level permission with one real value, ADD; anything left unset reads as Unknown, member
 * zero.
 */
using System.Runtime.Serialization;
using System.Web;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Extensions;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrListPermissionEnum
{
	Unknown,
	[EnumMember(Value = "ADD")] Add,
}
