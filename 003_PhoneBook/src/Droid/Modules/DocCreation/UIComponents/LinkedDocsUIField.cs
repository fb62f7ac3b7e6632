/*
 * Lists the linked documents as rows in the vertical layout that CreateValueView makes as the
 * field's value view. Each SetData call rebuilds every row from scratch.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// A field that lists the documents linked to the new one, each as its number and date.
	/// </summary>
	public class LinkedDocsUIField : BaseUIField
	{
		private LinearLayout listView;

		public LinkedDocsUIField(Context context) : base(context)
		{
		}

		public LinkedDocsUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected LinkedDocsUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public void SetData(List<LinkedDocument> documents)
		{
			// Clearing first makes a repeated call replace the rows rather than add to them.
			listView.RemoveAllViews();
			// A null or empty list shows a single placeholder row instead.
			if (documents == null || documents.Count == 0)
			{
				var placeholder = UIFactory.CreateFieldPlaceholder(Context);
				listView.AddView(placeholder);
				return;
			}
			foreach (var document in documents)
			{
				var itemView = UIFactory.CreateFieldPlaceholder(Context);
				// Number 15 dated 2024-02-01 gives "№ 15 от 01.02.2024". Without a date, only the
				// number is shown.
				ShowValue(itemView, document.RegDate.HasValue ? $"№ {document.Number} от {document.RegDate:dd.MM.yyyy}" : $"№ {document.Number}");
				listView.AddView(itemView);
			}
		}

		protected override View CreateValueView() => listView = new LinearLayout(Context) { Orientation = Orientation.Vertical };
	}
}
