/*
 * Shows one folder level in a RecyclerView. The rows are, in order, an optional header row, the
 * folder rows, then the document rows, and every position is turned into a list index by
 * subtracting the rows that come before that section. The header row holds the filter, the
 * calendar, the error view and the no-data panel. It is re-bound through UpdateTitle whenever one
 * of its inputs changes. Document rows carry view marking, highlight animation and a swipe-to-pin
 * button, which is tracked by ServerId. Paging and pinning are reported to the host through
 * events. Calendar day data comes from a DocumentsCalendarDataManager, which receives the most
 * recently bound header as its callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Calendar;
using PhoneBook.Droid.Calendar;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid
{
    public class DocumentFolderContentAdapter : RecyclerView.Adapter, IItemMarginAdapter, ICalendarDelegate
    {
        /// <summary>
        /// Search hides the header row while there are results. Default always keeps the header
        /// row.
        /// </summary>
        public enum Mode
        {
            Default,
            Search
        }

        public event EventHandler<Folder> FolderClicked;
        public event EventHandler<Document> DocumentClicked;
        /// <summary>
        /// Raised from binding each time the final row is a document row and the list has data, so
        /// it can fire again whenever that row is re-bound.
        /// </summary>
        public event EventHandler LastDocumentReached;
        public event EventHandler<Filter> FilterChanged;
        public event EventHandler<Reference> TransferRightsFilterChanged;
        public event EventHandler<DateTime> SelectedDateChanged;
        public event EventHandler SearchOnAllDocumentsClicked;
        public event EventHandler SwipeToPinStarted;
        public event EventHandler SwipeToPinEnded;
        /// <summary>
        /// Raised when a swipe ends on or starts on a different row than the one whose pin button
        /// is currently open, or when the swipe closes that row's own pin.
        /// </summary>
        public event EventHandler HidePinRequired;
        public event EventHandler<Document> PinOrUnpinDocument;

        private readonly string title;
        private readonly Mode mode;
        /// <summary>
        /// Built once per adapter. Its folder id is supplied later through SetFolderServerId.
        /// </summary>
        private readonly DocumentsCalendarDataManager calendarDataManager;

        private bool showNoDataMessageIfNeeded;
        /// <summary>
        /// Compared against Document.ServerId at bind time. Set to null when nothing is
        /// highlighted.
        /// </summary>
        private string highlightedDocumentServerId;
        /// <summary>
        /// Set only by ClearHighlightedDocumentWithAnimation. It makes the next bind of the
        /// highlighted row play its animation, after which both highlight fields are reset.
        /// </summary>
        private bool animateClearHighlightion;
        private string folderServerId;
        private string noSearchResultText;
        /// <summary>
        /// The ServerId of the one document whose pin button is open, or null. Keeping an id rather
        /// than a position lets TryGetDocumentPosition find the row again after the list changes.
        /// </summary>
        private string swipedToPinDocId;

        /// <summary>
        /// Both lists are owned by the adapter. SetData copies into them, and every change is
        /// followed by a matching Notify call.
        /// </summary>
        private readonly List<Folder> folders = new List<Folder>();
        private readonly List<Document> documents = new List<Document>();

        public DateTime SelectedDate { get; private set; } = DateTime.Today;
        public Filter SelectedFilter { get; private set; } = Filter.All;

        public DocumentFolderContentAdapter(string title, Mode mode)
        {
            this.title = title;
            this.mode = mode;
            calendarDataManager = new DocumentsCalendarDataManager(null);
        }

        public bool ShowNoDataMessageIfNeeded
        {
            get => showNoDataMessageIfNeeded;
            set
            {
                // An unchanged value returns early. With data present the header ignores this
                // flag, so a full refresh happens only while the list is empty.
                if (showNoDataMessageIfNeeded == value) return;
                showNoDataMessageIfNeeded = value;
                if (!HasData) NotifyDataSetChanged();
            }
        }

        public bool HasFolders => folders.Any();
        public bool HasDocuments => documents.Any();
        public bool HasData => HasFolders || HasDocuments;
        /// <summary>
        /// &amp;&amp; binds before ||, so the header row is always shown in Default mode. In Search
        /// mode it is shown only when the list is empty and the no-data message is enabled.
        /// </summary>
        private bool ShowTitle => mode != Mode.Search || !HasData && ShowNoDataMessageIfNeeded;
        private int TitleNumber => ShowTitle ? 1 : 0;
        private int ItemsCountBeforeDocs => TitleNumber + folders.Count;
        private Context Context => Android.App.Application.Context;
        public bool HideIndicatorView { get; set; }
        public bool HideDate { get; set; }
        public bool ShowFilter { get; private set; }
        private string LogTag => nameof(DocumentFolderContentAdapter);
        /// <summary>
        /// The calendar counts as visible only when the header exists, the filter row is shown and
        /// the Calendar filter is selected. This decides the no-data panel mode.
        /// </summary>
        private bool ShowCalendar => ShowTitle && ShowFilter && SelectedFilter == Filter.Calendar;
        public bool ShowErrorView { get; private set; }
        public bool IsGlobalSearch { get; set; }
        public DocumentContext DocumentContext { get; set; }
        public bool FirstHierarchyLevel { get; set; }
        public bool CanPinDocuments { get; set; }

        /// <summary>
        /// Worked example: header shown, 2 folders and 3 documents give 6 rows. Row 0 is the
        /// header, rows 1–2 are folders, and rows 3–5 are documents 0–2.
        /// </summary>
        public override int ItemCount => ItemsCountBeforeDocs + documents.Count;

        /// <summary>
        /// Walks the sections in row order and returns the first one whose cumulative count is
        /// above position. Using the worked example, position 2 falls under 1+2 and is a Folder,
        /// while position 3 is a Document.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var positionNumber = 0;

            if (ShowTitle)
            {
                positionNumber += TitleNumber;
                if (position < positionNumber)
                {
                    return (int)ItemViewType.Title;
                }
            }

            positionNumber += folders.Count;
            if (position < positionNumber)
            {
                return (int)ItemViewType.Folder;
            }

            return (int)ItemViewType.Document;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            var itemViewType = (ItemViewType)viewType;

            switch (itemViewType)
            {
                case ItemViewType.Title:
                    var titleView = inflater.Inflate(Resource.Layout.item_document_filters_header_folder, parent, false);
                    // The back button argument is the inverse of FirstHierarchyLevel. The calendar
                    // starts on today with no range limit until binding applies the adapter's
                    // state.
                    var viewHolder = new DocumentTitleViewHolder(titleView, title, !FirstHierarchyLevel);
                    viewHolder.ConfigureCalendar(DateTime.Today, null, DateTime.Today);
                    // Transfer-rights filters appear only when the document context has at least
                    // one such folder. A null context hides them.
                    var hasTransferRights = DocumentContext?.TransferRightsFolders.Any() == true;
                    viewHolder.SetTransferRightsFilterVisibility(hasTransferRights);
                    if (hasTransferRights)
                        viewHolder.SetTransferRightsFilters(DocumentContext?.TransferRightsFolders);
                    viewHolder.SearchOnAllDocumentsClicked += (s, e) => SearchOnAllDocumentsClicked?.Invoke(this, EventArgs.Empty);
                    // The handlers capture this holder. Leaving the Calendar filter resets the
                    // selected date to today both in the adapter and in the calendar, so a later
                    // return starts from today.
                    viewHolder.FilterChanged += (s, filter) =>
                    {
                        SelectedFilter = filter;
                        if (SelectedFilter == Filter.Calendar)
                        {
                            LoadCalendarDataIfNeeded(viewHolder.CurrentMonthInCalendar);
                        }
                        else
                        {
                            SelectedDate = DateTime.Today;
                            viewHolder.ConfigureCalendar(DateTime.Today, null, DateTime.Today);
                            viewHolder.SetSelectedDate(SelectedDate);
                        }
                        UpdateNoDataPanelVisibility(viewHolder);
                        FilterChanged?.Invoke(this, filter);
                    };
                    // A null selection from the calendar is undone by putting the adapter's last
                    // date back. As a result SelectedDate always holds a date and
                    // SelectedDateChanged fires only for real picks.
                    viewHolder.CalendarSelectedDateChanged += (a, b) =>
                    {
                        var selectedDate = viewHolder.SelectedDate;
                        if (selectedDate != null)
                        {
                            SelectedDate = selectedDate.Value;
                            SelectedDateChanged?.Invoke(this, SelectedDate);
                        }
                        else
                        {
                            viewHolder.SetSelectedDate(SelectedDate);
                        }
                    };
                    viewHolder.TransferRightsFilterChanged += (s, reference) => { TransferRightsFilterChanged?.Invoke(this, reference); };
                    return viewHolder;

                case ItemViewType.Folder:
                    var folderView = inflater.Inflate(Resource.Layout.item_document_nested_folder, parent, false);
                    // The background is decided once, when the holder is created: white when
                    // documents follow, transparent otherwise.
                    if (HasDocuments)
                    {
                        folderView.SetBackgroundResource(Resource.Color.white);
                    }
                    else
                    {
                        folderView.SetBackgroundColor(Color.Transparent);
                    }
                    return new DocumentNestedFolderViewHolder(folderView, folder => FolderClicked?.Invoke(this, folder));

                case ItemViewType.Document:
                    // The click handler marks an unviewed document that is still in this list as
                    // viewed, re-binds its row and asks the folders fragment to update.
                    // DocumentClicked is raised after that in every case.
                    var vh = DocumentItemViewHolder.Create(parent.Context, document =>
                    {
                        if (documents.Contains(document) && !document.IsViewed)
                        {
                            document.IsViewed = true;
                            NotifyItemChanged(ItemsCountBeforeDocs + documents.IndexOf(document));
                            DocumentFoldersFragment.RequestUpdate();
                        }
                        DocumentClicked?.Invoke(this, document);
                    });
                    vh.SwipeStarted += (a, b) =>
                    {
                        SwipeToPinStarted?.Invoke(this, EventArgs.Empty);
                        // If a different row already has its pin open when a new swipe starts, the
                        // host is told to close it.
                        var curPosition = vh.AbsoluteAdapterPosition;
                        if (TryGetDocumentPosition(swipedToPinDocId, out var oldPosition) && oldPosition != curPosition)
                        {
                            HidePinRequired?.Invoke(this, EventArgs.Empty);
                        }
                    };
                    vh.SwipeEnded += (a, b) =>
                    {
                        SwipeToPinEnded?.Invoke(this, EventArgs.Empty);
                        var curPosition = vh.AbsoluteAdapterPosition;
                        if (TryGetDocumentPosition(swipedToPinDocId, out var oldPosition))
                        {
                            if (oldPosition != curPosition || !vh.IsPinShown)
                            {
                                HidePinRequired?.Invoke(this, EventArgs.Empty);
                            }
                        }
                        // The pinned document is remembered by ServerId rather than position, so
                        // the open pin button follows its document when rows are inserted, removed
                        // or reordered. A position of -1, while the adapter is updating, is skipped.
                        if (curPosition == RecyclerView.NoPosition)
                            return;
                        // The recorded id is cleared when this swipe left the pin closed.
                        // Otherwise it becomes the swiped row's document, found by removing the
                        // header and folder rows from the adapter position.
                        swipedToPinDocId = !vh.IsPinShown ? null : documents[curPosition - ItemsCountBeforeDocs].ServerId;
                    };
                    vh.PinOrUnpin += (a, b) =>
                    {
                        // A holder that has been detached from the adapter reports NoPosition and
                        // is ignored.
                        if (vh.AbsoluteAdapterPosition == RecyclerView.NoPosition)
                            return;
                        int index = vh.AbsoluteAdapterPosition - ItemsCountBeforeDocs;
                        var document = documents[index];
                        PinOrUnpinDocument?.Invoke(this, document);
                    };
                    return vh;

                default:
                    throw new NotSupportedException();
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var itemViewType = (ItemViewType)GetItemViewType(position);
            switch (itemViewType)
            {
                case ItemViewType.Title:
                    var titleViewHolder = holder as DocumentTitleViewHolder;
                    // In Default mode the header sits on a white background with the common text
                    // size when folders follow it. With no folders it is transparent and uses the
                    // larger title size.
                    if (mode == Mode.Default)
                    {
                        var backgroundResId = Android.Resource.Color.Transparent;
                        if (HasFolders)
                        {
                            backgroundResId = Resource.Color.white;
                        }
                        titleViewHolder.SetHeaderBackgroundResource(backgroundResId);

                        var titleTextAppearance = HasFolders ? GetDimensionInt(Resource.Dimension.text_size_common) : GetDimensionInt(Resource.Dimension.text_size_title);
                        titleViewHolder.SetTitleAttrs(titleTextAppearance);
                    }
                    else if (mode == Mode.Search)
                    {
                        // In Search mode the header shows only the no-result text. The button for
                        // searching all documents is hidden during a global search.
                        titleViewHolder.SetHeaderVisibility(false);
                        titleViewHolder.SetNoSearchResultText(noSearchResultText);
                        titleViewHolder.SetNoSearchResultButtonVisibility(!IsGlobalSearch);
                    }
                    // The filter state is pushed into the holder only while the filter is visible.
                    // The adapter becomes the calendar delegate, and month data is requested if
                    // the calendar is the active filter.
                    if (ShowFilter)
                    {
                        titleViewHolder.SetSelectedFilter(SelectedFilter);
                        titleViewHolder.SetSelectedDate(SelectedDate);
                        titleViewHolder.SetCalendarDelegate(this);

                        if (SelectedFilter == Filter.Calendar)
                        {
                            LoadCalendarDataIfNeeded(titleViewHolder.CurrentMonthInCalendar);
                        }
                    }
                    titleViewHolder.SetFilterVisibility(ShowFilter);
                    titleViewHolder.SetErrorViewVisibility(ShowErrorView);
                    UpdateNoDataPanelVisibility(titleViewHolder);
                    // Each header bind moves the calendar manager's callback to this holder, so
                    // loaded data reaches whichever header is currently bound.
                    calendarDataManager.SetCallback(titleViewHolder);
                    break;

                case ItemViewType.Folder:
                    // Folder index is the row minus the header row. With the header shown, row 1
                    // maps to folders[0].
                    var itemFolder = position - TitleNumber;
                    var folder = folders[itemFolder];
                    var folderVh = holder as DocumentNestedFolderViewHolder;
                    folderVh.SetData(folder);
                    break;

                case ItemViewType.Document:
                    var documentPosition = position - ItemsCountBeforeDocs;
                    var document = documents[documentPosition];
                    var isHighlighted = highlightedDocumentServerId == document.ServerId;
                    var documentVh = holder as DocumentItemViewHolder;
                    documentVh.SetData(document, isHighlighted, HideIndicatorView, HideDate);
                    documentVh.CanSwipeToPin = CanPinDocuments;
                    // Only the row whose document id matches swipedToPinDocId opens its pin button
                    // on bind. Recycled holders close theirs, which keeps a reused view from
                    // showing a stale pin.
                    if (CanPinDocuments && TryGetDocumentPosition(swipedToPinDocId, out int docPosition) && docPosition == position)
                    {
                        documentVh.ShowPinButton();
                    }
                    else
                    {
                        documentVh.HidePinButton();
                    }
                    if (animateClearHighlightion && isHighlighted)
                    {
                        // The callback clears the highlight only when the animation finishes.
                        // Until then, re-binds still see the row as highlighted.
                        documentVh.Animate(() =>
                        {
                            highlightedDocumentServerId = null;
                            animateClearHighlightion = false;
                        });
                    }
                    if (HasData && IsLastDocument(position))
                    {
                        // The event goes through AndroidUtilities.RunOnUIThread instead of being
                        // invoked directly inside the bind call.
                        AndroidUtilities.RunOnUIThread(() => LastDocumentReached?.Invoke(this, EventArgs.Empty));
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the live internal list rather than a copy, so callers that change it bypass the
        /// adapter's notifications.
        /// </summary>
        public List<Document> GetDocuments() => documents;

        /// <summary>
        /// Null arguments count as empty. The whole list is replaced and redrawn with
        /// NotifyDataSetChanged instead of per-row notifications.
        /// </summary>
        public void SetData(List<Folder> newFolders, List<Document> newDocuments)
        {
            folders.Clear();
            documents.Clear();

            if (newFolders != null) folders.AddRange(newFolders);
            if (newDocuments != null) documents.AddRange(newDocuments);

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Appends a page of documents. An empty page does nothing.
        /// </summary>
        public void AddDocuments(List<Document> newDocuments)
        {
            if (!newDocuments.Any()) return;

            var hadData = HasData;
            var hadTitle = ShowTitle;
            var previousCount = ItemCount;
            var newCount = ItemCount;
            var addCount = newDocuments.Count;
            documents.AddRange(newDocuments);
            // In search mode the header row goes away once there is data to show.
            if (hadTitle && !ShowTitle)
            {
                NotifyItemRemoved(0);
            }
            // The inserted range is computed after the append. For example, with the header
            // hidden, no folders and 10 documents, adding 5 gives ItemCount 15, and rows 10–14 are
            // reported as inserted.
            NotifyItemRangeInserted(ItemCount - addCount, addCount);
            if (hadData && previousCount == newCount)
            {
                // This refreshes the row at the old item count minus one, the row that was last
                // before the append. The bool.FalseString payload allows a partial re-bind.
                NotifyItemChanged(newCount - 1, bool.FalseString);
            }
            // Crossing between empty and non-empty changes the header's no-data panel, so the
            // header is re-bound when it exists.
            if (hadData != HasData)
            {
                UpdateTitle();
            }
        }

        public void ClearData()
        {
            var hadData = HasData;
            // The header count is taken before clearing, because in Search mode emptying the list
            // can bring the header row back.
            var titleNumber = TitleNumber;
            var numOfItems = folders.Count + documents.Count;
            folders.Clear();
            documents.Clear();
            // The removal range covers the folder and document rows as they were before clearing,
            // starting after the header row if there was one.
            NotifyItemRangeRemoved(titleNumber, numOfItems);
            // The header appeared because the list became empty, so it is reported as a new row 0.
            if (titleNumber != TitleNumber)
            {
                NotifyItemInserted(0);
            }

            if (hadData != HasData)
            {
                UpdateTitle();
            }
        }

        /// <summary>
        /// Setting the same id again does nothing. Otherwise the old and the new highlighted rows
        /// are both re-bound. An id that is null or no longer in the list is skipped by
        /// TryGetDocumentPosition.
        /// </summary>
        public void HighlightDocument(string documentServerId)
        {
            if (highlightedDocumentServerId == documentServerId) return;
            animateClearHighlightion = false;

            string previousServerId = highlightedDocumentServerId;
            highlightedDocumentServerId = documentServerId;

            updateDocumentItem(previousServerId);
            updateDocumentItem(highlightedDocumentServerId);

            void updateDocumentItem(string docServerId)
            {
                var success = TryGetDocumentPosition(docServerId, out int pos);
                if (success)
                {
                    NotifyItemChanged(pos, false);
                }
            }
        }

        public void ClearHighlightedDocumentWithAnimation(RecyclerView recyclerView)
        {
            // The animated path is taken only when the highlighted row currently has a bound
            // document holder. Otherwise the highlight is dropped at once with no animation.
            if (TryGetDocumentPosition(highlightedDocumentServerId, out int pos)
                && recyclerView.FindViewHolderForAdapterPosition(pos) is DocumentItemViewHolder)
            {
                animateClearHighlightion = true;
                NotifyItemChanged(pos, bool.FalseString);
            }
            else
            {
                highlightedDocumentServerId = null;
                animateClearHighlightion = false;
            }
        }

        /// <summary>
        /// Each id is removed and notified separately. The row is computed before the removal, so
        /// later ids are located in the already shortened list. Ids that are not found are ignored.
        /// </summary>
        public void RemoveDocuments(List<string> documentServerIds) =>
            documentServerIds.ForEach(documentServerId =>
            {
                var doc = documents.FirstOrDefault(x => x.ServerId == documentServerId);
                if (doc != null)
                {
                    var index = documents.IndexOf(doc);
                    documents.Remove(doc);
                    NotifyItemRemoved(ItemsCountBeforeDocs + index);
                }
            });

        /// <summary>
        /// The setters below store their value and then re-bind the header row, which reads all of
        /// this state in OnBindViewHolder.
        /// </summary>
        public void SetFilterVisibility(bool visible)
        {
            ShowFilter = visible;
            UpdateTitle();
        }

        public void SetSelectedDate(DateTime date)
        {
            SelectedDate = date;
            UpdateTitle();
        }

        public void SetSelectedFilter(Filter filter)
        {
            SelectedFilter = filter;
            UpdateTitle();
        }

        public void SetFolderServerId(string id)
        {
            folderServerId = id;
            // The calendar manager gets the same id, so its day data is loaded for this folder.
            calendarDataManager.FolderServerId = id;
        }

        public void SetShowErrorView(bool visible)
        {
            // The header is re-bound only when the visibility actually changes.
            if (ShowErrorView == visible) return;

            ShowErrorView = visible;
            UpdateTitle();
        }

        public void SetNoSearchResultText(string text)
        {
            noSearchResultText = text;
            UpdateTitle();
        }

        #region Swipe to pin

        /// <summary>
        /// The stored id is cleared only if the row's holder is on screen and its pin was closed
        /// with animation. If the row is scrolled off, the id stays and the pin is still closed on
        /// its next bind.
        /// </summary>
        public void HidePinButtonIfNeeded(RecyclerView recyclerView)
        {
            if (TryGetDocumentPosition(swipedToPinDocId, out int position))
            {
                var viewHolder = recyclerView.FindViewHolderForAdapterPosition(position) as DocumentItemViewHolder;
                if (viewHolder != null)
                {
                    viewHolder.HidePinButtonAnimated();
                    swipedToPinDocId = null;
                }
            }
        }

        /// <summary>
        /// Moves the document to the top of the document section unless it is already first. A
        /// document not in the list is ignored. The whole list is refreshed so margins and pin
        /// buttons are recomputed.
        /// </summary>
        public void PinDocument(Document document)
        {
            var position = documents.IndexOf(document);
            if (position == -1)
                return;
            position += ItemsCountBeforeDocs;
            var topPosition = ItemsCountBeforeDocs;
            if (position != topPosition)
            {
                documents.Remove(document);
                documents.Insert(0, document);
            }
            NotifyDataSetChanged();
        }

        #endregion

        /// <summary>
        /// Re-binds only the header row, with a payload so the holder is updated in place. When
        /// there is no header this does nothing.
        /// </summary>
        private void UpdateTitle()
        {
            if (ShowTitle)
            {
                NotifyItemRangeChanged(0, TitleNumber, bool.FalseString);
            }
        }

        /// <summary>
        /// True for the first document row, whatever number of header and folder rows come before
        /// it.
        /// </summary>
        private bool IsTopDocument(int position) => position - ItemsCountBeforeDocs == 0;

        private bool IsLastDocument(int position) => position == ItemCount - 1;

        private float GetDimension(int id) => Android.App.Application.Context.Resources.GetDimension(id);

        private int GetDimensionInt(int id) => Android.App.Application.Context.Resources.GetDimensionInt(id);

        /// <summary>
        /// Returns an adapter position, not a document index. Null or empty ids and unknown ids
        /// give false with -1. When ServerIds repeat, the first match wins.
        /// </summary>
        private bool TryGetDocumentPosition(string documentServerId, out int position)
        {
            position = -1;
            if (string.IsNullOrEmpty(documentServerId))
                return false;
            var doc = documents.FirstOrDefault(x => x.ServerId == documentServerId);
            if (doc == null)
                return false;
            position = ItemsCountBeforeDocs + documents.IndexOf(doc);
            return true;
        }

        private void UpdateNoDataPanelVisibility(DocumentTitleViewHolder viewHolder)
        {
            // The no-data panel is shown only for an empty list with the message enabled. Search
            // mode takes priority over Calendar, and Calendar takes priority over Default.
            if (!HasData && ShowNoDataMessageIfNeeded)
            {
                var mode = DocumentTitleViewHolder.NoDataPanelMode.Default;
                if (ShowCalendar) mode = DocumentTitleViewHolder.NoDataPanelMode.Calendar;
                if (this.mode == Mode.Search) mode = DocumentTitleViewHolder.NoDataPanelMode.Search;
                viewHolder.ShowNoDataPanel(mode);
            }
            else
            {
                viewHolder.HideNoDataPanel();
            }
        }

        #region IItemMarginAdapter implementation

        /// <summary>
        /// Non-document holders get an empty rectangle. Document rows get a top margin that is
        /// larger for the first document and a bottom margin only for the last.
        /// </summary>
        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            var curPosition = viewHolder.AbsoluteAdapterPosition;
            var rect = new Rect();
            if (viewHolder is DocumentItemViewHolder vh)
            {
                // A holder being removed has no current position, so its previous position decides
                // whether it keeps the first-row margin.
                if (curPosition == -1) // remove animation
                {
                    var wasTopDocument = IsTopDocument(curPosition == -1 ? viewHolder.OldPosition : curPosition);
                    rect.Top = GetDimensionInt(wasTopDocument ? Resource.Dimension.document_item_top_margin_first : Resource.Dimension.document_item_top_margin);
                }
                else if (IsTopDocument(curPosition))
                {
                    rect.Top = GetDimensionInt(Resource.Dimension.document_item_top_margin_first);
                }
                else
                {
                    var docPosition = curPosition - ItemsCountBeforeDocs;
                    // разделитель между закреплёнными и незакреплёнными документами
                    if (documents[docPosition - 1].IsPinned && !documents[docPosition].IsPinned)
                    {
                        rect.Top = ViewUtil.DpToPxInt(24);
                    }
                    else
                    {
                        rect.Top = GetDimensionInt(Resource.Dimension.document_item_top_margin);
                    }
                }
                // The last-row bottom margin is skipped for holders that are animating out.
                if (curPosition != -1 && IsLastDocument(curPosition))
                {
                    rect.Bottom = GetDimensionInt(Resource.Dimension.document_item_bottom_margin_last);
                }
                // minus shadow offsets
                var shadowSides = vh.GetShadowOffsets();
                // The shadow offsets are subtracted from every side, so each margin can become
                // negative when the shadow is larger than the margin.
                rect.Left -= shadowSides.Left;
                rect.Top -= shadowSides.Top;
                rect.Right -= shadowSides.Right;
                rect.Bottom -= shadowSides.Bottom;
            }
            return rect;
        }

        #endregion

        #region Calendar

        /// <summary>
        /// The calendar methods below pass through to the manager, which decides whether a month
        /// actually needs loading.
        /// </summary>
        public void SetCalendarDataIsOutdated() =>
            calendarDataManager.SetDataIsOutdated();

        private void LoadCalendarDataIfNeeded(DateTime month) =>
            calendarDataManager.LoadCalendarDataIfNeeded(month);

        private int? GetDayNumber(DateTime day) =>
            calendarDataManager.GetDayNumber(day);

        int? ICalendarDelegate.GetDayNumber(DateTime day) => GetDayNumber(day);

        /// <summary>
        /// The header calendar calls back through this interface after SetCalendarDelegate(this) at
        /// bind time, so showing another month requests that month's data.
        /// </summary>
        void ICalendarDelegate.OnMonthShown(DateTime month) => LoadCalendarDataIfNeeded(month);

        #endregion

        /// <summary>
        /// The numeric values are the view types returned by GetItemViewType, declared in the same
        /// order as the row sections.
        /// </summary>
        private enum ItemViewType
        {
            Title,
            Folder,
            Document
        }
    }
}
