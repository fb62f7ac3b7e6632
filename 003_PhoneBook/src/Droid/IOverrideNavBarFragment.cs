/*
 * Nav bar colour given by resource id or nullable Color.
 */
using Android.Graphics;

namespace PhoneBook.Droid;

public interface IOverrideNavBarFragment
{
	int NavBarColorId { get; }
	Color? NavBarColor { get; }
}
