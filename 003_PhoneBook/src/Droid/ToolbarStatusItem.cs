using Android.Views;
using Android.Widget;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A toolbar item that shows an order status as text and an icon taken from child views of the
    /// attached status view. The status can be set before or after the view; Update runs at both
    /// points and skips any child view that is missing.
    /// </summary>
    public class ToolbarStatusItem : ToolbarBaseItem
    {
        #region Publics

        public OrderStatus Status
        {
            get => status;
            set
            {
                status = value;
                Update();
            }
        }

        public ToolbarStatusItem() { }

        public void SetView(View statusView, int titleViewId, int iconViewId)
        {
            // The child views are looked up by the ids the caller passes, so the same item works
            // with different status layouts.
            View = statusView;
            if (View == null)
            {
                titleView = null;
                iconView = null;
            }
            else
            {
                titleView = View.FindViewById<TextView>(titleViewId);
                iconView = View.FindViewById<ImageView>(iconViewId);
                Update();
            }
        }
        #endregion


        #region Internals

        private TextView titleView;
        private ImageView iconView;
        private OrderStatus status;

        private void Update()
        {
            if (titleView != null)
            {
                // The text and the icon resource both come from helpers for the order status.
                titleView.Text = Order.GetStatusText(status);
            }
            if (iconView != null)
            {
                iconView.SetImageResource(OrderExtensions.GetStatusIconResId(status));
            }
        }

        #endregion
    }
}
