/*
 * A search-mode variant of the order list. It hides the add button and tab bar and shows a
 * read-only search bar in the toolbar. Tapping the bar opens OrderSearchFragment, pre-filled with
 * the current SearchQuery. When a query is entered there, that screen is popped and the query is
 * applied here through SetSearchQuery. The query given to NewInstance is applied at the end of
 * OnCreate, once the bar exists.
 */
using static PhoneBook.Core.Orders.GetUsersReply;
using System.Collections.Generic;
using PhoneBook.Core.Orders;
using Android.OS;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class OrderControlSearchableFragment : OrderControlFragment
    {
        private ToolbarSearchBarItem searchBarItem;
        /// <summary>
        /// Holds the query to apply in OnCreate; null input becomes empty. The parameterless
        /// constructor leaves it null.
        /// </summary>
        private readonly string initSearchQuery;

        public static OrderControlSearchableFragment NewInstance(string searchQuery, bool isTodoOrders,
            OrderSearchRequest filterSearchRequest)
        {
            return new OrderControlSearchableFragment(searchQuery, isTodoOrders, filterSearchRequest);
        }

        /// <summary>
        /// Used when Android recreates the fragment; this path skips the base arguments and the
        /// initial query.
        /// </summary>
        public OrderControlSearchableFragment()
        {
        }

        private OrderControlSearchableFragment(string searchQuery, bool isTodoOrders,
            OrderSearchRequest filterSearchRequest) :
            base(isTodoOrders, filterSearchRequest)
        {
            initSearchQuery = searchQuery ?? string.Empty;
        }

        protected override bool IsSearchMode => true;

        protected override bool IsAddOrderButtonVisible => false;

        public override bool IsTabBarVisible => false;

        public override int IconResId => Resource.Drawable.main_menu_icon;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.color_purple_blue;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems =>
            new ToolbarSearchBarItem[] { searchBarItem };

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Built before SetSearchQuery runs below, because SetSearchQuery writes to this item.
            searchBarItem = new ToolbarSearchBarItem
            {
                IsEditable = false,
                ClickAction = () =>
                {
                    var fragment = OrderSearchFragment.NewInstance(SearchQuery);
                    // Pops the search screen first, then applies the query, so the list updates
                    // once this fragment is on top again.
                    fragment.QueryEntered += (_, quary) =>
                    {
                        Activity.OnBackPressed();
                        SetSearchQuery(quary);
                    };
                    fragment.Canceled += (a, b) =>
                    {
                        Activity.OnBackPressed();
                    };
                    FragmentActivity.AddFragment(fragment);
                }
            };
            SetSearchQuery(initSearchQuery);
        }

        public override void AddViews(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            base.AddViews(toolbar);

            // Gives the search bar a white rounded background, with its corner radius taken from
            // the spinner border dimension.
            searchBarItem.SearchBarLayout.Background =
                ViewUtil.GetRoundedBgDrawable(
                    GetColor(Resource.Color.color_white),
                    GetDimensionInt(Resource.Dimension.border_spinner_radius));

        }

        private void SetSearchQuery(string searchQuery)
        {
            // Chained assignment: the base SearchQuery is set first, then the bar shows the same
            // value, so the two never differ.
            searchBarItem.Query = SearchQuery = searchQuery;
        }
    }
}
