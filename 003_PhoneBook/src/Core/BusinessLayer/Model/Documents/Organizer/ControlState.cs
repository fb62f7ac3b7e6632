/*
 * A flag set of control states: each value is a distinct bit, so several states can be combined
 * and tested with bitwise and or HasFlag.
 */
using PhoneBook.Core.ErrorsHandling;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Organizer
{
	[Flags]
	public enum ControlState
	{
		None = 0x0,
		Created = 0x1,
		OnControl = 0x2,
		Executed = 0x4,
		Assigned = 0x8,
		Rejected = 0x10,
		OnExecution = 0x20,
		Unchanged = 0x40
	}
}
