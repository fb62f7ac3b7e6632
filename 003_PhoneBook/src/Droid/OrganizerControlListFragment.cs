/*
 * Shows the control documents for one date in two sections, incoming and outgoing, inside a single
 * recycler adapter, with a panel that switches the on-control filter. The date and filter flag
 * travel through fragment Arguments and are read back in OnCreate; both feed every request. A full
 * reload (UpdateData, a panel change or a swipe refresh) cancels all pending loads, resets both
 * paging cursors and fetches the first page of both sections in one call. After that, reaching the
 * end of either section fetches only that section's next page, using its stored offset key. After
 * each await, a load checks its own token, so a superseded request does not overwrite the cursors
 * or the UI.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
    public class OrganizerControlListFragment : BaseUpdatableFragment
    {
        /// <summary>
        /// The constructor writes these Bundle keys and OnCreate reads them, so both sides must use
        /// the same strings.
        /// </summary>
        private const string dateTicksArgKey = "DateTicks";
        private const string filterOnControlArgKey = "FilterOnControl";

        private OrganizerControlTypeSelectionPanel typePanel;
        private ToolbarTitleItem titleItem;
        private SwipeRefreshLayout swipeRefreshLayout;
        private OrganizerControlListAdapter adapter;
        private RecyclerView recyclerView;
        private ProgressBar bottomProgressBar;
        private FrameLayout loader;

        /// <summary>
        /// Starts as the value from Arguments and is then overwritten by the type panel. It is
        /// passed to every request, so changing it needs a full reload.
        /// </summary>
        private bool onControl;
        /// <summary>
        /// Number of documents asked for per request, used for the combined first page and for
        /// every later page of either section.
        /// </summary>
        private const int pageSize = 20;

        /// <summary>
        /// There is one source per kind of load, so paging one section never cancels paging of the
        /// other. ReloadBothTables cancels all three.
        /// </summary>
        private CancellationTokenSource loadAllCts;
        private CancellationTokenSource loadIncomingCts;
        private CancellationTokenSource loadOutgoingCts;
        /// <summary>
        /// Paging cursors: the offset key returned with the last page and whether more pages exist.
        /// They are reset to null and false on reload, so no next-page request can start until a
        /// first page has arrived.
        /// </summary>
        private string incomingNextOffsetKey;
        private bool hasMoreIncomingDocuments;
        private string outgoingNextOffsetKey;
        private bool hasMoreOutgoingDocuments;

        public OrganizerControlListFragment() : base() { }

        /// <summary>
        /// The values go into Arguments rather than fields so they survive Android recreating the
        /// fragment through the parameterless constructor.
        /// </summary>
        protected OrganizerControlListFragment(DateTime date, bool onControl) : base()
        {
            Arguments = new Bundle();
            // A Bundle cannot hold a DateTime, so the ticks are stored. OnCreate rebuilds the
            // value with new DateTime(ticks), which has Kind Unspecified.
            Arguments.PutLong(dateTicksArgKey, date.Ticks);
            Arguments.PutBoolean(filterOnControlArgKey, onControl);
        }

        protected DateTime Date { get; private set; }
        protected BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;
        protected LinearLayout MainLayout { get; private set; }
        private string HeaderTitle => "Контроль";

        private string LogTag => "OrganizerControlListFragment";

        public static OrganizerControlListFragment NewInstance(DateTime date, bool onControl)
        {
            return new OrganizerControlListFragment(date, onControl);
        }

        public override int IconResId => Resource.Drawable.ic_action_back;
        public override int StatusBarColorResId => AppBarColorResId;
        public override int AppBarColorResId => Resource.Color.orangeText;
        public override bool IsToolbarFreeHeight => true;

        public override ToolbarBaseItem TitleItem => titleItem;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without arguments (plain constructor), Date stays default(DateTime) and onControl
            // stays false.
            if (Arguments != null && Arguments.ContainsKey(dateTicksArgKey))
            {
                long ticks = Arguments.GetLong(dateTicksArgKey);
                Date = new DateTime(ticks);
                onControl = Arguments.GetBoolean(filterOnControlArgKey);
            }

            // Builds the subtitle from the full weekday, day, month name and year in the current
            // culture, with each word title-cased.
            string dateString = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Date.ToString("dddd, d MMMM yyyy"));

            titleItem = ToolbarTitleItem.CreateForOrganizer();
            titleItem.SetTitle(HeaderTitle);
            titleItem.SetSubtitle(dateString);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A view already built is returned unchanged, so the widget lookups and the adapter
            // creation below run once and loaded rows are kept.
            if (view != null)
                return view;

            view = inflater.Inflate(Resource.Layout.fragment_organizer_control_list, null);

            typePanel = view.FindViewById<OrganizerControlTypeSelectionPanel>(Resource.Id.typeSelectPanel);
            typePanel.SetBackgroundResource(AppBarColorResId);
            // The panel starts from the flag read in OnCreate. Later changes come back through
            // TypePanel_ValueChanged.
            typePanel.OnControl = onControl;

            swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

            adapter = new OrganizerControlListAdapter();
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewAllControl);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.AddItemDecoration(new ItemMarginDecoration());
            recyclerView.SetBackgroundColor(GetColor(Resource.Color.lightBackground));
            recyclerView.SetAdapter(adapter);

            bottomProgressBar = view.FindViewById<ProgressBar>(Resource.Id.bottomLoadIndicator);

            loader = view.FindViewById<FrameLayout>(Resource.Id.loaderAllControl);
            var loaderBackground = new GradientDrawable();
            loaderBackground.SetColor((int)Color.White);
            // The loader sits on a white card with 8 dp corners, converted to pixels for the
            // drawable.
            loaderBackground.SetCornerRadius(ViewUtil.DpToPxInt(8));
            loader.Background = loaderBackground;

            return view;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Every handler attached here has a matching removal in UnsubscribeEvents. Adding one
            // without the other would attach it twice on the next subscribe.
            typePanel.ValueChanged += TypePanel_ValueChanged;

            swipeRefreshLayout.Refresh += Refresh_Refresh;
            adapter.DocumentClicked += Adapter_DocumentClicked;
            adapter.LastIncomingDocumentReached += Adapter_LastIncomingDocumentReached;
            adapter.LastOutgoingDocumentReached += Adapter_LastOutgoingDocumentReached;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            typePanel.ValueChanged -= TypePanel_ValueChanged;

            swipeRefreshLayout.Refresh -= Refresh_Refresh;
            adapter.DocumentClicked -= Adapter_DocumentClicked;
            adapter.LastIncomingDocumentReached -= Adapter_LastIncomingDocumentReached;
            adapter.LastOutgoingDocumentReached -= Adapter_LastOutgoingDocumentReached;
        }

        private void ShowLoader()
        {
            ViewUtil.SetVisibility(loader, true);
        }

        private void HideLoader()
        {
            ViewUtil.SetVisibility(loader, false);
        }

        private void ShowContent()
        {
            adapter.ShowContent();
        }

        private void HideContent()
        {
            adapter.HideContent();
        }

        private void ShowDocument(Document document)
        {
            var builder = DocumentItemFragment.Builder.Create()
                .SetDocument(document)
                .SetDocumentContext(document.Context)
                .SetExecutionTreeOrderId(document.ExecutionTreeSummary?.OrderId)
                .SetCustomTitle(HeaderTitle)
                .ShowDetails(true);

            var fragment = builder.Build();
            FragmentActivity.AddFragment(fragment);
        }

        #region Adapter Events

        private void TypePanel_ValueChanged(object sender, EventArgs e)
        {
            // Takes the flag from the panel first, because the reload reads the onControl field.
            // UpdateData clears the visible rows.
            onControl = typePanel.OnControl;
            UpdateData();
        }

        private void Adapter_DocumentClicked(object sender, Document document)
        {
            ShowDocument(document);
        }

        private void Adapter_LastIncomingDocumentReached(object sender, EventArgs e)
        {
            LoadNextIncomingDocumentsIfNeeded();
        }

        private void Adapter_LastOutgoingDocumentReached(object sender, EventArgs e)
        {
            LoadNextOutgoingDocumentsIfNeeded();
        }

        private void Refresh_Refresh(object sender, EventArgs e)
        {
            // A swipe refresh keeps the current rows on screen, and the swipe spinner is the only
            // indicator. LoadAllDocuments switches it off in its finally block.
            ReloadBothTables(false);
        }

        #endregion

        protected override void UpdateData()
        {
            ReloadBothTables(true);
        }

        /// <summary>
        /// When needHideData is true, the rows are cleared and the loader is shown. When it is
        /// false, old rows stay until the new data replaces them.
        /// </summary>
        private void ReloadBothTables(bool needHideData)
        {
            // Cancelling page loads too stops a page from the old query being appended to the new
            // lists.
            loadAllCts?.Cancel();
            loadIncomingCts?.Cancel();
            loadOutgoingCts?.Cancel();

            // Hidden here because the finally blocks of cancelled page loads skip hiding it.
            ViewUtil.SetVisibility(bottomProgressBar, false);

            // With the flags false, LastIncoming/LastOutgoing events that arrive before the first
            // page returns are ignored.
            incomingNextOffsetKey = null;
            hasMoreIncomingDocuments = false;
            outgoingNextOffsetKey = null;
            hasMoreOutgoingDocuments = false;

            if (needHideData)
                adapter.ClearData();

            loadAllCts = new CancellationTokenSource();
            // Fire-and-forget. Failures are caught and logged inside LoadAllDocuments.
            LoadAllDocuments(loadAllCts.Token, needHideData).DoNotAwait();
        }

        private async Task LoadAllDocuments(CancellationToken token, bool needHideData)
        {
            try
            {
                if (needHideData)
                {
                    HideContent();
                    ShowLoader();
                }

                // A single call returns the first page of both sections as a tuple.
                var (incomingList, outgoingList) = await dataManager.DocumentsSynchronization.GetOrganizerControlDocumentList(
                    onControl, Date, pageSize
                );

                // An early return still runs the finally block, which is also guarded by the
                // token, so a newer load keeps control of the UI.
                if (token.IsCancellationRequested) return;

                var incomingDocuments = new List<Document>();
                // A null List is treated as an empty section.
                if (incomingList.List != null)
                    incomingDocuments.AddRange(incomingList.List);

                incomingNextOffsetKey = incomingList.NextOffsetKey;
                hasMoreIncomingDocuments = incomingList.HasMore;
                adapter.CanLoadNextIncomingDocuments = incomingList.HasMore;

                var outgoingDocuments = new List<Document>();
                if (outgoingList.List != null)
                    outgoingDocuments.AddRange(outgoingList.List);

                outgoingNextOffsetKey = outgoingList.NextOffsetKey;
                hasMoreOutgoingDocuments = outgoingList.HasMore;

                adapter.SetIncomingDocuments(incomingDocuments);
                adapter.SetOutgoingDocuments(outgoingDocuments);
            }
            catch (Exception err)
            {
                LogManager.LogError(LogTag, err.ToString());
                // The error is shown in both sections only if this load is still the current one.
                if (!token.IsCancellationRequested)
                {
                    adapter.CanLoadNextIncomingDocuments = false;
                    adapter.ShowErrorInIncomingDocuments();
                    adapter.ShowErrorInOutgoingDocuments();
                }
            }
            finally
            {
                // Runs after success, after an error and after an early return. Only the current
                // load stops the swipe spinner, swaps the loader for content and expands the
                // section headers.
                if (!token.IsCancellationRequested)
                {
                    swipeRefreshLayout.Refreshing = false;
                    HideLoader();
                    ShowContent();
                    adapter.ExpandHeaders();
                }
            }
        }

        private void LoadNextIncomingDocumentsIfNeeded()
        {
            // Skips the request when the last page said no more exist, or before any first page
            // has loaded.
            if (!hasMoreIncomingDocuments) return;

            ViewUtil.SetVisibility(bottomProgressBar, true);

            // If the end is reached again while a page is loading, the running request is
            // cancelled and restarted with the same offset key.
            loadIncomingCts?.Cancel();
            loadIncomingCts = new CancellationTokenSource();
            LoadIncomingDocuments(incomingNextOffsetKey, loadIncomingCts.Token).DoNotAwait();
        }

        private async Task LoadIncomingDocuments(string nextOffsetKey, CancellationToken token)
        {
            try
            {
                // An empty or null key means a first page, so rows replace the section instead of
                // being appended.
                bool isReloading = string.IsNullOrEmpty(nextOffsetKey);

                // The leading false here, and true in LoadOutgoingDocuments, selects which section
                // this overload fetches.
                DocumentList list = await dataManager.DocumentsSynchronization.GetOrganizerControlDocumentList(
                    false, onControl, Date, pageSize, nextOffsetKey
                );

                if (token.IsCancellationRequested) return;

                var documents = new List<Document>();
                if (list.List != null)
                    documents.AddRange(list.List);

                // The cursor advances only after a non-cancelled response. The next request
                // continues from this key.
                incomingNextOffsetKey = list.NextOffsetKey;
                hasMoreIncomingDocuments = list.HasMore;
                adapter.CanLoadNextIncomingDocuments = list.HasMore;

                if (isReloading)
                    adapter.SetIncomingDocuments(documents);
                else
                    adapter.AddIncomingDocuments(documents);
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());
                if (!token.IsCancellationRequested)
                {
                    adapter.CanLoadNextIncomingDocuments = false;
                    adapter.ShowErrorInIncomingDocuments();
                }
            }
            finally
            {
                // The bottom bar is shared by both sections' page loads and the full reload.
                if (!token.IsCancellationRequested)
                    ViewUtil.SetVisibility(bottomProgressBar, false);
            }
        }

        private void LoadNextOutgoingDocumentsIfNeeded()
        {
            if (!hasMoreOutgoingDocuments) return;

            ViewUtil.SetVisibility(bottomProgressBar, true);

            loadOutgoingCts?.Cancel();
            loadOutgoingCts = new CancellationTokenSource();
            LoadOutgoingDocuments(outgoingNextOffsetKey, loadOutgoingCts.Token).DoNotAwait();
        }

        private async Task LoadOutgoingDocuments(string nextOffsetKey, CancellationToken token)
        {
            try
            {
                // Same rule as for incoming: an empty or null key replaces the outgoing rows
                // instead of appending them.
                bool isReloading = string.IsNullOrEmpty(nextOffsetKey);

                DocumentList list = await dataManager.DocumentsSynchronization.GetOrganizerControlDocumentList(
                    true, onControl, Date, pageSize, nextOffsetKey
                );

                if (token.IsCancellationRequested) return;

                var documents = new List<Document>();
                if (list.List != null)
                    documents.AddRange(list.List);

                // The next LoadNextOutgoingDocumentsIfNeeded call continues from this key, and
                // only while HasMore is true.
                outgoingNextOffsetKey = list.NextOffsetKey;
                hasMoreOutgoingDocuments = list.HasMore;

                if (isReloading)
                    adapter.SetOutgoingDocuments(documents);
                else
                    adapter.AddOutgoingDocuments(documents);
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());
                // A failed outgoing page puts the error into the outgoing section only, and only
                // for the current request.
                if (!token.IsCancellationRequested)
                    adapter.ShowErrorInOutgoingDocuments();
            }
            finally
            {
                if (!token.IsCancellationRequested)
                    ViewUtil.SetVisibility(bottomProgressBar, false);
            }
        }
    }
}
