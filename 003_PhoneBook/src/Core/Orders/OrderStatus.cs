/*
 * Order states: Work is 0, Check 1, Good 3; no member has 2.
 */
namespace PhoneBook.Core.Orders;

public enum OrderStatus
{
	Work,
	Check,
	Good = 3,
	Bad,
	Canceled,
	WithoutMark,
	Sending,
	Error
}
