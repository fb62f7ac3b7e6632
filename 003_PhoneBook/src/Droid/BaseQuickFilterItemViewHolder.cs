/*
 * Base for one quick-filter cell. It finds the title view, shows the bound item's title, and
 * switches between the selected and deselected looks through the abstract OnSelected and
 * OnDeselected hooks. A click passes the currently bound item to the handler given at
 * construction.
 */
using Android.Views;
using Android.Widget;
using System;

namespace PhoneBook.Droid
{
    public abstract class BaseQuickFilterItemViewHolder<ItemT, FilterT> : BaseViewHolder where ItemT : BaseQuickFilterItemT<FilterT>
    {
        protected abstract int TitleViewId { get; }

        /// <summary>
        /// TitleViewId is read inside this base constructor, before the subclass constructor body
        /// runs, so overrides must return a value that does not depend on subclass fields.
        /// </summary>
        protected BaseQuickFilterItemViewHolder(View itemView, Action<ItemT> clickHandler) : base(itemView)
        {
            itemView.Click += (s, e) =>
            {
                // Clicks before the first SetData are ignored, because Item is still null.
                if (Item != null)
                {
                    clickHandler?.Invoke(Item);
                }
            };
            TitleView = itemView.FindViewById<TextView>(TitleViewId);
        }

        protected TextView TitleView { get; private set; }
        protected ItemT Item { get; private set; }

        protected abstract void OnSelected();
        protected abstract void OnDeselected();

        /// <summary>
        /// UpdateData runs before the selection hook, so OnSelected and OnDeselected restyle views
        /// that are already filled.
        /// </summary>
        public void SetData(ItemT item, bool isSelected)
        {
            Item = item;
            UpdateData(item, isSelected);
            if (isSelected)
            {
                OnSelected();
            }
            else
            {
                OnDeselected();
            }
        }

        protected virtual void UpdateData(ItemT item, bool isSelected)
        {
            TitleView.Text = item.Title;
        }
    }
}
