/*
 * How a recurrence ends, fixed at ints 0 to 2, with Russian Description labels.
 */
using System.ComponentModel;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

public enum RecurrentControlEndingType
{
	[Description("Нет конечной даты")] NoDate = 0,
	[Description("Количество повторений")] Iterations = 1,
	[Description("Дата окончания")] Date = 2,
}
