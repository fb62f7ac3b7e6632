/*
 * Runs a full-screen modal dialog where the user searches documents by keyword and picks several
 * to link. Typing in the search panel sets SearchQuery. An empty query shows the adapter's hint
 * row. Any other query starts a reload, or defers it to OnResume when the fragment is not resumed.
 * Loads go through LoadDocuments, which cancels the previous request's token so that only the
 * newest response updates the list, and fetches pages of 20 keyed by nextOffsetKey when the
 * adapter reports its last row. Selections are mirrored both ways between the adapter and the
 * search panel's chips. The host reads the result with GetMultiSelectedDocuments after
 * NextClicked.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Views;
using Utility.Logger;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using static Android.Views.ViewGroup;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    #region SelectLinkedDocsFragment

    public class SelectLinkedDocsFragment : BaseModalFragment
    {
        #region Constants, fields

        const String TitleArgKey = "titleArg";
        const String LogTag = "SelectLinkedDocsFragment";
        /// <summary>
        /// Page size sent with each search request.
        /// </summary>
        const int DocumentRequestLimit = 20;

        Button closeButton;
        ProgressBar loader;
        TextView titleTextView;
        Button nextButton;
        MultiSearchPanel searchPanel;

        RecyclerView recyclerView;
        SelectLinkedDocsAdapter adapter;

        CancellationTokenSource searchCts;
        /// <summary>
        /// Set when a reload is asked for while the fragment is not resumed. OnResume runs the
        /// reload and then clears it.
        /// </summary>
        bool needToUpdateData = false;
        /// <summary>
        /// Continuation key from the last response. It is sent only for follow-up pages and ignored
        /// on reloads.
        /// </summary>
        String nextOffsetKey = null;
        /// <summary>
        /// True only after a response that reported more results. It is cleared when any load
        /// starts, so a page is requested at most once at a time.
        /// </summary>
        bool canLoadNextDocuments = false;
        
        private SearchFilter filter = new SearchFilter();
        #endregion

        #region Events

        public event EventHandler NextClicked;

        #endregion

        #region Constructor

        public SelectLinkedDocsFragment() : base()
        {
            // Arguments exists from construction, so Title can be set before the dialog is shown.
            Arguments = new Bundle();
            // The adapter is created here, not with the view, so SetMultiSelectedDocuments can be
            // called before OnCreateContentView copies the selection into the search panel.
            adapter = new SelectLinkedDocsAdapter();
        }

        #endregion

        #region Properties

        DataManager dataManager => DataManager.Instance;

        String SearchQuery
        {
            get
            {
                return filter.Keyword;
            }
            set
            {
                // The keyword is stored in the filter object that is passed to every search
                // request.
                filter.Keyword = value;

                if (String.IsNullOrEmpty(value))
                {
                    adapter.ShowTip();
                    // ShowTip does not notify, so the list is refreshed here to swap the results
                    // for the hint row.
                    adapter.NotifyDataSetChanged();
                }
                else
                {
                    adapter.HideTip();
                    // HideTip does not notify; the reload's SetData call refreshes the list.
                    SetNeedsUpdateData();
                }
            }
        }

        public String Title
        {
            get
            {
                // Falls back to an empty string when no title was set.
                return Arguments.GetString(TitleArgKey, String.Empty);
            }
            set
            {
                Arguments.PutString(TitleArgKey, value);
            }
        }

        protected override bool InFullScreen => true;
        protected override bool HandleKeyboard => true;

        #endregion

        #region Public methods

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_select_linked_docs, null, false);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            titleTextView.Text = Title;

            closeButton = view.FindViewById<Button>(Resource.Id.closeButton);
            closeButton.Text = "Отменить";

            loader = view.FindViewById<ProgressBar>(Resource.Id.loader);

            nextButton = view.FindViewById<Button>(Resource.Id.nextButton);
            nextButton.Text = "Готово";

            searchPanel = view.FindViewById<MultiSearchPanel>(Resource.Id.searchPanel);
            // Добавляем в поиск уже отмеченные документы
            var documents = adapter.GetMultiSelectedDocuments()
                .Select(x => (x.Number, x.ServerId)).ToArray();
            searchPanel.AddMultiItems(documents);
            searchPanel.Placeholder = "Поиск по номеру и содержанию";
            // Restores the stored keyword into the panel when the view is created.
            searchPanel.Query = SearchQuery;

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

            // Runs a reload that was deferred while the fragment was not resumed.
            if (needToUpdateData)
            {
                UpdateData();
                needToUpdateData = false;
            }
        }

        #endregion

        #region Private methods

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            adapter.MultiSelected += Adapter_MultiSelected;
            adapter.MultiDeselected += Adapter_MultiDeselected;
            adapter.LastItemReached += Adapter_LastItemReached;

            closeButton.Click += CloseButton_Click;
            nextButton.Click += NextButton_Click;
            searchPanel.QueryChanged += SearchPanel_QueryChanged;
            searchPanel.RemoveItemRequested += SearchPanel_RemoveItemRequested;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            // Removes exactly the handlers added in SubscribeEvents.
            adapter.MultiSelected -= Adapter_MultiSelected;
            adapter.MultiDeselected -= Adapter_MultiDeselected;
            adapter.LastItemReached -= Adapter_LastItemReached;

            closeButton.Click -= CloseButton_Click;
            nextButton.Click -= NextButton_Click;
            searchPanel.QueryChanged -= SearchPanel_QueryChanged;
            searchPanel.RemoveItemRequested -= SearchPanel_RemoveItemRequested;
        }

        /// <summary>
        /// Reloads at once when resumed; otherwise only sets the flag, so repeated calls in the
        /// background lead to a single reload.
        /// </summary>
        void SetNeedsUpdateData()
        {
            if (IsResumed)
                UpdateData();
            else
                needToUpdateData = true;
        }

        void GoNext()
        {
            NextClicked?.Invoke(this, EventArgs.Empty);
        }

        void UpdateData()
        {
            // Nothing awaits the task; LoadDocuments catches and logs its own exceptions.
            _ = LoadDocuments(SearchQuery, isReloading: true);
        }

        void CancelLoadDocumentsTask()
        {
            // Cancelling the previous source marks any request still in flight as stale. Its
            // results are then dropped when it completes.
            if (searchCts != null)
                searchCts.Cancel();
            searchCts = new CancellationTokenSource();
        }

        Task LoadDocuments(String query, bool isReloading)
        {
            CancelLoadDocumentsTask();
            // Paging stays off until this load's response says more results exist.
            canLoadNextDocuments = false;

            return LoadDocuments(query, isReloading, searchCts.Token);
        }

        async Task LoadDocuments(String query, bool isReloading, CancellationToken ct)
        {
            // Cancellation is checked only after the request returns; the token is not passed to
            // SearchDocuments.
            ShowLoader();
            try
            {
                var docs = await dataManager.DocumentsSynchronization.SearchDocuments(null, 
                    DocumentRequestLimit, 
                    isReloading ? null : nextOffsetKey,
                    filter, null);

                // A newer load has started, so this response must not overwrite the list or the
                // paging state.
                if (ct.IsCancellationRequested)
                    return;

                canLoadNextDocuments = docs.HasMore;
                nextOffsetKey = docs.NextOffsetKey;

                if (isReloading)
                {
                    adapter.SetData(docs.List);
                }
                else
                {
                    adapter.AddDocuments(docs.List);
                }
            }
            catch (Exception ex)
            {
                // After a failure canLoadNextDocuments stays false, so no more pages are requested
                // until the next reload.
                LogManager.LogError(LogTag, ex.ToString());
            }
            finally
            {
                // A cancelled load leaves the loader alone, because the newer load that cancelled
                // it is still showing it.
                if (!ct.IsCancellationRequested)
                    HideLoader();
            }
        }

        void ShowLoader()
        {
            loader.SetVisibility(true);
        }

        void HideLoader()
        {
            loader.SetVisibility(false);
        }

        #endregion

        #region Internal methods

        public List<Document> GetMultiSelectedDocuments()
        {
            return adapter.GetMultiSelectedDocuments();
        }

        public void SetMultiSelectedDocuments(List<Document> documents)
        {
            adapter.SetMultiSelectedDocuments(documents);
        }

        #endregion

        #region Event handlers

        private void Adapter_MultiSelected(object sender, Document item)
        {
            searchPanel.AddMultiItem(item.Number, item.ServerId);
        }

        private void Adapter_MultiDeselected(object sender, Document item)
        {
            searchPanel.RemoveMultiItem(item.ServerId);
        }

        private void Adapter_LastItemReached(object sender, EventArgs e)
        {
            if (canLoadNextDocuments)
            {
                // Cleared before starting, so rebinding the last row while this page loads does
                // not start a second request.
                canLoadNextDocuments = false;
                // The returned task is not awaited; errors are logged inside LoadDocuments.
                LoadDocuments(SearchQuery, isReloading: false);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            // NextClicked is raised before Dismiss, so handlers can still read the selection from
            // this fragment.
            GoNext();
            Dismiss();
        }

        private void SearchPanel_QueryChanged(object sender, string query)
        {
            SearchQuery = query;
        }

        private void SearchPanel_RemoveItemRequested(object sender, string identifier)
        {
            // The chip is removed before the adapter selection, by the same ServerId.
            searchPanel.RemoveMultiItem(identifier);
            adapter.DeselectUser(identifier);
            // The row position of the removed document is unknown here, so the whole list is
            // rebound to clear its mark.
            adapter.NotifyDataSetChanged();
        }
        #endregion
    }

    #endregion
}
