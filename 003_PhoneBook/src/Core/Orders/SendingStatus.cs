/*
 * Send outcome, Ok at zero, then Sending and Error.
 */
namespace PhoneBook.Core.Orders;

public enum SendingStatus
{
	Ok,
	Sending,
	Error
}
