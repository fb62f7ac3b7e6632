/*
 * Loads transfer-rights users and folders through DocumentsSynchronization.GetTransferRights,
 * lists the users, and opens a DocumentFolderContentFragment for the tapped user. Each reload
 * cancels the previous CancellationTokenSource and starts a new one, so only the latest load
 * updates the adapter and the progress indicators. The folder name given through SetFolder becomes
 * the list's title row and, once that row scrolls away, the activity title. The folder list
 * returned with the users is kept and attached to the tapped user's document context.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class TransferRightsFragment : BaseUpdatableCollectionFragment<TransferRightsAdapter>
    {
        public override int IconResId => Resource.Drawable.ic_close;

        private const string FolderNameArgKey = "folderNameArg";

        private ProgressBar topProgressBar;


        /// <summary>
        /// Source for the current load; replaced on every reload.
        /// </summary>
        private CancellationTokenSource loadCts;

        /// <summary>
        /// Time of the last successful load, compared in OnResume against the data manager's last
        /// refresh.
        /// </summary>
        private System.DateTime lastUpdateDataDt;

        /// <summary>
        /// Whether the folder name is currently used as the activity title; UpdateTitle changes it.
        /// </summary>
        private bool titleShown;

        /// <summary>
        /// Folder list from the latest successful load, handed to the tapped user's context.
        /// </summary>
        private List<Reference> rightsFolderList;

        protected virtual string LogTag
        {
            get
            {
                return GetType().Name;
            }
        }

        protected BaseFragmentActivity FragmentActivity
        {
            get
            {
                return Activity as BaseFragmentActivity;
            }
        }

        private string FolderName
        {
            get
            {
                return Arguments?.GetString(FolderNameArgKey);
            }
        }

        protected override int LayoutId => Resource.Layout.transfer_rights_fragment;
        protected override int SwipeRefreshLayoutId => Resource.Id.srlDocuments;
        protected override int RecyclerViewId => Resource.Id.rvDocuments;

        public override string Title => titleShown ? FolderName : string.Empty;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reuses the view already built, so the setup below runs once.
            if (view != null)
            {
                return view;
            }

            view = base.OnCreateView(inflater, container, savedInstanceState);
            view.SetBackgroundResource(Resource.Color.toolbar_background_orange);

            topProgressBar = view.FindViewById<ProgressBar>(Resource.Id.fragment_transfer_rights_top_progress_bar);

            return view;
        }

        public override void OnResume()
        {
            // Reloads when the data manager refreshed after this fragment's last successful load.
            // Before any load, lastUpdateDataDt holds DateTime's default minimum, so any later
            // refresh time qualifies.
            if (dataManager.LastRefreshActionDt > lastUpdateDataDt)
            {
                SetNeedsUpdateData();
            }

            base.OnResume();
        }

        protected override void OnScroll()
        {
            UpdateTitle();
        }

        /// <summary>
        /// The adapter takes FolderName when it is created, so SetFolder has to have run by then
        /// for the title row to show the name.
        /// </summary>
        protected override TransferRightsAdapter CreateAdapter()
        {
            var adapter = new TransferRightsAdapter(FolderName);
            adapter.ItemClicked += HandleItemClicked;
            return adapter;
        }

        protected override void UpdateData()
        {
            ReloadData();
        }

        /// <summary>
        /// Only the name is stored, in an Arguments bundle created when missing.
        /// </summary>
        public void SetFolder(Folder folder)
        {
            if(Arguments is null)
            {
                Arguments = new Bundle();
            }
            Arguments.PutString(FolderNameArgKey, folder.Name);
        }

        /// <summary>
        /// Hides the top bar first and shows it again only when the swipe spinner is not already
        /// active, so at most one indicator is visible.
        /// </summary>
        private Task ReloadData()
        {
            CancelLoadDataTask();

            HideProgressBar();
            if (!SwipeRefreshLayout.Refreshing)
            {
                ShowProgressBar();
            }

            // Uses the token of the source that CancelLoadDataTask has just created.
            return LoadData(loadCts.Token);
        }

        private async Task<bool> LoadData(CancellationToken ct)
        {
            // Captured before the await, so the finally block resets the indicator that was
            // showing at the start.
            var isRefreshing = SwipeRefreshLayout.Refreshing;

            try
            {
                var (userList, folderList) = await dataManager.DocumentsSynchronization.GetTransferRights();
                // The call itself gets no token, so a superseded load still completes; its result
                // is thrown away here.
                if (ct.IsCancellationRequested)
                {
                    return false;
                }
                // A null user list is shown as an empty one.
                userList = userList ?? new List<TransferRightsUser>();

                rightsFolderList = folderList;
                Adapter.SetData(userList);

                lastUpdateDataDt = System.DateTime.Now;

                return true;
            }
            catch (System.Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());

                // A failed superseded load leaves the list to the newer load; otherwise the list
                // is cleared.
                if (ct.IsCancellationRequested)
                {
                    return false;
                }

                Adapter.ClearData();
                return false;
            }
            finally
            {
                // Only the latest load touches the indicators, so an older load that finishes late
                // cannot hide the newer load's progress bar.
                if (!ct.IsCancellationRequested)
                {
                    if (isRefreshing)
                    {
                        SwipeRefreshLayout.Refreshing = false;
                    }
                    else
                    {
                        HideProgressBar();
                    }
                }
            }
        }

        #region Task control methods

        private void CancelLoadDataTask()
        {
            // Cancel previous load task if exists
            loadCts?.Cancel();
            // The new source has to exist before ReloadData reads loadCts.Token.
            loadCts = new CancellationTokenSource();
        }

        #endregion Task control methods

        #region UI update

        private void UpdateTitle()
        {
            bool needShow;
            // Once the title row at position 0 has scrolled off, the name goes to the activity
            // title; while that row is on screen, its holder's check decides.
            if (LayoutManager.FindFirstVisibleItemPosition() >= 1)
            {
                needShow = true;
            }
            else if (RecyclerView.FindViewHolderForAdapterPosition(0) is DocumentTitleViewHolder holder)
            {
                needShow = holder.CheckHeaderVisible(RecyclerView);
            }
            else
            {
                needShow = false;
            }

            // The activity title is changed only when the flag actually flips.
            if (titleShown == needShow)
            {
                return;
            }
            else
            {
                titleShown = needShow;
            }

            Activity.Title = Title;
            (Activity as BaseFragmentActivity)?.RequestUIUpdate();
        }

        private void ShowProgressBar()
        {
            ViewUtil.SetVisibility(topProgressBar, true);
        }

        private void HideProgressBar()
        {
            ViewUtil.SetVisibility(topProgressBar, false);
        }

        #endregion UI update

        #region event handlers

        private void HandleItemClicked(object sender, TransferRightsUser trUser)
        {
            // Users without a context skip storing the folders and the name.
            if(trUser.Context != null)
            {
                trUser.Context.TransferRightsFolders = rightsFolderList;
                // Indexer assignment keyed by server id, so tapping the same user again overwrites
                // the entry.
                DocumentContext.TransferRightsUsers[trUser.User.ServerId] = trUser.User.ShortName;
            }

            // Both values are set through the ResolutionExecutorView type, so they apply beyond
            // this fragment.
            ResolutionExecutorView.HighlightedUserId = trUser.User.ServerId;
            ResolutionExecutorView.HighlightColor = GetColor(Resource.Color.resolution_executor_view_highlighted, null);

            var folder = new Folder(trUser);
            var context = trUser.Context;
            // Opened as a nested level that cannot pin documents.
            var documentFolderContentFragment = new DocumentFolderContentFragment.Builder()
                .SetFolder(folder)
                .SetDocumentContext(context)
                .SetIsFirstHierarchyLevel(false)
                .SetCanPinDocuments(false)
                .Create();
            FragmentActivity.AddFragment(documentFolderContentFragment);
        }

        #endregion event handlers
    }
}
