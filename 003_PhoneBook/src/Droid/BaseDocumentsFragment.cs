/*
 * Base for screens that list document folders and documents through a RecyclerView adapter.
 * Subclasses supply the adapter mode, the folder name, data loading and click reactions. The base
 * routes adapter events to them: reaching the last document calls LoadNextDataIfCan, and a refresh
 * calls ReloadData. It also keeps a list of server ids marked for removal through
 * AddDocumentToRemovalList. Next/previous navigation skips those documents, and they are taken out
 * of the adapter on resume after a short delay. Top and bottom progress bars and a loader overlay
 * come from the fragment_documents layout.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Adapters;
using PhoneBook.Droid.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;
using AndroidApp = Android.App;

namespace PhoneBook.Droid
{
    public abstract class BaseDocumentsFragment : BaseUpdatableCollectionFragment<DocumentFolderContentAdapter>, IDocumentsFragment
    {
        /// <summary>
        /// These are server ids waiting to be removed from the adapter. RemoveDocuments empties the
        /// list after handing it over.
        /// </summary>
        private readonly List<string> documentServerIdsToRemove = new List<string>();

        protected const int DocumentRequestLimit = 20;

        protected abstract DocumentFolderContentAdapter.Mode AdapterMode { get; }

        protected abstract string FolderName { get; }

        /// <summary>
        /// This is read from the adapter on every access.
        /// </summary>
        public List<Document> Documents => Adapter.GetDocuments();

        protected virtual string LogTag => GetType().Name;

        protected ProgressBar TopProgressBar { get; private set; }

        protected ProgressBar BottomProgressBar { get; private set; }

        protected FrameLayout LoaderLayout { get; private set; }

        protected BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        protected override int LayoutId => Resource.Layout.fragment_documents;

        protected override int SwipeRefreshLayoutId => Resource.Id.BaseDocumentsFragment_refreshLayout;

        protected override int RecyclerViewId => Resource.Id.BaseDocumentsFragment_recyclerView;

        public abstract Task<bool> LoadNextDataIfCan();

        public abstract Task ReloadData();

        public abstract bool NeedToGoToNextDoc(string currentDocumentServerId);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // When the view already exists it is returned as it is, so the progress bars and
            // loader found earlier stay in use.
            if (view != null)
            {
                return view;
            }

            view = base.OnCreateView(inflater, container, savedInstanceState);

            TopProgressBar = view.FindViewById<ProgressBar>(Resource.Id.BaseDocumentsFragment_topProgressBar);
            BottomProgressBar = view.FindViewById<ProgressBar>(Resource.Id.BaseDocumentsFragment_bottomProgressBar);

            LoaderLayout = view.FindViewById<FrameLayout>(Resource.Id.BaseDocumentsFragment_loaderLayout);
            LoaderLayout.SetBackgroundColor(GetColor(Resource.Color.background_color_primary, 0.4f));
            // A clickable, focusable overlay takes touches itself, so views beneath it do not
            // react while it is visible.
            LoaderLayout.Clickable = true;
            LoaderLayout.Focusable = true;

            ViewUtil.MakeVisible(LoaderLayout.FindViewById<LoaderView>(Resource.Id.BaseDocumentsFragment_loaderView));

            return view;
        }

        protected override DocumentFolderContentAdapter CreateAdapter()
        {
            var adapter = new DocumentFolderContentAdapter(FolderName, AdapterMode);

            adapter.FolderClicked += HandleFolderClicked;
            adapter.DocumentClicked += HandleDocumentClicked;
            adapter.LastDocumentReached += HandleLastDocumentReached;

            return adapter;
        }

        protected override void UpdateData()
        {
            // The reload task is started and not awaited, so UpdateData returns at once.
            ReloadData();
        }

        public override void OnResume()
        {
            // The push token request is started without awaiting, so resuming is not held up.
            dataManager.DocumentsSendPushTokenIfNeeded(false).DoNotAwait();

            base.OnResume();

            // This clears the highlight set by SetLastViewedDocument.
            Adapter.ClearHighlightedDocumentWithAnimation(RecyclerView);

            // Pending removals are applied 800 ms after resume.
            RemoveDocuments(true);
        }

        protected abstract void OnFolderClicked(Folder folder);

        protected abstract void OnDocumentClicked(Document document);

        public void SetLastViewedDocument(string documentServerId)
        {
            Adapter.HighlightDocument(documentServerId);
        }

        public virtual Document GetNextDocument(string documentServerId, out bool needToLoadNextDocs)
        {
            // The flag becomes true only when the current document is found and no later document
            // remains that isn't pending removal. If the current document is missing, it stays
            // false.
            needToLoadNextDocs = false;

            Document currentDocument = Documents.FirstOrDefault(x => x.ServerId == documentServerId);

            if (currentDocument == null)
            {
                LogManager.LogError(LogTag, "GetNextDocument: couldn't fetch current document");
                return null;
            }

            // Example: with documents A, B, C, current A and B pending removal, i starts at 1,
            // skips B and returns C. If C were pending removal too, the method returns null and
            // sets needToLoadNextDocs.
            int i = Documents.IndexOf(currentDocument) + 1;

            while (i < Documents.Count)
            {
                Document document = Documents[i];

                if (documentServerIdsToRemove.Contains(document.ServerId))
                {
                    i++;
                }
                else
                {
                    return document;
                }
            }

            needToLoadNextDocs = true;

            return null;
        }

        public virtual Document GetPreviousDocument(string documentServerId)
        {
            Document currentDocument = Documents.FirstOrDefault(x => x.ServerId == documentServerId);

            if (currentDocument == null)
            {
                LogManager.LogError(LogTag, "GetPreviousDocument: couldn't fetch current document");
                return null;
            }

            // This mirrors GetNextDocument walking backwards, but gives no signal to load more
            // when it reaches the start.
            int i = Documents.IndexOf(currentDocument) - 1;

            while (i >= 0)
            {
                Document document = Documents[i];

                if (documentServerIdsToRemove.Contains(document.ServerId))
                {
                    i--;
                }
                else
                {
                    return document;
                }
            }

            return null;
        }

        protected void AddDocumentToRemovalList(string documentServerId)
        {
            documentServerIdsToRemove.Add(documentServerId);
        }

        /// <summary>
        /// Callers of this async void method are not awaited. With a delay, the list is read after
        /// 800 ms, so ids added in the meantime are removed as well.
        /// </summary>
        protected async void RemoveDocuments(bool delay)
        {
            if (delay)
            {
                await Task.Delay(800);
            }

            if (documentServerIdsToRemove.Any())
            {
                Adapter.RemoveDocuments(documentServerIdsToRemove);
                documentServerIdsToRemove.Clear();
            }
        }

        protected void ShowProgressBar(bool isBottom)
        {
            // Only the chosen bar is shown; the other keeps its current visibility.
            ViewUtil.SetVisibility(isBottom ? BottomProgressBar : TopProgressBar, true);
        }

        protected void HideProgressBars()
        {
            ViewUtil.SetVisibility(TopProgressBar, false);
            ViewUtil.SetVisibility(BottomProgressBar, false);
        }

        #region Event Handlers

        private void HandleFolderClicked(object sender, Folder folder)
        {
            OnFolderClicked(folder);
        }

        private void HandleDocumentClicked(object sender, Document document)
        {
            OnDocumentClicked(document);
        }

        private void HandleLastDocumentReached(object sender, EventArgs e)
        {
            // The returned Task<bool> is not awaited.
            LoadNextDataIfCan();
        }

        #endregion
    }
}
