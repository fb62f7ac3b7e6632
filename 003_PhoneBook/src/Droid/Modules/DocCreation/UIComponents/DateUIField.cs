/*
 * Holds a nullable date and shows it as day.month.year through the base field's ShowValue.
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
	/// A date field of the card, the date as 01.02.2024.
	/// </summary>
	public class DateUIField : BaseUIField
	{
		private DateTime? date;

		public DateUIField(Context context) : base(context)
		{
		}

		public DateUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected DateUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public DateTime? Date
		{
			get => date;
			set
			{
				// A null date is stored and passed on as null. The getter returns the stored
				// value, not the shown text.
				date = value;
				ShowValue(value?.ToString("dd.MM.yyyy"));
			}
		}
	}
}
