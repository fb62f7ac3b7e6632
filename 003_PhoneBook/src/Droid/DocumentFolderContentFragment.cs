/*
 * Shows one document folder as a scrolling list of its subfolders and documents, and lets the user
 * search it, open items and pin or unpin documents. Its setup (folder id, name, kind flags,
 * document context, hierarchy level, pin permission) lives in the fragment's Arguments bundle,
 * written through the nested Builder or the public setters and read back by private properties.
 * Loads go through the two LoadData overloads: each new load cancels the previous one through a
 * shared CancellationTokenSource, and paging state (offset key, more-available flag) carries over
 * between pages. Push notifications, filter changes and a newer refresh time in the data manager
 * call SetNeedsUpdateData to mark the list stale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using static PhoneBook.Core.FeaturesList;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;
using Document = PhoneBook.Core.BusinessLayer.Model.Documents.Document;
using Filter = PhoneBook.Core.BusinessLayer.Model.Documents.Filter;
using Folder = PhoneBook.Core.BusinessLayer.Model.Documents.Folder;

namespace PhoneBook.Droid
{
    public class DocumentFolderContentFragment : BaseDocumentsFragment
    {
        /// <summary>
        /// Creates the fragment as soon as the Builder is made and writes each setting into its
        /// Arguments. Create returns that same instance, so calling Create twice gives the same
        /// fragment.
        /// </summary>
        public class Builder
        {
            private readonly DocumentFolderContentFragment	documentFolderContentFragment;

            public Builder()
            {
                documentFolderContentFragment = new DocumentFolderContentFragment();
            }

            public DocumentFolderContentFragment.Builder SetFolder(Folder folder)
            {
                documentFolderContentFragment.SetFolder(folder);
                return this;
            }

            public DocumentFolderContentFragment.Builder SetDocumentContext(DocumentContext context)
            {
                documentFolderContentFragment.SetContext(context);
                return this;
            }

            public DocumentFolderContentFragment.Builder SetIsFirstHierarchyLevel(bool isFirstHierarchyLevel)
            {
                documentFolderContentFragment.SetIsFirstHierarchyLevel(isFirstHierarchyLevel);
                return this;
            }

            public Builder SetCanPinDocuments(bool canPinDocuments)
            {
                documentFolderContentFragment.SetCanPinDocuments(canPinDocuments);
                return this;
            }

            public DocumentFolderContentFragment Create()
            {
                return documentFolderContentFragment;
            }
        }

        /// <summary>
        /// These keys name the Arguments entries. The private properties below read the entries
        /// back, and a missing entry reads as false, null or an empty string.
        /// </summary>
        private const string FolderServerIdArgKey = "folderServerIdArg";
        private const string FolderNameArgKey = "folderNameArg";
        private const string IsPersonalFolderArgKey = "isPersonalFolderArg";
        private const string IsNewDocsFolderArgKey = "isNewDocsFolderArg";
        private const string IsAllDocsFolderArgKey = "isAllDocsFolderArg";
        private const string IsCreateDocumentFolderArgKey = "isCreateDocumentFolderArg";
        private const string DocumentContextArgKey = "documentContextArg";
        private const string DocumentContextTransferRightsFoldersArgKey = "documentContextTransferRightsFoldersArg";
        private const string IsFirstHierarchyLevelArgKey = "isFirstHierarchyLevelArg";
        private const string CanPinDocumentsArgKey = "canPinDocumentsArgKeyArg";

        /// <summary>
        /// True while the folder header has scrolled out of view. The Title getter then returns
        /// FolderName instead of an empty string.
        /// </summary>
        private bool	titleShown;
        private ToolbarImageButtonItem	searchButtonItem;
        
        /// <summary>
        /// Belongs to the latest load. CancelLoadDataTask cancels it and replaces it, so results
        /// from older loads are thrown away.
        /// </summary>
        private CancellationTokenSource	loadCts;
        /// <summary>
        /// Paging cursor from the last document page. A reload sends null instead, so the list
        /// starts again from the first page.
        /// </summary>
        private string					nextOffsetKey;
        /// <summary>
        /// Set from the last page's HasMore and cleared while a load runs. LoadNextDataIfCan
        /// requests another page only when it is true.
        /// </summary>
        private bool					canLoadNextDocuments;
        /// <summary>
        /// Set after each successful reload. Until then it holds DateTime's default value, so any
        /// refresh time recorded by the data manager counts as newer.
        /// </summary>
        private DateTime lastUpdateDataDt;

        private bool	SearchButtonVisible	=> Features.DocumentSearchSupported && !IsPersonalFolder;
        private bool	IsTransferOfRightsFolder => DocumentContext?.IsTransferOfRights ?? false;
        /// <summary>
        /// The consideration filter row is offered only for the folder whose server id equals "4",
        /// and only when that feature is supported.
        /// </summary>
        private bool	ShowConsiderationFilter => FolderServerId == "4" && Features.ConsideredFolderFilteringSupported;
        private PushNotificationHandler PushNotificationHandler => PushNotificationHandler.Instance;

        public override int IconResId => Resource.Drawable.ic_documents;
        public override int StatusBarColorResId => AppBarColorResId;
        /// <summary>
        /// The app bar uses the main background when the adapter holds any folders and the tab
        /// background otherwise. The status bar follows the same choice.
        /// </summary>
        public override int AppBarColorResId => Adapter.HasFolders ? Resource.Color.background_main : Resource.Color.background_tab;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                // Always yields exactly one item, the search button built in OnCreate. Its
                // visibility is fixed from SearchButtonVisible at creation time.
                yield return searchButtonItem;
            }
        }

        public override string Title
        {
            get
            {
                return titleShown ? FolderName : string.Empty;
            }
        }

        protected override DocumentFolderContentAdapter.Mode AdapterMode
        {
            get
            {
                return DocumentFolderContentAdapter.Mode.Default;
            }
        }
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            searchButtonItem = new ToolbarImageButtonItem(Resource.Drawable.ic_loupe)
            {
                ClickAction = ShowSearchFragment,
                IsVisible = SearchButtonVisible
            };

            // Subscribes here and unsubscribes in OnDestroy. The shared handler instance therefore
            // stops calling this fragment once it is destroyed.
            PushNotificationHandler.DocumentNotificationReceived += HandleDocumentNotificationReceived;
        }

        public override void OnDestroy()
        {
            PushNotificationHandler.DocumentNotificationReceived -= HandleDocumentNotificationReceived;

            base.OnDestroy();
        }

        public override void OnResume()
        {
            // A refresh recorded in the data manager after this fragment's last successful reload
            // marks the data stale before the base class resumes.
            if (dataManager.LastRefreshActionDt > lastUpdateDataDt)
                SetNeedsUpdateData();

            base.OnResume();
            UpdateBgColor();
        }

        protected override void OnScroll()
        {
            UpdateTitle();
            Adapter.HidePinButtonIfNeeded(RecyclerView);
        }

        /// <summary>
        /// Returns true for every document id.
        /// </summary>
        public override bool NeedToGoToNextDoc(string currentDocumentServerId)
        {
            return true;
        }

        protected override void OnFolderClicked(Folder folder)
        {
            LogManager.LogTrace(LogTag, string.Format("Clicked folder {0} ({1})", folder.Name, folder.ServerId));

            YandexMetrica.Implementation.ReportEvent("Навигация в личных папках");
                
            // The child folder is opened below the first hierarchy level with pinning turned off.
            // No document context is set on it.
            DocumentFolderContentFragment	folderFragment = new Builder()
                .SetFolder(folder)
                .SetIsFirstHierarchyLevel(false)
                .SetCanPinDocuments(false)
                .Create();
            FragmentActivity.AddFragment(folderFragment);
        }

        protected override void OnDocumentClicked(Document document)
        {
            DocumentItemFragment	documentFragment = DocumentItemFragment.Builder
                                                                            .Create()
                                                                            .SetDocumentsFr(this)
                                                                            .SetFolder(FolderName, IsPersonalFolder, IsCreateDocumentFolder)
                                                                            .SetDocument(document)
                                                                            .SetDocumentContext(document.Context)
                                                                            .Build();

            // Only outside personal folders does an action taken on the opened document pass its
            // id to AddDocumentToRemovalList.
            if (!IsPersonalFolder)
            {
                documentFragment.DocumentActionTaken += (s, documentServerId) =>
                {
                    AddDocumentToRemovalList(documentServerId);
                };
            }

            FragmentActivity.AddFragment(documentFragment);
        }

        private void UpdateBgColor()
        {
            // The main background is used only when the list has folders and no documents. In
            // every other case, including an empty list, the tab background is used.
            var colorResourceId = Adapter.HasFolders && !Adapter.HasDocuments ? Resource.Color.background_main : Resource.Color.background_tab;
            view.SetBackgroundResource(colorResourceId);
        }

        private void UpdateTitle()
        {
            bool	newTitleShown;
            int		firstVisibleIndex = LayoutManager.FindFirstVisibleItemPosition();

            // When any item past position 0 is the first one visible, the header is off screen. If
            // position 0 is visible and is a title holder, that holder decides. Any other item at
            // position 0 keeps the title hidden.
            if (firstVisibleIndex >= 1)
            	newTitleShown = true;
            else 
            {
                var firstVisibleItem = RecyclerView.FindViewHolderForAdapterPosition(0);
                
                if (firstVisibleItem is DocumentTitleViewHolder documentHolder)
                {
                    newTitleShown = documentHolder.CheckHeaderVisible(RecyclerView);
                }
                else
                {
                    newTitleShown = false;
                }
            }

            // The activity title is updated only when visibility flips. Scroll events that don't
            // change it cost nothing beyond the check.
            if (titleShown != newTitleShown)
            {
                titleShown		= newTitleShown;
                Activity.Title	= Title;
                (Activity as BaseFragmentActivity)?.RequestUIUpdate();
            }
        }

        private void ShowSearchFragment()
        {
            var message = "Поиск из папки " + FolderName;
            LogManager.LogTrace(LogTag, message);
            YandexMetrica.Implementation.ReportEvent(message);

            DocumentSearchFragment	searchFragment = DocumentSearchFragment.CreateForSearchInFolder(FolderServerId, FolderName, DocumentContext);
            FragmentActivity.AddFragment(searchFragment);
        }

        private void HandleDocumentNotificationReceived(object sender, PushNotificationHandler.DocumentEventArgs e)
        {
            // Only notifications whose folder id list contains this folder's server id mark the
            // list stale. Other notifications are ignored.
            var isUpdateRequired = e.FolderIds.Contains(FolderServerId);

            if (isUpdateRequired)
            {
                SetNeedsUpdateData();
            }
        }

        protected override DocumentFolderContentAdapter CreateAdapter()
        {
            // Hands the base adapter this folder's id, filter visibility, context, hierarchy level
            // and pin permission. It also subscribes this fragment to the adapter's filter, date
            // and pin events.
            var adapter = base.CreateAdapter();

            adapter.SetFolderServerId(FolderServerId);
            adapter.SetFilterVisibility(ShowConsiderationFilter);
            adapter.DocumentContext = DocumentContext;
            adapter.FilterChanged += HandleFilterChanged;
            adapter.TransferRightsFilterChanged += HandleTransferRightsFilterChanged;
            adapter.SelectedDateChanged += HandleSelectedDateChanged;
            adapter.FirstHierarchyLevel = IsFirstHierarchyLevel;
            adapter.CanPinDocuments = CanPinDocuments;
            adapter.SwipeToPinStarted += HandleSwipeToPinStarted;
            adapter.SwipeToPinEnded += HandleSwipeToPinEnded;
            adapter.HidePinRequired += HandleHidePinRequired;
            adapter.PinOrUnpinDocument += HandlePinOrUnpinDocument;

            return adapter;
        }

        private void HandleFilterChanged(object sender, Filter filter)
        {
            // The filter's description attribute plus a fixed suffix is written to the log and
            // reported as a Yandex Metrica event before a reload is requested.
            var message = filter.DescriptionAttr() + " в \"Рассмотренных\"";
            LogManager.LogTrace(LogTag, message);
            YandexMetrica.Implementation.ReportEvent(message);

            SetNeedsUpdateData();
        }

        private void HandleTransferRightsFilterChanged(object sender, Reference filter)
        {
            // Overwrites the stored folder id and name with the chosen reference. The next load,
            // the title and later pin requests all target that folder.
            Arguments.PutString(FolderServerIdArgKey, filter.ServerId);
            Arguments.PutString(FolderNameArgKey, filter.Name);
            SetNeedsUpdateData();
        }

        private void HandleSelectedDateChanged(object sender, DateTime date)
        {
            // A date change triggers a reload only while the calendar filter is selected. With any
            // other filter the date isn't used in the request.
            if (Adapter.SelectedFilter == Filter.Calendar)
            {
                SetNeedsUpdateData();
            }
        }

        private void HandleSwipeToPinStarted(object sender, EventArgs e)
        {
            // Layout is suppressed for the duration of a pin swipe. HandleSwipeToPinEnded turns it
            // back on.
            RecyclerView.SuppressLayout(true);
        }

        private void HandleSwipeToPinEnded(object sender, EventArgs e)
        {
            RecyclerView.SuppressLayout(false);
        }

        private void HandleHidePinRequired(object sender, EventArgs e)
        {
            Adapter.HidePinButtonIfNeeded(RecyclerView);
        }

        private void HandlePinOrUnpinDocument(object sender, Document document)
        {
            // The wording is chosen from IsPinned before the toggle, so it names the action about
            // to be attempted.
            var message = (document.IsPinned ? "Открепление" : "Закрепление") + " документа";
            LogManager.LogTrace(LogTag, message + " (id = " + document.ServerId + ")");
            YandexMetrica.Implementation.ReportEvent(message, "id документа", document.ServerId);

            // The pin task is passed to DoNotAwait instead of being awaited by this event handler.
            PinOrUnpinDocument(document).DoNotAwait();
        }

        private string FolderServerId
        {
            get
            {
                return Arguments?.GetString(FolderServerIdArgKey);
            }
        }

        private bool IsPersonalFolder
        {
            get
            {
                return Arguments?.GetBoolean(IsPersonalFolderArgKey) ?? false;
            }
        }

        private bool IsNewDocsFolder
        {
            get
            {
                return Arguments?.GetBoolean(IsNewDocsFolderArgKey) ?? false;
            }
        }

        private bool IsAllDocsFolder
        {
            get
            {
                return Arguments?.GetBoolean(IsAllDocsFolderArgKey) ?? false;
            }
        }

        private bool IsCreateDocumentFolder
        {
            get
            {
                return Arguments?.GetBoolean(IsCreateDocumentFolderArgKey) ?? false;
            }
        }

        private DocumentContext DocumentContext
        {
            get
            {
                // Rebuilds a new context object on every read. The transfer-rights folder list is
                // restored from its JSON entry only when FromString gives a non-null result.
                var argument = Arguments?.GetString(DocumentContextArgKey);
                var result = DocumentContext.FromString(argument);

                if (result != null)
                {
                    result.TransferRightsFolders = JsonConvert.DeserializeObject<List<Reference>>(Arguments?.GetString(DocumentContextTransferRightsFoldersArgKey));
                }

                return result;
            }
        }

        private bool IsFirstHierarchyLevel
        {
            get
            {
                return Arguments?.GetBoolean(IsFirstHierarchyLevelArgKey) ?? false;
            }
        }

        private bool CanPinDocuments
        {
            get
            {
                return Arguments?.GetBoolean(CanPinDocumentsArgKey) ?? false;
            }
        }

        protected override  string FolderName
        {
            get
            {
                return Arguments?.GetString(FolderNameArgKey) ?? string.Empty;
            }
        }

        /// <summary>
        /// Each setter creates the Arguments bundle on first use. Setters can therefore be called
        /// in any order, and each adds its own keys to the same bundle.
        /// </summary>
        public void SetFolder(Folder folder)
        {
            if (Arguments == null)
            {
                Arguments = new Bundle();
            }

            Arguments.PutString(FolderServerIdArgKey, folder.ServerId);
            Arguments.PutString(FolderNameArgKey, folder.Name);
            Arguments.PutBoolean(IsPersonalFolderArgKey, folder.IsPersonalFolder);
            Arguments.PutBoolean(IsNewDocsFolderArgKey, folder.IsNewDocsFolder);
            Arguments.PutBoolean(IsAllDocsFolderArgKey, folder.IsAllDocsFolder);
            Arguments.PutBoolean(IsCreateDocumentFolderArgKey, folder.IsCreateDocumentFolder);
        }

        public void SetContext(DocumentContext context)
        {
            if (Arguments == null)
            {
                Arguments = new Bundle();
            }

            // The context is stored as its string form, with its transfer-rights folders as JSON
            // alongside. The DocumentContext getter reverses both steps.
            Arguments.PutString(DocumentContextArgKey, context?.ToString());
            Arguments.PutString(DocumentContextTransferRightsFoldersArgKey, JsonConvert.SerializeObject(context?.TransferRightsFolders));
        }

        public void SetIsFirstHierarchyLevel(bool isFirstHierarchyLevel)
        {
            if (Arguments == null)
            {
                Arguments = new Bundle();
            }

            Arguments.PutBoolean(IsFirstHierarchyLevelArgKey, isFirstHierarchyLevel);
        }

        public void SetCanPinDocuments(bool canPinDocuments)
        {
            if (Arguments == null)
            {
                Arguments = new Bundle();
            }

            Arguments.PutBoolean(CanPinDocumentsArgKey, canPinDocuments);
        }

        public override Task<bool> LoadNextDataIfCan()
        {
            // Starts a page load only when the last page reported more data. The returned task is
            // completed with true in either case, without waiting for the load.
            if (canLoadNextDocuments)
            {
                LoadData(false);
            }

            return Task.FromResult(true);
        }

        public override Task ReloadData()
        {
            return LoadData(true);
        }

        private Task<bool> LoadData(bool isReloading)
        {
            // Cancelling first ensures that only this load's token stays uncancelled. Any earlier
            // load still in flight then returns false without touching the adapter.
            CancelLoadDataTask();

            HideProgressBars();

            // The fragment's own progress bar is skipped during pull-to-refresh. The argument is
            // true when a page is being appended to a list that already has data.
            if (!SwipeRefreshLayout.Refreshing)
                ShowProgressBar(!isReloading && Adapter.HasData);

            // Blocks further page requests until this load finishes and sets the flag from the new
            // page.
            canLoadNextDocuments = false;

            return LoadData(isReloading, loadCts.Token);
        }

        private void CancelLoadDataTask()
        {
            if (loadCts != null)
                loadCts.Cancel();

            loadCts = new CancellationTokenSource();
        }

        private async Task<bool> LoadData(bool isReloading, CancellationToken ct)
        {
            // Captured before loading so the finally block dismisses whichever indicator was
            // active when this load began.
            bool	isRefreshing = SwipeRefreshLayout.Refreshing;

            try
            {
                FolderList		folderList = null;
                DocumentList	documentList = null;

                Adapter.SetShowErrorView(false);

                // Subfolders are fetched only on a full reload of a personal folder. For any other
                // folder, a reload passes an empty folder list to SetData.
                bool	loadFolders = isReloading && IsPersonalFolder;

                // When the folder id equals "pf_", no documents are requested and only folders can
                // be shown.
                bool loadDocuments = FolderServerId != "pf_";

                if (loadFolders)
                {
                    folderList = await dataManager.DocumentsSynchronization.GetFolders(FolderServerId);

                    // The cancellation check runs here only when documents would follow. Otherwise
                    // the check after the document step catches it.
                    if (loadDocuments && ct.IsCancellationRequested)
                    {
                        return false;
                    }
                }

                if (loadDocuments)
                {
                    // Maps the adapter's selected filter to a search filter. For example, Calendar
                    // sends SelectedDate formatted as year-month-day, and any filter not listed
                    // gives null.
                    SearchFilter filter = (Adapter.SelectedFilter) switch
                    {
                        Filter.Calendar => new SearchFilter
                        {
                            Date = Adapter.SelectedDate.ToString("yyyy-MM-dd")
                        },
                        Filter.AfterReview => new SearchFilter
                        {
                            Type = Consideration.AfterReview
                        },
                        Filter.AfterCsdr => new SearchFilter
                        {
                            Type = Consideration.AfterCsdr
                        },
                        Filter.AfterSigning => new SearchFilter
                        {
                            Type = Consideration.AfterSigning
                        },
                        _ => null,
                    };

                    // For a new-documents folder, the new-consideration filter replaces any filter
                    // chosen above.
                    if (IsNewDocsFolder)
                    {
                        filter = new SearchFilter
                        {
                            Type = Consideration.New
                        };
                    }

                    // A plain folder with no filter uses the paged GetDocuments. Any filter, the
                    // all-documents folder or a transfer-of-rights context goes through
                    // SearchDocuments with the context. Both fetch pages of 20.
                    if (filter == null && !IsAllDocsFolder && !IsTransferOfRightsFolder)
                    {
                        documentList = await dataManager.DocumentsSynchronization.GetDocuments(FolderServerId, 20, isReloading ? null : nextOffsetKey);
                    }
                    else
                    {
                        documentList = await dataManager.DocumentsSynchronization.SearchDocuments(FolderServerId, 20, isReloading ? null : nextOffsetKey, filter, DocumentContext);
                    }
                }

                // A load superseded by a newer one returns false here, leaving the adapter and
                // paging state to the newer load.
                if (ct.IsCancellationRequested)
                {
                    return false;
                }

                var folders = folderList?.List ?? new List<Folder>();
                var documents = documentList?.List ?? new List<Document>();

                // A missing document list counts as no more pages and clears the cursor.
                canLoadNextDocuments = documentList?.HasMore ?? false;
                nextOffsetKey = documentList?.NextOffsetKey;

                // A reload replaces folders and documents and records the reload time that
                // OnResume compares against. A page load only appends documents.
                if (isReloading)
                {
                    Adapter.SetData(folders, documents);
                    lastUpdateDataDt = DateTime.Now;
                    UpdateBgColor();

                    FragmentActivity.RequestUIUpdate();
                }
                else
                {
                    Adapter.AddDocuments(documents);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());

                // Errors that arrive after cancellation are only logged. Otherwise the list is
                // cleared and the error view is shown, except under the calendar filter.
                if (ct.IsCancellationRequested)
                {
                    return false;
                }

                Adapter.ClearData();
                Adapter.SetShowErrorView(Adapter.SelectedFilter != Filter.Calendar);
                return false;
            }
            finally
            {
                // Indicators are cleaned up only by a load that wasn't superseded, so a newer load
                // keeps its own spinner. The no-data message is enabled once such a load ends,
                // whether it succeeded or failed.
                if (!ct.IsCancellationRequested)
                {
                    if (isRefreshing)
                    {
                        SwipeRefreshLayout.Refreshing = false;
                    }
                    else
                    {
                        HideProgressBars();
                    }

                    Adapter.ShowNoDataMessageIfNeeded = true;
                }
            }
        }

        private async Task<bool> PinOrUnpinDocument(Document document)
        {
            try
            {
                ViewUtil.MakeVisible(LoaderLayout);

                // Asks the server to set the opposite of the document's current pinned state
                // within the current folder. A failed status is shown to the user and leaves
                // IsPinned unchanged.
                var result = await dataManager.DocumentsSynchronization.SavePinnedDocument(document.ServerId, FolderServerId, !document.IsPinned);

                if (!result.Status)
                {
                    LogManager.LogError(LogTag, result.Error);

                    ShowErrorMessage(result.Error);

                    return false;
                }

                // The local flag changes only after the server confirms. A newly pinned document
                // is moved by the adapter, while an unpinned one triggers a full reload.
                document.IsPinned = !document.IsPinned;

                if (document.IsPinned)
                    Adapter.PinDocument(document);
                else 
                    await LoadData(true);

                return true;
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());

                ShowErrorMessage(ex.ToString());

                return false;
            }
            finally
            {
                // The loader overlay made visible at the start is hidden on success, on failure
                // and on an exception alike.
                ViewUtil.MakeGone(LoaderLayout);
            }

            void ShowErrorMessage(string errorText)
            {
                // Builds the title from the document's current pinned state. When the server
                // reports a failure, that state hasn't been toggled yet.
                var	message = "Ошибка при " + (document.IsPinned ? "откреплении" : "закреплении") + " документа";
                FragmentActivity?.Alert(message, errorText, Context.GetText(Resource.String.close), true);
            }
        }
    }
}
