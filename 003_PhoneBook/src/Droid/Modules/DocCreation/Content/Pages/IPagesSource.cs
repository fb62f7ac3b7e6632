/*
 * Indexed document pages with per-page load state and bitmap, loaded onward from a given start
 * index.
 */
using Android.Graphics;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Pages;

public interface IPagesSource
{
	int GetPagesCount();
	DocumentPage GetPage(int index);
	DocumentPageLoadState GetPageLoadState(int index);
	void LoadNextPages(int startIndex);
	Bitmap GetPageImage(int index);
}
