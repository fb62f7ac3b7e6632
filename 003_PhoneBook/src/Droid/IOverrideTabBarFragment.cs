/*
 * A fragment stating whether the tab bar should show.
 */
namespace PhoneBook.Droid;

public interface IOverrideTabBarFragment
{
	bool IsTabBarVisible { get; }
}
