/*
 * Permissions a list block member may carry, each paired with an upper-case JSON string; values
 * are plain ordinals without [Flags], so they cannot be combined bitwise.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrListBlockMemberPermissionEnum
{
	Unknown,
	[EnumMember(Value = "EDIT")] Edit,
	[EnumMember(Value = "CHANGE_USER")] ChangeUser,
	[EnumMember(Value = "DELETE")] Delete,
	[EnumMember(Value = "MOVE")] Move,
	[EnumMember(Value = "ASSIGN_EDS")] AssignEds,
	[EnumMember(Value = "COMPACT_PRESENTATION")] CompactPresentation,
}
