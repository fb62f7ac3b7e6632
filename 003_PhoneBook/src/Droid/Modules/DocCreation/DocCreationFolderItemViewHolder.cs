/*
 * A list item holder for one folder card. It shows the folder's name, a count phrase and a badge,
 * and passes the bound folder to the click action when tapped.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using System;
using static Utility.StringUtils;

namespace PhoneBook.Droid.Modules.DocCreation
{
	public class DocCreationFolderItemViewHolder: BaseViewHolder
	{
		private TextView nameTextView, countTextView, badgeTextView;
		private Folder folder;

		public DocCreationFolderItemViewHolder(View itemView, Action<Folder> clickAction): base(itemView)
		{
			nameTextView = ItemView.FindViewById<TextView>(Resource.Id.nameTextView);
			countTextView = ItemView.FindViewById<TextView>(Resource.Id.countTextView);
			badgeTextView = ItemView.FindViewById<TextView>(Resource.Id.badgeTextView);

			// Taps are ignored until SetData has bound a folder, and the click action may be null.
			ItemView.Click += (a, b) =>
			{
				if (folder != null)
					clickAction?.Invoke(folder);
			};
		}

		public void SetData(Folder folder)
		{
			this.folder = folder;
			nameTextView.Text = folder.Name;

			// A count of -1 shows only that documents exist, 0 shows that there are none, and any
			// other count shows the number with a word form that GetWordForm chooses from the
			// three given forms.
			if (folder.Count == -1)
				countTextView.Text = "Документы есть";
			else if (folder.Count == 0)
				countTextView.Text = "Документов нет";
			else
				countTextView.Text = $"{folder.Count} " + folder.Count.GetWordForm("документ", "документа", "документов");

			badgeTextView.Text = folder.Badge.ToString();
			// The badge is hidden whenever it is 0 or less. Invisible rather than gone keeps its
			// space in the layout.
			badgeTextView.Visibility = folder.Badge > 0 ? ViewStates.Visible : ViewStates.Invisible;
		}

		public Rect GetShadowOffsets()
        {
            var sh = (float)Context.Resources.GetDimension(Resource.Dimension.cardview_shadow_radius);
			var of = (float)Context.Resources.GetDimension(Resource.Dimension.cardview_shadow_vertical);
            // Left and top shadow insets come from the card shadow radius and vertical dimension.
            // The right and bottom edges reuse the same values.
            ViewUtil.GetShadowOffsets(sh, of, out var left, out var top);
            var bounds = new Rect();
            {
                bounds.Left = left;
                bounds.Top = top;
                bounds.Right = left;
                bounds.Bottom = top;
            };
            return bounds;
        }

    }
}
