/*
 * Lists search history entries as plain TextViews showing each entry's Text, and raises
 * ItemClicked with the tapped entry.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    /// <summary>
    /// The earlier phone book searches, newest first; a tap on one gives it back to search again.
    /// </summary>
    public class PhoneBookSearchHistoryAdapter : RecyclerView.Adapter
    {
        private List<SearchHistory> items = new List<SearchHistory>();

        public event EventHandler<SearchHistory> ItemClicked;

        public void SetData(List<SearchHistory> history)
        {
            // The given list is kept by reference, not copied, and must not be null, because
            // ItemCount reads its Count.
            items = history;
            NotifyDataSetChanged();
        }

        public override int ItemCount => items.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new BaseViewHolder<TextView>(new TextView(parent.Context));
            holder.ItemView.Click += (s, e) =>
            {
                // A tap on a row being removed has no position and raises nothing; otherwise the
                // position indexes items directly.
                if (holder.AbsoluteAdapterPosition != RecyclerView.NoPosition)
                    ItemClicked?.Invoke(this, items[holder.AbsoluteAdapterPosition]);
            };
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((BaseViewHolder<TextView>)holder).ItemView.Text = items[position].Text;
        }
    }
}
