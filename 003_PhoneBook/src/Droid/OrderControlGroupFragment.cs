using System;
using Android.OS;
using Newtonsoft.Json;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class OrderControlGroupFragment : OrderControlFragment
    {
        private const string OrderGroupArgKey = "orderGroup";
        private OrderGroup orderGroup;

        /// <summary>
        /// Local copy of the unseen count. It is compared with the group's count on back to decide
        /// whether an update is needed.
        /// </summary>
        private int unseenOrdersCount;

        public static OrderControlGroupFragment NewInstance(bool isTodoOrders,
            OrderSearchRequest filterSearchRequest, OrderGroup orderGroup)
        {
            return new OrderControlGroupFragment(isTodoOrders, filterSearchRequest, orderGroup);
        }

        public OrderControlGroupFragment()
        {
        }
        
        private OrderControlGroupFragment(bool isTodoOrders, OrderSearchRequest filterSearchRequest, OrderGroup orderGroup)
                : base(isTodoOrders, filterSearchRequest)
        {
            // The group is also kept in Arguments for a fragment that the system recreates through
            // the public parameterless constructor.
            this.orderGroup = orderGroup;
            Arguments.PutString(OrderGroupArgKey, JsonConvert.SerializeObject(orderGroup));

            unseenOrdersCount = orderGroup.UnseenCount;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When the fragment is recreated, the field is empty and the group is restored from
            // the JSON in Arguments.
            orderGroup ??= JsonConvert.DeserializeObject<OrderGroup>(Arguments.GetString(OrderGroupArgKey));
        }

        public override int IconResId => Resource.Drawable.orders;

        public override bool IsTabBarVisible => false;
        public override int AppBarColorResId => Resource.Color.white;

        protected override bool IsGroupViewMode => true;

        protected override bool IsAddOrderButtonVisible => false;

        protected override string GroupAuthorServerId => IsTodoOrders ? orderGroup.UserId : base.GroupAuthorServerId;
        protected override string GroupExecutorServerId => IsTodoOrders ? base.GroupExecutorServerId : orderGroup.UserId;

        public override bool OnBackPressed()
        {
            var result = base.OnBackPressed();
            // Writes the count back and notifies the parent only when back was handled and at
            // least one order was seen.
            if (result && unseenOrdersCount != orderGroup.UnseenCount)
            {
                orderGroup.UnseenCount = unseenOrdersCount;
                OrderGroupUpdated?.Invoke(this, orderGroup);
            }

            return result;
        }

        protected override void HandleOrderSeen(object sender, Order e)
        {
            // Never goes below zero, even if more orders are reported seen than the group had
            // unseen.
            if (unseenOrdersCount > 0)
            {
                unseenOrdersCount--;
            }
        }

        public event EventHandler<OrderGroup> OrderGroupUpdated;
    }
}
