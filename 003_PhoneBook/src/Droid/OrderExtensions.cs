/*
 * Maps an order, or an order status, to the drawable resource id of the matching status icon.
 */
using PhoneBook;
using PhoneBook.Core;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public static class OrderExtensions
    {
        /// <summary>
        /// Delegates to the status overload with the order's Status.
        /// </summary>
        public static int GetStatusIconResId(this Order order)
        {
            return GetStatusIconResId(order.Status);
        }

        public static int GetStatusIconResId(this OrderStatus status)
        {
            switch (status)
            {
                case OrderStatus.Work:
                    return Resource.Drawable.ic_status_work;
                case OrderStatus.Check:
                    return Resource.Drawable.ic_status_check;
                case OrderStatus.Good:
                    return Resource.Drawable.ic_status_good;
                case OrderStatus.Bad:
                    return Resource.Drawable.ic_status_bad;
                case OrderStatus.Canceled:
                    return Resource.Drawable.ic_status_canceled;
                case OrderStatus.WithoutMark:
                    return Resource.Drawable.ic_status_norm;
                case OrderStatus.Error:
                    return Resource.Drawable.ic_status_wrong;
                case OrderStatus.Sending:
                    return Resource.Drawable.ic_status_sending;

                // Any status not listed returns the platform's transparent colour resource id
                // instead of a status drawable. Callers therefore get a platform resource id, not
                // a status icon.
                default:
                    return Android.Resource.Color.Transparent;
            }
        }
    }
}
