/*
 * Block-level permissions, ADD or TYPE, with Unknown as the zero value an unset field reads as.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrListBlockPermissionEnum
{
	Unknown,
	[EnumMember(Value = "ADD")] Add,
	[EnumMember(Value = "TYPE")] Type,
}
