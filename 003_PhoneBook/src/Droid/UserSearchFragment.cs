/*
 * A full-screen modal base for searching users page by page, with single or multiple selection.
 * Subclasses supply the adapter, the paged search call and a log tag. Title, placeholder and the
 * Next-button flag live in Arguments. Query edits go through SearchQuery, which either searches at
 * once or leaves a flag for OnResume. Each search cancels the previous one's token, so only the
 * newest reply is shown. A single pick raises UserSelected and closes. Multi-selected users are
 * mirrored as chips in the search panel, and Next raises NextClicked and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Views;
using Utility;
using Utility.Logger;
using View = Android.Views.View;

namespace PhoneBook.Droid
{
	public abstract class UserSearchFragment<AdapterT, ItemT, UserSearchReplyT> : BaseModalFragment
		where AdapterT : UserSearchAdapter<ItemT>
		where ItemT : IUser
		where UserSearchReplyT : IUserSearchReply
	{
		private const string TitleArgKey = "titleArg";
		private const string PlaceholderArgKey = "placeholderArg";
		private const string NextBtnVisibleArgKey = "nextBtnVisibleArg";

		public event EventHandler NextClicked;
		public event EventHandler<ItemT> UserSelected;

		private Button closeButton;
		private ProgressBar loader;
		private TextView titleTv;
		private Button nextButton;
		protected MultiSearchPanel searchPanel;
		private RecyclerView recyclerView;

		private AdapterT adapter;
		private CancellationTokenSource searchCts;

		/// <summary>
		/// currentPageNumber holds the page of the last requested search. canLoadMoreItems comes
		/// from the last successful reply's More.
		/// </summary>
		private int currentPageNumber;
		private bool canLoadMoreItems;

		protected abstract string LogTag { get; }

		protected abstract Task<UserSearchReplyT> SearchUsers(string query, int pageNumber);

		protected abstract AdapterT CreateAdapter();

		private string searchQuery = string.Empty;
		/// <summary>
		/// Starts true, so the first OnResume runs a search with the initial query.
		/// </summary>
		private bool needToUpdateData = true;

		public string NextBtnTitle { get; set; } = "Далее";

		public UserSearchFragment() : this(string.Empty)
		{
		}

		/// <summary>
		/// The adapter and its events are set up here, not in the view code, so the selection
		/// survives the view being recreated; the parameterless constructor also runs this, so
		/// every instance has an adapter.
		/// </summary>
		protected UserSearchFragment(string placeholder)
		{
			Arguments = new Bundle();
			Arguments.PutString(PlaceholderArgKey, placeholder);
			adapter = CreateAdapter();

			adapter.MultiSelected += (_, item) =>
			{
				searchPanel.AddMultiItem(item.ShortName, item.Identifier);
				UpdateNextButtonVisibility();
			};
			adapter.MultiDeselected += (_, item) =>
			{
				searchPanel.RemoveMultiItem(item.Identifier);
				UpdateNextButtonVisibility();
			};
			adapter.Selected += (_, item) => OnUserSelected(item);
			adapter.LastItemReached += (a, b) =>
			{
				// The flag is cleared before the request. If the end of the list is reached again
				// while that page loads, no second request is sent. Only a successful reply can
				// set the flag back to true.
				if (canLoadMoreItems)
				{
					canLoadMoreItems = false;
					DisplayNextSearchResult();
				}
			};
		}

		public string SearchQuery
		{
			get
			{
				return searchQuery;
			}
			set
			{
				// Returning on an unchanged value also ends the round trip if the panel reports
				// the assigned text back through QueryChanged.
				if (searchQuery == value)
				{
					return;
				}
				searchQuery = value;
				if (UiCreated)
				{
					searchPanel.Query = searchQuery;
					adapter.ClearData();
				}
				SetNeedsUpdateData();
			}
		}

		private string PreparedSearchQuery => SearchHelper.PrepareSearchQuery(SearchQuery);

		private string Placeholder => Arguments.GetString(PlaceholderArgKey, string.Empty);

		public bool CanNextBtnBeVisible
		{
			get
			{
				return Arguments.GetBoolean(NextBtnVisibleArgKey, false);
			}
			set
			{
				Arguments.PutBoolean(NextBtnVisibleArgKey, value);
				UpdateNextButtonVisibility();
			}
		}

		public string Title
		{
			get
			{
				return Arguments.GetString(TitleArgKey, string.Empty);
			}
			set
			{
				Arguments.PutString(TitleArgKey, value);
			}
		}

		public bool MultiSelect
		{
			set
			{
				adapter.MultiSelect = value;
			}
		}

		/// <summary>
		/// Next is shown only when the caller allows it and at least one user is multi-selected.
		/// </summary>
		protected bool IsNextBtnVisible => CanNextBtnBeVisible && adapter.GetMultiSelectedUsers().Any();

		protected override bool InFullScreen => true;

		protected override bool HandleKeyboard => true;

		protected override View OnCreateContentView(LayoutInflater inflater)
		{
			View view = inflater.Inflate(Resource.Layout.fragment_user_search_modal, null, false);
			titleTv = view.FindViewById<TextView>(Resource.Id.titleTextView);
			titleTv.Text = Title;
			closeButton = view.FindViewById<Button>(Resource.Id.closeButton);
			closeButton.Text = Context.GetText(Resource.String.close);
			closeButton.Click += (a, b) => Dismiss();
			loader = view.FindViewById<ProgressBar>(Resource.Id.loaderView);
			nextButton = view.FindViewById<Button>(Resource.Id.nextButton);
			nextButton.Text = NextBtnTitle;
			nextButton.Click += (a, b) =>
			{
				HideKeyboard();
				GoNext();
				Dismiss();
			};
			searchPanel = view.FindViewById<MultiSearchPanel>(Resource.Id.searchEditText);
			// The adapter outlives the view, so the chips are rebuilt from its current selection
			// each time the content view is created.
			searchPanel.AddMultiItems(adapter.GetMultiSelectedUsers().Select(x => (x.ShortName, (string)x.Identifier)).ToArray());
			searchPanel.Placeholder = Placeholder;
			searchPanel.Query = SearchQuery;
			searchPanel.QueryChanged += (s, query) => SearchQuery = query;
			searchPanel.RemoveItemRequested += (_, identifier) =>
			{
				searchPanel.RemoveMultiItem(identifier);
				adapter.DeselectUser(identifier);
				// The whole list is redrawn because only the user's identifier is known here.
				adapter.NotifyDataSetChanged();
				UpdateNextButtonVisibility();
			};
			recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
			recyclerView.SetAdapter(adapter);
			return view;
		}

		protected override void OnShowDialog()
		{
			base.OnShowDialog();
			searchPanel.ShowKeyboard();
		}

		public override void OnResume()
		{
			base.OnResume();
			// A search deferred by SetNeedsUpdateData runs once here, then the flag is cleared.
			if (needToUpdateData)
			{
				UpdateData();
				needToUpdateData = false;
			}
			UpdateNextButtonVisibility();
		}

		protected void SetNeedsUpdateData()
		{
			if (IsResumed)
			{
				UpdateData();
				return;
			}
			needToUpdateData = true;
		}

		protected void UpdateNextButtonVisibility()
		{
			// nextButton is null until the content view exists. OnResume recomputes visibility
			// afterwards.
			if (nextButton == null)
			{
				return;
			}
			nextButton.SetVisibility(IsNextBtnVisible);
		}

		protected void GoNext()
		{
			NextClicked?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnUserSelected(ItemT user)
		{
			UserSelected?.Invoke(this, user);
			Dismiss();
		}

		private void UpdateData()
		{
			DemandSearch();
		}

		private void DisplayNextSearchResult()
		{
			DemandSearch(currentPageNumber + 1);
		}

		/// <summary>
		/// Page 0 starts a new search, and DisplayNextSearchResult passes currentPageNumber + 1.
		/// For example, after page 0 returns More = true, reaching the end requests page 1.
		/// </summary>
		private void DemandSearch(int pageNumber = 0)
		{
			currentPageNumber = pageNumber;
			// SearchUsers does not receive the token, so an earlier request still completes. Its
			// reply is then dropped by the IsCancellationRequested check.
			searchCts?.Cancel();
			searchCts = new CancellationTokenSource();
			SearchDemanded(pageNumber, searchCts.Token).DoNotAwait();
		}

		private async Task SearchDemanded(int pageNumber, CancellationToken ct)
		{
			ShowLoader();
			string preparedQuery = PreparedSearchQuery;
			adapter.SearchQuery = preparedQuery;
			try
			{
				UserSearchReplyT result = await SearchUsers(preparedQuery, pageNumber);
				if (ct.IsCancellationRequested)
				{
					return;
				}
				// Each page is appended to what the adapter already holds. A user that is not an
				// ItemT makes the cast throw, which the catch below logs.
				adapter.AddData(result.Users.ConvertAll(x => (ItemT)x));
				canLoadMoreItems = result.More;
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
			}
			finally
			{
				// A cancelled request leaves the loader alone, because the request that replaced
				// it has shown the loader itself and will hide it.
				if (!ct.IsCancellationRequested)
				{
					HideLoader();
				}
			}
		}

		private void ShowLoader()
		{
			loader.SetVisibility(true);
		}

		private void HideLoader()
		{
			loader.SetVisibility(false);
		}

		public List<ItemT> GetMultiSelectedUsers()
		{
			return adapter.GetMultiSelectedUsers();
		}

		public void SetMultiSelectedUsers(List<ItemT> users)
		{
			adapter.SetMultiSelectedUsers(users);
			UpdateNextButtonVisibility();
		}
	}
}
