/*
 * Gives subclasses a helper that loads an Android font resource by id, using the application
 * context.
 */
using Android.Graphics;
using AndroidX.Core.Content.Resources;
using Microsoft.Maui.ApplicationModel;

namespace PhoneBook.Droid
{
	public class BaseFont
	{
		protected static Typeface GetFont(int fontId) => ResourcesCompat.GetFont(global::Android.App.Application.Context, fontId);
	}
}
