/*
 * Supplies the fixed set of document quick filters: a calendar filter shown as an icon with an
 * empty title, followed by All and three stage filters titled from their Filter value. It inflates
 * a shared quick-filter item layout for each holder and gives per-item margins so the strip lines
 * up with the screen edges.
 */
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace PhoneBook.Droid
{
    public class DocumentsFilterAdapter : BaseQuickFilterAdapter<DocumentsFilterItem, DocumentsFilterItemViewHolder, Filter>, IItemMarginAdapter
    {
        private readonly DocumentsFilterItem calendarFilterItem;
        private readonly DocumentsFilterItem allFilterItem;
        private readonly DocumentsFilterItem consideredFilterItem;
        private readonly DocumentsFilterItem signedFilterItem;
        private readonly DocumentsFilterItem approvedFilterItem;

        /// <summary>
        /// Null while nothing is selected.
        /// </summary>
        public Filter? SelectedFilter => SelectedItem?.Filter;

        public DocumentsFilterAdapter() : base()
        {
            calendarFilterItem = new DocumentsFilterItem(string.Empty, Filter.Calendar) { ImageResId = Resource.Drawable.calendar_button_icon };
            allFilterItem = new DocumentsFilterItem(Filter.All);
            consideredFilterItem = new DocumentsFilterItem(Filter.AfterReview);
            signedFilterItem = new DocumentsFilterItem(Filter.AfterCsdr);
            approvedFilterItem = new DocumentsFilterItem(Filter.AfterSigning);

            // Order is display order, so the calendar item is always first at position 0.
            var data = new List<DocumentsFilterItem> { calendarFilterItem, allFilterItem, consideredFilterItem, signedFilterItem, approvedFilterItem };
            SetData(data);
        }

        protected override DocumentsFilterItemViewHolder CreateQuickFilterViewHolder(Android.Views.ViewGroup parent, Action<DocumentsFilterItem> clickHandler)
        {
            var View = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.base_quick_filter_item, parent, false);

            return new DocumentsFilterItemViewHolder(View, clickHandler);
        }

        /// <summary>
        /// The first item gets the screen's default horizontal margin on the left, and the others
        /// get the smaller gap between filters. Only the last item gets a right margin. With the
        /// five items set here, position 0 gets the default left margin and position 4 also gets
        /// the default right margin. Top and bottom always get the same vertical margin.
        /// </summary>
        public Android.Graphics.Rect? GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            var position = viewHolder.AbsoluteAdapterPosition;
            
            var rect = new Android.Graphics.Rect
            {
                Left = position == 0 ? GetDimensionInt(Resource.Dimension.default_horizontal_margin) : GetDimensionInt(Resource.Dimension.base_quick_filter_left_margin),
            };
            if (position == ItemCount - 1) { rect.Right = GetDimensionInt(Resource.Dimension.default_horizontal_margin); }
            rect.Top = rect.Bottom = GetDimensionInt(Resource.Dimension.large_base_vertical_margin);

            return rect;
        }
    }
}
