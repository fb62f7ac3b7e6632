/*
 * A view exposing title and subtitle TextViews for a toolbar.
 */
using Android.Widget;

namespace PhoneBook.Droid;

public interface IToolbarTitleItemView
{
	TextView TitleTextView { get; }
	TextView SubtitleTextView { get; }
}
