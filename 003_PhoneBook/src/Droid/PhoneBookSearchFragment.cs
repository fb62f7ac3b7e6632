/*
 * Runs a phone book search screen that shows saved search history while the query is blank. On any
 * other query change it runs a background search for departments and contacts. Each new query
 * cancels the previous search through a shared CancellationTokenSource, so only the latest search
 * may publish results to the adapter. When created with a department server id, contacts in that
 * department are listed apart from all other matches. Tapping a result saves the query and pushes
 * a profile, department or subscriber screen onto MainActivity.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
	public class PhoneBookSearchFragment : CustomizableFragment
	{
		/// <summary>
		/// Tag for errors logged by SearchDemanded.
		/// </summary>
		const string logTag = "search";

		/// <summary>
		/// Bundle key written by NewInstance(string) and read back in OnCreateView.
		/// </summary>
		const string departmentServerIdArgKey = "departmentServerIdArgKey";

		/// <summary>
		/// Set only from the arguments in OnCreateView; when null, results are not split into
		/// context and global groups.
		/// </summary>
		private Department department;

		private SearchPanelViewHolder searchPanelViewHolder;
		private RecyclerView recyclerView;
		private SearchAdapter searchAdapter;
		private PhoneBookSearchHistoryAdapter searchHistoryAdapter;
		/// <summary>
		/// Replaced on every DemandSearch after the old source is cancelled, so a search still in
		/// flight sees cancellation and drops its results.
		/// </summary>
		private CancellationTokenSource searchCancellationTokenSource = new CancellationTokenSource();

		private ToolbarTextButtonItem cancelButtonItem;

		private MainActivity MainActivity => Activity as MainActivity;

		private bool WithContextSearch => department != null;

		public static PhoneBookSearchFragment NewInstance()
		{
			var fragment = new PhoneBookSearchFragment();

			return fragment;
		}

		public static PhoneBookSearchFragment NewInstance(string departmentServerId)
		{
			var fragment = new PhoneBookSearchFragment();

			Bundle arguments = new Bundle();
			arguments.PutString(departmentServerIdArgKey, departmentServerId);
			fragment.Arguments = arguments;

			return fragment;
		}

		/// <summary>
		/// Cleared on the first OnResume, so the keyboard opens automatically only once per
		/// fragment instance.
		/// </summary>
		bool showKeyboardOnce = true;

		/// <summary>
		/// The cancel item created in OnCreate just forwards to the activity's back handling.
		/// </summary>
		public override IEnumerable<ToolbarBaseItem> RightButtonItems => new[] { cancelButtonItem };

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			cancelButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.cancel))
			{
				ClickAction = () =>
				{
					Activity.OnBackPressed();
				}
			};
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The inflated view is cached, so adapters and handlers are wired once per fragment
			// instance, not on every view recreation.
			if (view != null) return view;

			view = inflater.Inflate(Resource.Layout.phonebook_search_fragment, container, false);

			recyclerView = view.FindViewById<RecyclerView>(Resource.Id.searchResultRecyclerView);
			recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

			searchPanelViewHolder = new SearchPanelViewHolder(view.FindViewById(Resource.Id.searchPanelLayout))
			{
				Title = GetText(Resource.String.text_view_search_pannel_title),
			};
			searchPanelViewHolder.QueryChanged += (_, __) =>
			{
				// A query equal, case-insensitively, to the text_view_log_view resource string
				// opens the log viewer and clears the query instead of searching.
				if (searchPanelViewHolder.Query.ToLower() == GetText(Resource.String.text_view_log_view))
				{
					HideKeyboard();
					searchPanelViewHolder.Query = string.Empty;
					this.MainActivity.AddFragment(new LogViewerFragment());
				}
				else
				{
					DemandSearch();
				}
			};

			searchHistoryAdapter = new PhoneBookSearchHistoryAdapter();
			searchHistoryAdapter.ItemClicked += SearchHistoryAdapter_ItemClicked;

			searchAdapter = new SearchAdapter();
			searchAdapter.SubscriberClicked += (_, subscriber) =>
			{
				this.HideKeyboard();
				// The query is saved with a true flag when a result is opened; DoContactSearch
				// saves it with false when matches are found.
				dataManager.SubscriberSearchHistoryManager.SaveSearchQuery(GetCurrentSearchQuery(), true);
				this.MainActivity.AddFragment(ProfileFragment.NewInstance(subscriber.ServerId));
			};
			searchAdapter.DepartmentClicked += (_, department) =>
			{
				this.HideKeyboard();

				// A department with direct children opens as a department list; one without
				// children opens its subscriber list.
				var childs = DataManager.Instance.GetDirectChildsOfDepartmentByParentId(department.ServerId);
				if (childs.Any())
				{
					this.MainActivity.AddFragment(DepartmentsFragment.NewInstance(department));
				}
				else
				{
					this.MainActivity.AddFragment(SubscribersFragment.NewInstance(department));
				}
			};

			// History is the initial content of the list until the first non-blank query.
			SetHistoryAdapter();

			// Arguments are absent when NewInstance() was used, which leaves department null and
			// the search global.
			if (Arguments != null)
			{
				string departmentServerId = Arguments.GetString(departmentServerIdArgKey);
				if (!string.IsNullOrEmpty(departmentServerId))
				{
					department = dataManager.GetDepartmentByServerId(departmentServerId);
				}
			}

			return view;
		}

		public override bool OnBackPressed()
		{
			// The keyboard is hidden only when the base class consumed the back press.
			bool handled = base.OnBackPressed();
			if (handled)
			{
				HideKeyboard();
			}
			return handled;
		}

		public override void OnResume()
		{
			base.OnResume();

			// Именно тут можно вызвать показ клавиатуры, предварительно дождавшись отработки нашей анимации
			if (showKeyboardOnce)
			{
				searchPanelViewHolder.ShowKeyboard();
				showKeyboardOnce = false;
			}
		}

		// Нужно сформировать запрос с учетом краевых пробелов
		private string GetCurrentSearchQuery()
		{
			return SearchHelper.PrepareSearchQuery(searchPanelViewHolder.Query);
		}

		/// <summary>
		/// Swaps in the search adapter first; a blank query instead clears it and restores history.
		/// Departments are searched only for prepared queries longer than three characters, so
		/// "abcd" searches them and "abc" does not. Errors are logged, and the finally block still
		/// publishes whatever lists were filled, unless the token was cancelled.
		/// </summary>
		private async Task SearchDemanded(CancellationToken ct)
		{
			SetSearchAdapter();

			string searchQuery = GetCurrentSearchQuery();

			if (string.IsNullOrEmpty(searchQuery) || string.IsNullOrWhiteSpace(searchQuery))
			{
				ClearSearchAdapter();
				SetHistoryAdapter();
				return;
			}

			var filteredContextContacts = new List<SubscriberForSearch>();
			var filteredGlobalContacts = new List<SubscriberForSearch>();
			var filteredGlobalDepartmens = new List<Department>();

			try
			{
				if (searchQuery.Length > 3)
				{
					var globalDepartments = await DoDepartmentSearch(ct, searchQuery);
					if (globalDepartments != null)
					{
						filteredGlobalDepartmens = globalDepartments;
					}
				}

				if (ct.IsCancellationRequested)
				{
					return;
				}

				var contactList = await DoContactSearch(ct, searchQuery);

				if (contactList != null)
				{
					if (WithContextSearch)
					{
						// With department "D1", contacts whose DepartmentServerId is "D1" go to
						// the context list and all others to the global list.
						filteredContextContacts = contactList.Where(x => x.DepartmentServerId == department.ServerId).ToList();
						filteredGlobalContacts = contactList.Where(x => x.DepartmentServerId != department.ServerId).ToList();
					}
					else
					{
						filteredGlobalContacts = contactList;
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.LogError(logTag, ex.ToString());
			}
			finally
			{
				if (!ct.IsCancellationRequested)
				{
					searchAdapter.SearchQuery = searchQuery;
					searchAdapter.WithContextSearchResult = WithContextSearch;
					searchAdapter.FilteredContextContacts = filteredContextContacts;
					searchAdapter.FilteredGlobalDepartmens = filteredGlobalDepartmens;
					searchAdapter.FilteredGlobalContacts = filteredGlobalContacts;
					searchAdapter.NotifyDataSetChanged();
				}
			}
		}

		private async Task<List<Department>> DoDepartmentSearch(CancellationToken ct, string searchQuery)
		{
			// Runs on the thread pool; a null result stays null through the null-conditional,
			// otherwise it is sorted by Order, then Name.
			var departmentSearchResult = await Task.Run(() => dataManager.GetDepartmentsBySearchQuery(ct, searchQuery), ct);

			return departmentSearchResult?
				.OrderBy(x => x.Order)
				.ThenBy(x => x.Name)
				.ToList();
		}

		private async Task<List<SubscriberForSearch>> DoContactSearch(CancellationToken ct, string searchQuery)
		{
			var contactSearchResult = await Task.Run(() => dataManager.Search(ct, searchQuery, department, 150), ct);

			// Only queries that found at least one contact are saved to history here.
			if (contactSearchResult != null && contactSearchResult.Any())
			{
				dataManager.SubscriberSearchHistoryManager.SaveSearchQuery(searchQuery, false);
			}

			return contactSearchResult;
		}

		private void ClearSearchAdapter()
		{
			searchAdapter.SearchQuery = string.Empty;
			// Clears, in place, the lists that the last finished search assigned to the adapter.
			searchAdapter.FilteredContextContacts.Clear();
			searchAdapter.FilteredGlobalDepartmens.Clear();
			searchAdapter.FilteredGlobalContacts.Clear();
			searchAdapter.NotifyDataSetChanged();
		}

		private void DemandSearch()
		{
			searchCancellationTokenSource.Cancel();
			searchCancellationTokenSource = new CancellationTokenSource();
			// Fire-and-forget: results reach the UI only through the adapter updates inside
			// SearchDemanded.
			SearchDemanded(searchCancellationTokenSource.Token).DoNotAwait();
		}

		private void SetSearchAdapter()
		{
			recyclerView.SetAdapter(searchAdapter);
		}
		private void SetHistoryAdapter()
		{
			// History is reloaded on every switch so queries saved since the last display appear.
			searchHistoryAdapter.SetData(dataManager.SubscriberSearchHistoryManager.GetSearchHistory());
			recyclerView.SetAdapter(searchHistoryAdapter);
		}

		private void SearchHistoryAdapter_ItemClicked(object sender, SearchHistory searchHistoryItem)
		{
			// Putting the history text into the panel and searching at once shows its results
			// without further typing.
			searchPanelViewHolder.Query = searchHistoryItem.Text;
			DemandSearch();
		}

		public override int AppBarColorResId => Android.Resource.Color.White;
		public override int StatusBarColorResId => Android.Resource.Color.White;
		public override int IconResId => -1;
	}
}
