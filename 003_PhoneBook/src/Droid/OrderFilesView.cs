using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The files of an order or of one of its comments.
	/// </summary>
	public class OrderFilesView : FilesView<OrderFile>
	{
		public OrderFilesView(Context context) : base(context)
		{
		}

		public OrderFilesView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected OrderFilesView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
