/*
 * Order actions numbered 0 to 3, Cancel through Accepted.
 */
namespace PhoneBook.Core.Orders;

public enum OrderActionType
{
	Cancel,
	Reject,
	Approve,
	Accepted
}
