/*
 * Statistic periods with lower-case English Description strings, month to year.
 */
using System.ComponentModel;

namespace PhoneBook.Core.Orders;

public enum UserStatPeriod
{
	[Description("month")] Month,
	[Description("quarter")] Quarter,
	[Description("year")] Year
}
