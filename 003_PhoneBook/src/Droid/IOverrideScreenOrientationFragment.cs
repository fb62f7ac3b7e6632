/*
 * A fragment stating the screen orientation it asks for.
 */
using Android.Content.PM;

namespace PhoneBook.Droid;

public interface IOverrideScreenOrientationFragment
{
	ScreenOrientation RequestedScreenOrientation { get; }
}
