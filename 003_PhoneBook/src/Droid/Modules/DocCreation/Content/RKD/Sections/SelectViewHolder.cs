/*
 * Row holder for a SelectionUIField. It re-raises the field's Edit event with the holder itself as
 * sender, so a listener can identify the row.
 */
using Android.Content;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using System;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public class SelectViewHolder : BaseViewHolder
	{
		public SelectionUIField SelectionField { get; private set; }

		public event EventHandler Edit;

		public SelectViewHolder(Context context) : base(context)
		{
			SelectionField = new SelectionUIField(Context);
			SelectionField.Edit += SelectionField_Edit;
			ContentLayout.AddView(SelectionField);
		}

		private void SelectionField_Edit(object sender, EventArgs e)
		{
			Edit?.Invoke(this, EventArgs.Empty);
		}
	}
}
