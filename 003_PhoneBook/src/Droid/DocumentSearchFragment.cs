/*
 * Searches documents either inside one folder or across all available documents, swapping the
 * recycler view between a search-history list and a paged result list. The search bar and history
 * taps set filter.Keyword, and UpdateData then shows the history when the keyword is empty and
 * reloads results otherwise. LoadDocuments pages through results with nextOffsetKey and
 * canLoadNextDocuments. Each new load cancels the previous one through loadCts, so only the newest
 * request touches the adapter. The folder-or-global mode is kept in the fragment Arguments, so
 * switching it changes the folder id used by later searches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class DocumentSearchFragment : BaseDocumentsFragment
    {
        /// <summary>
        /// Keys into the Arguments bundle, which is the only place folder id, folder name, mode and
        /// document context are stored for this fragment.
        /// </summary>
        private const string FolderServerIdArgKey = "folderServerIdArg";
        private const string FolderNameArgKey = "folderNameArg";
        private const string IsGlobalSearchArgKey = "isGlobalSearchArg";
        private const string DocumentContextArgKey = "documentContextArg";

        private DocumentSearchHistoryAdapter historyAdapter;
        private ToolbarTextButtonItem cancelButtonItem;
        private ToolbarSearchBarItem searchBarItem;
        private SearchHistoryManager historyManager;
        /// <summary>
        /// Text currently typed in the search bar; unlike filter.Keyword it changes on every
        /// keystroke, while the keyword changes only on Done, a history tap or clearing the bar.
        /// </summary>
        private string enteredSearchQuery;
        /// <summary>
        /// Paging cursor from the last search response; it is sent only when appending a page and
        /// replaced by null on a reload.
        /// </summary>
        private string nextOffsetKey;
        /// <summary>
        /// Set to false at the start of every load and back to true only when a finished load
        /// reports HasMore, so no second page request starts while one is running.
        /// </summary>
        private bool canLoadNextDocuments;
        /// <summary>
        /// Replaced on every load or history switch; a load whose token was cancelled drops its
        /// results instead of writing them into the adapter.
        /// </summary>
        private CancellationTokenSource loadCts;

        /// <summary>
        /// Holds the keyword that decides between history and results in UpdateData and is passed
        /// to SearchDocuments.
        /// </summary>
        private readonly SearchFilter filter = new SearchFilter();

        public static DocumentSearchFragment CreateForSearchInFolder(string folderServerId, string folderName, DocumentContext documentContext)
        {
            var args = new Bundle();
            args.PutString(FolderServerIdArgKey, folderServerId);
            args.PutString(FolderNameArgKey, folderName);
            args.PutBoolean(IsGlobalSearchArgKey, false);
            // The context is stored as text and turned back into an object by the DocumentContext
            // property through DocumentContext.FromString.
            args.PutString(DocumentContextArgKey, documentContext?.ToString());

            return new DocumentSearchFragment { Arguments = args };
        }

        public static DocumentSearchFragment CreateForGlobalSearch()
        {
            var args = new Bundle();
            args.PutBoolean(IsGlobalSearchArgKey, true);

            return new DocumentSearchFragment { Arguments = args };
        }

        /// <summary>
        /// Folder the search was opened from; it keeps its value after a switch to global mode so
        /// the clear button can return to folder search.
        /// </summary>
        private string FirstOpenedSearchFolderServerId => Arguments?.GetString(FolderServerIdArgKey);

        /// <summary>
        /// Null in global mode, so SearchDocuments and the history manager receive no folder id
        /// then.
        /// </summary>
        private string CurrentSearchFolderServerId => IsGlobalSearch ? null : FirstOpenedSearchFolderServerId;

        private string EnteredSearchQuery
        {
            get => enteredSearchQuery;
            // The bar is written only when its text differs, so the QueryChanged handler, which
            // sets this property, does not push the same text back into the bar.
            set
            {
                enteredSearchQuery = value;
                if (searchBarItem != null && searchBarItem.Query != enteredSearchQuery)
                    searchBarItem.Query = enteredSearchQuery;
            }
        }

        private bool IsGlobalSearch
        {
            get => Arguments?.GetBoolean(IsGlobalSearchArgKey) ?? false;
            // Writing the mode into Arguments keeps it with the fragment; the setter does nothing
            // when Arguments is null.
            set => Arguments?.PutBoolean(IsGlobalSearchArgKey, value);
        }

        private DocumentContext DocumentContext => DocumentContext.FromString(Arguments?.GetString(DocumentContextArgKey));

        public override bool IsLightStatusBar => true;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.documentsAppBarColor;

        /// <summary>
        /// Null in global mode and empty when no name was given; it feeds the tip and no-result
        /// texts and the opened document's folder.
        /// </summary>
        protected override string FolderName => IsGlobalSearch ? null : (Arguments?.GetString(FolderNameArgKey) ?? string.Empty);

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                // Yields searchBarItem and cancelButtonItem, which stay null until OnCreate has
                // run.
                yield return searchBarItem;
                yield return cancelButtonItem;
            }
        }

        protected override DocumentFolderContentAdapter.Mode AdapterMode => DocumentFolderContentAdapter.Mode.Search;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            UpdateNoSearchResultText();

            searchBarItem = new ToolbarSearchBarItem { Query = EnteredSearchQuery };
            searchBarItem.ViewSet += (_, __) => ShowKeyboard(searchBarItem.SearchBar);
            searchBarItem.ClearClicked += (_, __) =>
            {
                ShowKeyboard(searchBarItem.SearchBar);
                // Clearing in global mode returns to folder search only when the fragment was
                // opened for a folder: opened for folder "A", first id "A" differs from the
                // current null, so the mode reverts; opened through CreateForGlobalSearch, both
                // are null and the mode stays global.
                if (IsGlobalSearch && FirstOpenedSearchFolderServerId != CurrentSearchFolderServerId)
                {
                    // Fragment arguments and adapter are switched together so result rows and
                    // later searches agree on the mode.
                    IsGlobalSearch = Adapter.IsGlobalSearch = false;

                    UpdateSearchHistoryTip();
                    UpdateNoSearchResultText();
                }
            };
            searchBarItem.QueryChanged += (_, query) =>
            {
                EnteredSearchQuery = query;
                // Only an empty query triggers an update, sending the view back to history; typing
                // alone never starts a search.
                if (string.IsNullOrEmpty(query))
                {
                    filter.Keyword = string.Empty;
                    SetNeedsUpdateData();
                }
            };
            searchBarItem.DoneClicked += (_, __) =>
            {
                // The keyword is normalised by SearchHelper before use; when nothing remains, an
                // alert is shown and no search or history entry is made.
                filter.Keyword = SearchHelper.PrepareSearchQuery(EnteredSearchQuery);

                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    var alertDialog = new AlertDialogFragment(
                        GetText(Resource.String.emptySearchMessageTitle),
                        GetText(Resource.String.enterSearchWords),
                        GetText(Resource.String.close)
                    );

                    FragmentActivity.ShowDialogFragment(alertDialog, "alertDialog");

                    return;
                }

                historyManager.SaveSearchQuery(filter.Keyword, false);

                HideKeyboard();
                searchBarItem.RemoveFocus();

                SetNeedsUpdateData();
            };
            cancelButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.cancel))
            {
                ClickAction = () =>
                {
                    Activity.OnBackPressed();
                }
            };

            // The history manager is bound to the folder id at creation time, so switching the
            // mode later does not change which history list is read or written.
            historyManager = dataManager.CreateDocumentSearchHistoryManager(CurrentSearchFolderServerId);
            historyManager.MaxItemsCount = 5;
            historyAdapter = new DocumentSearchHistoryAdapter();
            UpdateSearchHistoryTip();

            // Picking a history entry searches at once, like Done but without the empty-keyword
            // alert and without saving the query again.
            historyAdapter.ItemClicked += (_, item) =>
            {
                EnteredSearchQuery = item.Text;

                filter.Keyword = SearchHelper.PrepareSearchQuery(EnteredSearchQuery);

                HideKeyboard();
                searchBarItem.RemoveFocus();

                SetNeedsUpdateData();
            };
            historyAdapter.NeedToRemoveItem += (_, item) =>
            {
                // After every removal the list is re-read from the manager so the adapter shows
                // what is actually stored.
                historyManager.RemoveSearchQueryById(item.Id);

                UpdateSearchHistory();
            };
            historyAdapter.NeedToClearHistory += (_, __) =>
            {
                historyManager.RemoveAllSearchQuery();

                UpdateSearchHistory();
            };
        }

        protected override DocumentFolderContentAdapter CreateAdapter()
        {
            // Indicator, date and mode flags are set here from the mode at creation; a later
            // switch updates only the adapter's IsGlobalSearch.
            var adapter = base.CreateAdapter();
            adapter.HideIndicatorView = IsGlobalSearch;
            adapter.HideDate = IsGlobalSearch;
            adapter.IsGlobalSearch = IsGlobalSearch;

            adapter.SearchOnAllDocumentsClicked += Adapter_SearchOnAllDocumentsClicked;

            return adapter;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Clears the highlight left on a document that was opened from the results.
            Adapter.ClearHighlightedDocumentWithAnimation(RecyclerView);
        }

        public override bool OnBackPressed()
        {
            // The keyboard is hidden only when the base class handled the back press.
            var result = base.OnBackPressed();

            if (result)
                HideKeyboard();

            return result;
        }

        protected override void UpdateData()
        {
            if (string.IsNullOrEmpty(filter.Keyword))
                ShowSearchHistory();
            else
                ShowSearchResult();
        }

        public override Task<bool> LoadNextDataIfCan()
        {
            // Paging is refused while the history list is shown, while a load is running, or after
            // the last page.
            if (RecyclerView.GetAdapter() == historyAdapter || !canLoadNextDocuments)
                return Task.FromResult(false);

            return LoadDocuments(filter.Keyword, isReloading: false);
        }

        public override Task ReloadData()
        {
            // A reload starts from the first page because LoadDocuments passes a null offset when
            // reloading.
            return LoadDocuments(filter.Keyword, isReloading: true);
        }

        public override bool NeedToGoToNextDoc(string currentDocumentServerId)
        {
            return false;
        }

        protected override void OnFolderClicked(Folder folder)
        {
        }

        protected override void OnDocumentClicked(Document document)
        {
            // The keyboard is hidden before the document fragment is pushed on top.
            HideKeyboard();

            DocumentItemFragment documentItemFragment = DocumentItemFragment.Builder.Create()
                .SetDocumentsFr(this)
                .SetFolder(FolderName, false, false)
                .SetDocument(document)
                .SetDocumentContext(DocumentContext)
                .Build();

            FragmentActivity.AddFragment(documentItemFragment);
        }

        private Task<bool> LoadDocuments(string query, bool isReloading)
        {
            // Cancelling first lets only this newest load update the adapter and indicators.
            CancelLoadDocumentsTask();

            HideProgressBars();

            // The bar is skipped while pull-to-refresh already shows its own spinner; the argument
            // is true only when appending to results already shown.
            if (!SwipeRefreshLayout.Refreshing)
                ShowProgressBar(!isReloading && Adapter.HasData);

            canLoadNextDocuments = false;

            return LoadDocuments(query, isReloading, loadCts.Token);
        }

        private async Task<bool> LoadDocuments(string query, bool isReloading, CancellationToken ct)
        {
            // The refresh state is captured before the await so the finally block hides the
            // indicator that was showing when this load began.
            bool isRefreshing = SwipeRefreshLayout.Refreshing;

            try
            {
                var docList = await dataManager.DocumentsSynchronization.SearchDocuments(
                    CurrentSearchFolderServerId, 20, isReloading ? null : nextOffsetKey, filter, DocumentContext);

                // A cancelled load returns without touching the paging state or the adapter,
                // leaving both to the newer load.
                if (ct.IsCancellationRequested)
                    return false;

                canLoadNextDocuments = docList.HasMore;
                nextOffsetKey = docList.NextOffsetKey;

                // A reload replaces the list, a next page is appended to it.
                if (isReloading)
                    Adapter.SetData(null, docList.List);
                else
                    Adapter.AddDocuments(docList.List);

                return true;
            }
            catch (Exception e)
            {
                // Errors are logged and reported as false; canLoadNextDocuments stays false, so
                // paging stops until the next reload.
                LogManager.LogError(LogTag, e.ToString());
                return false;
            }
            finally
            {
                // Only the load that was not superseded hides its indicator and allows the no-data
                // message, which ShowSearchResult turned off before the reload.
                if (!ct.IsCancellationRequested)
                {
                    if (isRefreshing)
                        SwipeRefreshLayout.Refreshing = false;
                    else
                        HideProgressBars();

                    Adapter.ShowNoDataMessageIfNeeded = true;
                }

                UpdateBackground();
            }
        }

        private void CancelLoadDocumentsTask()
        {
            // The old source is cancelled and a fresh one is created, so every load gets a token
            // that no earlier call can cancel.
            if (loadCts != null)
                loadCts.Cancel();

            loadCts = new CancellationTokenSource();
        }

        private void ShowSearchHistory()
        {
            // A pending search is cancelled so its late results cannot land in the result adapter
            // while history is shown.
            CancelLoadDocumentsTask();

            HideProgressBars();

            SwipeRefreshLayout.Refreshing = false;
            // Pull-to-refresh is turned off for the history list and turned on again by
            // ShowSearchResult.
            SwipeRefreshLayout.Enabled = false;

            if (RecyclerView.GetAdapter() != historyAdapter)
                RecyclerView.SetAdapter(historyAdapter);

            UpdateSearchHistory();
            UpdateBackground();
        }

        private void UpdateSearchHistory()
        {
            historyAdapter.SetData(historyManager.GetSearchHistory());
        }

        private void ShowSearchResult()
        {
            SwipeRefreshLayout.Enabled = true;

            if (RecyclerView.GetAdapter() != Adapter)
            {
                // On switching from history, old results are cleared and the no-data message is
                // held back until the reload finishes, so neither stale rows nor an early empty
                // text appear.
                Adapter.ShowNoDataMessageIfNeeded = false;
                Adapter.ClearData();
                RecyclerView.SetAdapter(Adapter);
            }

            ReloadData().DoNotAwait();

            UpdateBackground();
        }

        private void UpdateBackground()
        {
            // The app bar colour is used behind the history list and behind an empty result list,
            // the secondary colour behind a list of results.
            int backgroundColorResId = (RecyclerView.GetAdapter() == historyAdapter || (Adapter != null && !Adapter.HasData))
                ? Resource.Color.documentsAppBarColor
                : Resource.Color.backgroundColorSecondary;

            view.SetBackgroundResource(backgroundColorResId);
        }

        private void UpdateSearchHistoryTip()
        {
            // In global mode the tip comes from the feature list; otherwise it is a message saying
            // the search runs only in the named folder.
            var tipText = IsGlobalSearch
                ? FeaturesList.Features.DocumentSearchTip
                : $"Поиск выполняется только\nв папке «{FolderName}»";

            historyAdapter.SetTipText(tipText);
        }

        private void UpdateNoSearchResultText()
        {
            // The folder-mode text also asks whether to search all available documents, which
            // pairs with the adapter's SearchOnAllDocumentsClicked event.
            var text = IsGlobalSearch
                ? GetText(Resource.String.nothingFoundInAllDocuments)
                : $"В папке «{FolderName}» ничего не найдено. Хотите выполнить поиск по всем доступным вам документам?";

            Adapter.SetNoSearchResultText(text);
        }

        private void Adapter_SearchOnAllDocumentsClicked(object sender, EventArgs e)
        {
            // Switching to global mode changes the folder id for the reload below, because
            // CurrentSearchFolderServerId now returns null.
            IsGlobalSearch = Adapter.IsGlobalSearch = true;

            UpdateSearchHistoryTip();
            UpdateNoSearchResultText();

            ReloadData().DoNotAwait();
        }
    }
}
