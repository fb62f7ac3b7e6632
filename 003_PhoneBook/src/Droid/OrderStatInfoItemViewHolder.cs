/*
 * Shows one title/value row of a user's expanded statistics, with an optional link button and an
 * optional bottom spacer. The button's handler is a field read at click time. Rebinding can
 * therefore swap the handler without adding another Click subscription.
 */
using System;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class OrderStatInfoItemViewHolder : BaseViewHolder
    {
        public OrderStatInfoItemViewHolder(View itemView) : base(itemView)
        {
            titleView = itemView.FindViewById<TextView>(Resource.Id.title_view);
            valueView = itemView.FindViewById<TextView>(Resource.Id.value_view);
            linkButton = itemView.FindViewById<Button>(Resource.Id.link_button);
            // Subscribed once per holder. While the field is null, a click does nothing.
            linkButton.Click += (_, _) => linkButtonClickHandler?.Invoke();
            bottomSpace = itemView.FindViewById<Space>(Resource.Id.bottom_space);
        }

        public void SetData(string title, string value)
        {
            titleView.Text = title;
            valueView.Text = value;
        }

        public void SetLinkButtonVisibility(bool visible)
        {
            ViewUtil.SetVisibility(linkButton, visible);
        }

        /// <summary>
        /// Pass null to clear the handler on a recycled row that should not link anywhere.
        /// </summary>
        public void SetLinkButtonClickHandler(Action clickHandler)
        {
            linkButtonClickHandler = clickHandler;
        }

        public void SetBottomSpaceVisibility(bool visible)
        {
            ViewUtil.SetVisibility(bottomSpace, visible);
        }

        private readonly TextView titleView;
        private readonly TextView valueView;
        private readonly Button linkButton;
        private readonly Space bottomSpace;

        private Action linkButtonClickHandler;
    }
}
