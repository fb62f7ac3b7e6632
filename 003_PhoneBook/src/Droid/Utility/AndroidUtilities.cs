/*
 * Posts actions to the application's shared handler, right away when the delay is zero and
 * otherwise after that many milliseconds.
 */
using System;
using Android.Views;
using Java.Lang;

namespace PhoneBook.Droid.Utility
{
	public class AndroidUtilities
	{
		public static void RunOnUIThread(Action action)
		{
			RunOnUIThread(action, 0);
		}

		public static void RunOnUIThread(Action action, long delayMillis)
		{
			if (delayMillis == 0)
			{
				PhoneBookApplication.ApplicationHandler.Post(action);
			}
			else
			{
				PhoneBookApplication.ApplicationHandler.PostDelayed(action, delayMillis);
			}
		}
	}
}
