/*
 * A tab bar fragment with a single Reset call.
 */
namespace PhoneBook.Droid;

public interface ITabBarFragment
{
	void Reset();
}
