/*
 * Shows a nested folder row: the folder click action goes to the base constructor, and the
 * overridden OnDataChanged sets the icon from GetFolderIconId and the title from the folder name.
 */
using System;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    public class DocumentNestedFolderViewHolder : BaseDocumentFolderViewHolder
    {
        #region Fields
        private readonly ImageView iconView;
        private readonly TextView titleTextView;
        private readonly TextView subtitleTextView;
        #endregion
        
        #region Ctor
        public DocumentNestedFolderViewHolder(View itemView, Action<Folder> clickAction)
            : base(itemView, clickAction)
        {
            iconView = ItemView.FindViewById<ImageView>(Resource.Id.iconView);
            titleTextView = ItemView.FindViewById<TextView>(Resource.Id.titleTextView);
            subtitleTextView = ItemView.FindViewById<TextView>(Resource.Id.subtitleTextView);
            // The subtitle is hidden once here, and nothing else in this class shows it again.
            subtitleTextView.SetVisibility(false);
        }
        #endregion

        #region Methods override
        protected override void OnDataChanged()
        {
            iconView.SetImageResource(GetFolderIconId());
            titleTextView.Text = Folder.Name;
        }
        #endregion
    }
}
