/*
 * Concrete folder row showing the icon, title, item count and badge. It looks up its child views
 * once in the constructor and fills them each time OnDataChanged runs.
 */
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	public class DocumentFolderViewHolder : BaseDocumentFolderViewHolder
	{
		private readonly ImageView iconView;
		private readonly TextView badgeTextView;
		private readonly TextView titleTextView;
		private readonly TextView numberTextView;

		public DocumentFolderViewHolder(View itemView, System.Action<Folder> clickAction) : base(itemView, clickAction)
		{
			iconView = ItemView.FindViewById<ImageView>(Resource.Id.document_folder_item_icon);
			badgeTextView = ItemView.FindViewById<TextView>(Resource.Id.document_folder_item_badge);
			titleTextView = ItemView.FindViewById<TextView>(Resource.Id.document_folder_item_title);
			numberTextView = ItemView.FindViewById<TextView>(Resource.Id.document_folder_item_counter);
		}

		/// <summary>
		/// Reads Folder without a null check, so SetData must be given a non-null folder.
		/// </summary>
		protected override void OnDataChanged()
		{
			titleTextView.Text = Folder.Name;

			// A count of zero or less gives empty text, and the next line then hides the counter.
			numberTextView.Text = Folder.Count > 0 ? Folder.Count.ToString() : string.Empty;
			ViewUtil.SetVisibility(numberTextView, !string.IsNullOrEmpty(numberTextView.Text));

			iconView.SetImageResource(GetFolderIconId());

			// The badge text is limited to two digits. When the helper returns empty text the
			// badge is hidden.
			badgeTextView.Text = BadgeHelper.GetBadgeText(Folder.Badge, BadgeHelper.BadgeNumberLength.TwoDigits);
			ViewUtil.SetVisibility(badgeTextView, !string.IsNullOrEmpty(badgeTextView.Text));
		}
	}
}
