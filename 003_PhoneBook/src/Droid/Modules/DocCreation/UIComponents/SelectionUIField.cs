using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// A field whose value is chosen from a list: the chosen item's name.
	/// </summary>
	public class SelectionUIField : BaseUIField
	{
		public SelectionUIField(Context context) : base(context)
		{
		}

		public SelectionUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected SelectionUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public void SetSelected(string selectedName) => ShowValue(selectedName);

		public void ClearSelected() => ShowValue(null);
	}
}
