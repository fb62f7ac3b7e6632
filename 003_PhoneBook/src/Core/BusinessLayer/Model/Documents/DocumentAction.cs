/*
 * Actions a user can take on a document, each paired with an upper-case JSON string through
 * EnumMember; Unknown is member zero, so an unset value reads as it.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum DocumentAction
{
	Unknown,
	[EnumMember(Value = "AGREE")] Agree,
	[EnumMember(Value = "REFUSE")] Refuse,
	[EnumMember(Value = "FORWARD")] Forward,
	[EnumMember(Value = "APPROVE")] Approve,
	[EnumMember(Value = "APPROVE_WITH_REVISION")] ApproveWithRevision,
	[EnumMember(Value = "TAKE_TO_WORK")] TakeToWork, // Взять на рассмотрение
	[EnumMember(Value = "EXECUTION_MARK_CREATE")]
	ExecutionMarkCreate, // Создать напечатанную отметку об исполнении

	[EnumMember(Value = "RESOLUTION_CREATE")]
	ResolutionCreate,

	[EnumMember(Value = "RESOLUTION_APPROVE")]
	ResolutionApprove,

	[EnumMember(Value = "RESOLUTION_APPROVE_WITH_REVISION")]
	ResolutionApproveWithRevision,

	[EnumMember(Value = "RESOLUTION_FORWARD")]
	ResolutionForward,

	[EnumMember(Value = "RESOLUTION_ADD_PROJECT")]
	ResolutionAddProject, // Добавить проект резолюции

	/// <summary>
	/// The string EDIT_DOCUMENT_C_VERSION does not match the member name EditDocument, so search by
	/// the string when tracing server values.
	/// </summary>
	[EnumMember(Value = "EDIT_DOCUMENT_C_VERSION")]
	EditDocument, // Изменить документ С Версия

	/// <summary>
	/// CreateOrder carries no EnumMember value, unlike the named actions around it.
	/// </summary>
	CreateOrder,

	[EnumMember(Value = "EDIT_FORWARD")]
	EditForward
}
