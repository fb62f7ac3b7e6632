/*
 * Holds a string and shows it through the base field's ShowValue.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// A text field of the card.
	/// </summary>
	public class TextUIField : BaseUIField
	{
		private string text;

		public TextUIField(Context context) : base(context)
		{
		}

		public TextUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected TextUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public string Text
		{
			get => text;
			set
			{
				// The getter returns the string as it was set, not the shown text.
				text = value;
				ShowValue(value);
			}
		}
	}
}
