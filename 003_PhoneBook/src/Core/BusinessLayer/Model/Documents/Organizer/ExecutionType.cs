/*
 * Kinds of execution step; numbering starts at 1, so the value 0 has no name.
 */
namespace PhoneBook.Core.BusinessLayer.Model.Documents.Organizer
{
	public enum ExecutionType
	{
		ToControl = 1,
		ToExecution,
		ByExecutor,
		ReExecution,
		Completed,
		Finished
	}
}
