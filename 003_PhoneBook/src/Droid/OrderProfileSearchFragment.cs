/*
 * Specialises the generic user search screen for order users. The base class drives the search and
 * the list; it calls SearchUsers with the query and page number to fetch a page, and CreateAdapter
 * for the list adapter.
 */
using PhoneBook.Core;
using PhoneBook.Core.Orders;
using PhoneBook.Core.Utility;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PhoneBook.Droid
{
    public class OrderProfileSearchFragment : UserSearchFragment<UserSearchAdapter<OrderUser>,
        OrderUser, GetUsersReply>
    {
        public static OrderProfileSearchFragment NewInstance(string fromWhomTitle)
        {
            return new OrderProfileSearchFragment(fromWhomTitle);
        }

        public OrderProfileSearchFragment()
        {
        }

        /// <summary>
        /// Passes the title through to the base search screen.
        /// </summary>
        protected OrderProfileSearchFragment(string fromWhomTitle) : base(fromWhomTitle)
        {
        }

        protected override string LogTag => nameof(OrderProfileSearchFragment);

        protected override async Task<GetUsersReply> SearchUsers(string query, int pageNumber)
        {
            // A null or empty query skips the server and returns an empty page with More false, so
            // there is nothing to page through.
            if (string.IsNullOrEmpty(query))
                return new GetUsersReply { Users = new List<OrderUser>(), More = false };

            return await DataManager.Instance.OrderSynchronization.SearchUsers(query, pageNumber);
        }

        protected override UserSearchAdapter<OrderUser> CreateAdapter()
        {
            return new UserSearchAdapter<OrderUser>();
        }
    }
}
