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

        /// <summary>
        /// Title row with a horizontal quick-sort strip; choosing an item passes its sort type to
        /// the handler.
        /// </summary>
        public SubscribersTitleViewHolder(View itemView, string title, Action<SubscriberSortType> sortTypeChosenHandler) : base(itemView, title, true)
        {
            quickSortRecyclerView = itemView.FindViewById<RecyclerView>(2131362732);
            quickSortRecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            quickSortRecyclerView.AddItemDecoration(new ItemMarginDecoration());
            quickSortRecyclerView.SetAdapter(adapter = new QuickSortAdapter{ ItemChosenHandler = item => sortTypeChosenHandler?.Invoke(item.Filter) });

            noDataLayout = itemView.FindViewById<LinearLayout>(2131362730);
            noDataTextView = itemView.FindViewById<TextView>(2131362731);
        }

        protected override int TitleTextViewId => 2131362733;

        /// <summary>
        /// Marks the chosen sort type in the strip without calling the handler.
        /// </summary>
        public void SetSelectedSortType(SubscriberSortType selectedSortType)
        {
            adapter.SetSelectedFilter(selectedSortType);
        }

        public void ShowNoDataText(int noDataTextResId)
        {
            noDataTextView.SetText(noDataTextResId);
            ShowHideNoDataText(true);
        }

        /// <summary>
        /// Hidden before the text is cleared so an empty message is never shown.
        /// </summary>
        public void HideNoDataText()
        {
            ShowHideNoDataText(false);
            noDataTextView.Text = string.Empty;
        }

        private void ShowHideNoDataText(bool show)
        {
            ViewUtil.SetVisibility(noDataLayout, show);
            // While the no-data text shows, the row fills the parent height so the message takes
            // the list area; otherwise it shrinks to its content.
            ItemView.LayoutParameters.Height = show ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;
        }

        class QuickSortItem : BaseQuickFilterItemT<SubscriberSortType>
        {
            public QuickSortItem(string title, SubscriberSortType filter) : base(title, filter)
            {
            }
        }

        class QuickSortAdapter : BaseQuickFilterAdapter<QuickSortItem, QuickSortItemViewHolder, SubscriberSortType>
        {
            /// <summary>
            /// Fixed set of two sort options in display order: rank, then alphabet.
            /// </summary>
            public QuickSortAdapter()
            {
                SetData(new List<QuickSortItem>
                {
                    new QuickSortItem(Context.GetText(2131952256), SubscriberSortType.Rank),
                    new QuickSortItem(Context.GetText(2131952255), SubscriberSortType.Alphabet)
                });
            }

            protected override QuickSortItemViewHolder CreateQuickFilterViewHolder(ViewGroup parent, Action<QuickSortItem> clickHandler)
            {
                return new QuickSortItemViewHolder(LayoutInflater.From(parent.Context).Inflate(2131558628, parent, false), clickHandler);
            }
        }

        class QuickSortItemViewHolder : BaseQuickFilterItemViewHolder<QuickSortItem, SubscriberSortType>
        {
            public QuickSortItemViewHolder(View itemView, Action<QuickSortItem> clickHandler) : base(itemView, clickHandler)
            {
            }

            protected override int TitleViewId => 2131362583;

            protected override void OnSelected()
            {
                TitleView.SetTextColor(GetColor(2131100696));
                ItemView.SetBackgroundResource(2131230975);
            }

            protected override void OnDeselected()
            {
                TitleView.SetTextColor(GetColor(2131099715));
                ItemView.SetBackgroundResource(2131230979);
            }
        }
    }
}
