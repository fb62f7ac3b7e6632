/*
 * Title row for the subscriber list that adds a horizontal strip of two sort choices, rank and
 * alphabet, and an optional no-data message. Choosing a chip passes its SubscriberSortType to the
 * handler given at construction, while SetSelectedSortType only marks a chip in the adapter.
 * Showing the message also stretches the row to its parent's height, and hiding the message
 * returns the row to its content height.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
    public class SubscribersTitleViewHolder : TitleViewHolder
    {
        private readonly RecyclerView quickSortRecyclerView;
        private readonly LinearLayout noDataLayout;
        private readonly TextView noDataTextView;
        private readonly QuickSortAdapter adapter;

        public SubscribersTitleViewHolder(View itemView, string title, Action<SubscriberSortType> sortTypeChosenHandler) : base(itemView, title, true)
        {
            quickSortRecyclerView = itemView.FindViewById<RecyclerView>(Resource.Id.subscribers_title_sort_list);
            quickSortRecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            quickSortRecyclerView.AddItemDecoration(new ItemMarginDecoration());
            // The adapter field is kept so SetSelectedSortType can reach it later; the item
            // handler forwards only the item's Filter value.
            quickSortRecyclerView.SetAdapter(adapter = new QuickSortAdapter{ ItemChosenHandler = item => sortTypeChosenHandler?.Invoke(item.Filter) });

            noDataLayout = itemView.FindViewById<LinearLayout>(Resource.Id.subscribers_title_no_data);
            noDataTextView = itemView.FindViewById<TextView>(Resource.Id.subscribers_title_no_data_text);
        }

        protected override int TitleTextViewId => Resource.Id.subscribers_title_text;

        public void SetSelectedSortType(SubscriberSortType selectedSortType)
        {
            adapter.SetSelectedFilter(selectedSortType);
        }

        public void ShowNoDataText(int noDataTextResId)
        {
            // The text is set before the layout turns visible; hiding clears it after the layout
            // is gone.
            noDataTextView.SetText(noDataTextResId);
            ShowHideNoDataText(true);
        }

        public void HideNoDataText()
        {
            ShowHideNoDataText(false);
            noDataTextView.Text = string.Empty;
        }

        private void ShowHideNoDataText(bool show)
        {
            ViewUtil.SetVisibility(noDataLayout, show);
            // Match-parent height lets the row with the message fill its parent; wrap-content
            // shrinks it back to its content.
            ItemView.LayoutParameters.Height = show ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;
        }

        /// <summary>
        /// Thin subclasses that bind the generic quick-filter item, adapter and holder to
        /// SubscriberSortType and this row's layout.
        /// </summary>
        class QuickSortItem : BaseQuickFilterItemT<SubscriberSortType>
        {
            public QuickSortItem(string title, SubscriberSortType filter) : base(title, filter)
            {
            }
        }

        class QuickSortAdapter : BaseQuickFilterAdapter<QuickSortItem, QuickSortItemViewHolder, SubscriberSortType>
        {
            public QuickSortAdapter()
            {
                // The order of this list sets the chip order: rank first, then alphabet.
                SetData(new List<QuickSortItem>
                {
                    new QuickSortItem(Context.GetText(Resource.String.subscribers_sort_rank), SubscriberSortType.Rank),
                    new QuickSortItem(Context.GetText(Resource.String.subscribers_sort_alphabet), SubscriberSortType.Alphabet)
                });
            }

            protected override QuickSortItemViewHolder CreateQuickFilterViewHolder(ViewGroup parent, Action<QuickSortItem> clickHandler)
            {
                return new QuickSortItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_subscribers_sort, parent, false), clickHandler);
            }
        }

        class QuickSortItemViewHolder : BaseQuickFilterItemViewHolder<QuickSortItem, SubscriberSortType>
        {
            public QuickSortItemViewHolder(View itemView, Action<QuickSortItem> clickHandler) : base(itemView, clickHandler)
            {
            }

            protected override int TitleViewId => Resource.Id.subscribers_sort_item_title;

            /// <summary>
            /// Selection is shown by swapping the title colour and the background drawable;
            /// OnDeselected restores the unselected pair.
            /// </summary>
            protected override void OnSelected()
            {
                TitleView.SetTextColor(GetColor(Resource.Color.subscribers_sort_item_text_selected));
                ItemView.SetBackgroundResource(Resource.Drawable.subscribers_sort_item_background_selected);
            }

            protected override void OnDeselected()
            {
                TitleView.SetTextColor(GetColor(Resource.Color.subscribers_sort_item_text));
                ItemView.SetBackgroundResource(Resource.Drawable.subscribers_sort_item_background);
            }
        }
    }
}
