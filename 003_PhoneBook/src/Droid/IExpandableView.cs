/*
 * A view that reports and sets its open or closed mode.
 */
namespace PhoneBook.Droid;

public interface IExpandableView
{
	bool IsOpen { get; }

	void SetOpenMode(bool isOpen);
}
