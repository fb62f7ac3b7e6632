/*
 * Lets a fragment shape its action bar: icon, title and colours each come both as a resource id
 * and as a direct value, plus visibility and height flags and an AddViews hook for the toolbar.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using AndroidX.AppCompat.Widget;

namespace PhoneBook.Droid;

public interface IOverrideActionBarFragment
{
	int IconResId { get; }
	Drawable IconDrawable { get; }
	string Title { get; }
	SpannableString TitleFormatted { get; }
	int StatusBarColorResId { get; }
	Color? StatusBarColor { get; }
	int AppBarColorResId { get; }
	Color? AppBarColor { get; }
	bool IsLightStatusBar { get; }
	bool IsTransparentStatusBar { get; }
	bool IsAppBarVisible { get; }
	bool IsToolbarFreeHeight { get; }
	void AddViews(Toolbar toolbar);
}
