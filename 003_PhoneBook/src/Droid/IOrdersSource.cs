/*
 * Asks whether an order reference id is already in use, given the sending view.
 */
namespace PhoneBook.Droid;

public interface IOrdersSource
{
	bool OrderReferenceAlreadyInUse(OrderView sender, string orderReferenceId);
}
