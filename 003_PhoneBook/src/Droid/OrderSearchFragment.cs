/*
 * A full-screen order search: a toolbar search bar with a cancel button, above a list of saved
 * search history. Typed text lives in EnteredSearchQuery, which copies itself into the bar.
 * Confirming with Done or by tapping a history item saves the prepared query to history and raises
 * QueryEntered with the entered text. History is reloaded on each resume. Removing one entry or
 * clearing all updates both the history manager and the adapter.
 */
using PhoneBook.Core.Utility;
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;

using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class OrderSearchFragment : CustomizableFragment
    {
        /// <summary>
        /// Bundle key under which NewInstance(query) stores the initial query for OnCreate.
        /// </summary>
        private const string QueryArgKey = "queryArg";

        public event EventHandler<string> QueryEntered;
        public event EventHandler Canceled;

        private RecyclerView recyclerView;
        private OrderSearchHistoryAdapter adapter;
        private ToolbarTextButtonItem cancelButtonItem;
        private ToolbarSearchBarItem searchBarItem;
        private string enteredSearchQuery;

        public static OrderSearchFragment NewInstance()
        {
            return new OrderSearchFragment();
        }

        /// <summary>
        /// The query goes into Arguments rather than a field, so OnCreate reads it from the bundle.
        /// </summary>
        public static OrderSearchFragment NewInstance(string query)
        {
            var bundle = new Bundle();
            bundle.PutString(QueryArgKey, query);

            return new OrderSearchFragment { Arguments = bundle };
        }

        public OrderSearchFragment()
        {
        }

        private string EnteredSearchQuery
        {
            get => enteredSearchQuery;
            set
            {
                enteredSearchQuery = value;

                // Skips the write when the bar already shows this value, for example when the
                // change came from the bar's own QueryChanged. Before OnCreate builds the bar,
                // only the field is set.
                if (searchBarItem != null && searchBarItem.Query != enteredSearchQuery)
                {
                    searchBarItem.Query = enteredSearchQuery;
                }
            }
        }

        /// <summary>
        /// Recomputed on every read from the current entered text; it is used for the empty check
        /// and for saving to history.
        /// </summary>
        private string PreparedSearchQuery => SearchHelper.PrepareSearchQuery(EnteredSearchQuery);

        private SearchHistoryManager SearchHistoryManager => dataManager.OrderSearchHistoryManager;

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        public override bool IsLightStatusBar => true;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.color_light_main;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems =>
            new ToolbarBaseItem[] { searchBarItem, cancelButtonItem };

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Null Arguments (from the parameterless NewInstance) or a missing key both give an
            // empty query.
            EnteredSearchQuery = Arguments?.GetString(QueryArgKey, string.Empty) ?? string.Empty;
            cancelButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.cancel))
            {
                ClickAction = () =>
                {
                    // Pops this screen, then notifies listeners that the search was cancelled.
                    Activity.OnBackPressed();
                    Canceled?.Invoke(this, EventArgs.Empty);
                }
            };

            searchBarItem = new ToolbarSearchBarItem
            {
                Query = EnteredSearchQuery,
            };

            // Opens the keyboard as soon as the bar's view is set, so the user can type at once.
            searchBarItem.ViewSet += (a, b) => { ShowKeyboard(searchBarItem.SearchBar); };

            searchBarItem.QueryChanged += (_, searchQuery) =>
            {
                // A lower-cased match with the log viewer text opens the log viewer instead of
                // keeping the text, then clears the query.
                if (searchQuery.ToLower() == GetText(Resource.String.log_viewer_query_text))
                {
                    HideKeyboard();
                    FragmentActivity.AddFragment(new LogViewerFragment());
                    EnteredSearchQuery = string.Empty;
                }
                else
                {
                    EnteredSearchQuery = searchQuery;
                }
            };

            searchBarItem.DoneClicked += (a, b) =>
            {
                // An empty prepared query only shows an alert; nothing is saved and QueryEntered
                // is not raised.
                if (string.IsNullOrEmpty(PreparedSearchQuery))
                {
                    var alertDialogFr = new AlertDialogFragment(
                        GetText(Resource.String.title_attention),
                        GetText(Resource.String.empty_search_query),
                        GetText(Resource.String.button_close));
                    FragmentActivity.ShowDialogFragment(alertDialogFr, "alertDialog");
                    return;
                }

                OnSearchQueryEntered();
            };

            adapter = new OrderSearchHistoryAdapter();
            // Tapping a history item fills the query and confirms it straight away, without the
            // empty check that Done applies.
            adapter.ItemClicked += (_, item) =>
            {
                EnteredSearchQuery = item.Text;
                OnSearchQueryEntered();
            };
            adapter.NeedToRemoveItem += (_, item) =>
            {
                SearchHistoryManager.RemoveSearchQueryById(item.Id);
                adapter.RemoveItem(item);
            };
            adapter.NeedToClearHistory += (a, b) =>
            {
                SearchHistoryManager.RemoveAllSearchQuery();
                adapter.Clear();
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The cached view is reused as is; the adapter was already attached the first time.
            if (view != null)
            {
                return view;
            }

            view = inflater.Inflate(Resource.Layout.order_search, container, false);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.search_history_recycler_view);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.SetAdapter(adapter);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Refreshes history on every resume, so searches saved elsewhere appear when the user
            // returns.
            adapter.SetData(SearchHistoryManager.GetSearchHistory());
        }

        public override bool OnBackPressed()
        {
            // The keyboard is hidden only when the base class handled the back press.
            bool isMainOnBackPressed = base.OnBackPressed();
            if (isMainOnBackPressed)
            {
                HideKeyboard();
            }

            return isMainOnBackPressed;
        }

        public void Clear()
        {
            EnteredSearchQuery = string.Empty;
        }

        private void OnSearchQueryEntered()
        {
            HideKeyboard();

            // History stores the prepared form of the query, while the event below carries the
            // entered text unchanged.
            SearchHistoryManager.SaveSearchQuery(PreparedSearchQuery, false);

            QueryEntered?.Invoke(this, EnteredSearchQuery);
        }
    }
}
