/*
 * Renders one document quick-filter chip: a title with a fixed colour, an optional icon, and a
 * framed background that switches between the selected and unselected drawables.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules;
using System;
using Utility;

namespace PhoneBook.Droid
{
    public class DocumentsFilterItemViewHolder : BaseQuickFilterItemViewHolder<DocumentsFilterItem, Filter>
    {
        private readonly ImageView imageView;

        protected override int TitleViewId => Resource.Id.document_quick_filter_title;

        public DocumentsFilterItemViewHolder(View itemView, Action<DocumentsFilterItem> clickHandler) : base(itemView, clickHandler)
        {
            TitleView.SetTextColor(GetColor(Resource.Color.black_title_textcolor));
            imageView = itemView.FindViewById<ImageView>(Resource.Id.document_quick_filter_image);
        }

        /// <summary>
        /// The else branch clears the image and hides it, because a recycled holder may still show
        /// the icon of a previously bound item, such as the calendar chip.
        /// </summary>
        protected override void UpdateData(DocumentsFilterItem item, bool isSelected)
        {
            base.UpdateData(item, isSelected);

            if (item.ImageResId is int imageResId)
            {
                imageView.SetImageResource(imageResId);
                ViewUtil.SetVisibility(imageView, true);
            }
            else
            {
                imageView.SetImageDrawable(null);
                ViewUtil.SetVisibility(imageView, false);
            }
        }

        /// <summary>
        /// Selection state is shown only through the background frame; the title colour set in the
        /// constructor stays the same.
        /// </summary>
        protected override void OnSelected()
        {
            ItemView.SetBackgroundResource(Resource.Drawable.quick_filter_frame_selected);
        }

        protected override void OnDeselected()
        {
            ItemView.SetBackgroundResource(Resource.Drawable.quick_filter_frame_unselected);
        }
    }
}
