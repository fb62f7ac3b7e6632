/*
 * Folder kinds exchanged as upper-case JSON strings, from FOR_CONSIDERATION to UNREAD_FOLDERS;
 * Unknown at zero is what an unset field of this type holds.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum FolderType
{
	Unknown,
	[EnumMember(Value = "FOR_CONSIDERATION")] ForConsideration,
	[EnumMember(Value = "FOR_APPROVAL")] ForApproval,
	[EnumMember(Value = "FOR_SIGNING")] ForSigning,
	[EnumMember(Value = "REVIEWED")] Reviewed,
	[EnumMember(Value = "PERSONAL_FOLDERS")] PersonalFolders,
	[EnumMember(Value = "UNREAD_FOLDERS")] UnreadFolders,
}
