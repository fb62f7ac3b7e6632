/*
 * Adds nothing to FilesView but fixes its item type to DocumentFile, with the three constructors
 * used when the view is made in code, inflated from XML or bridged from Java.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The files of a document's decision or comment.
	/// </summary>
	public class DocumentFilesView : FilesView<DocumentFile>
	{
		public DocumentFilesView(Context context) : base(context)
		{
		}

		public DocumentFilesView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected DocumentFilesView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
