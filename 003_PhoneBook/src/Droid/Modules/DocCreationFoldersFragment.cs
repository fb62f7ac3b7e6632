/*
 * Lists the subfolders of one folder for document creation and offers a bottom sheet for choosing
 * how to add a document. SetFolder stores the folder's server id and name in the fragment
 * arguments. The name becomes the adapter's title row, and the id selects which folders ReloadData
 * fetches whenever the base class calls UpdateData. Tapping a folder pushes a content fragment for
 * it. The sheet rests collapsed at its header height. Choosing upload opens an empty document
 * creation fragment. Choosing scan starts the scanner activity, and the PDF path it returns opens
 * a creation fragment for that file.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomSheet;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocumentScanner;
using PhoneBook.Droid.Utility;
using System;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;
using Android.Content;
using Android.Net;

namespace PhoneBook.Droid.Modules
{
    public class DocCreationFoldersFragment : BaseUpdatableCollectionFragment<DocCreationFoldersAdapter>, IBottomSheetListener
    {
        /// <summary>
        /// Bundle keys under which SetFolder writes the folder data and the properties below read
        /// it back.
        /// </summary>
        private const string FolderServerIdArgKey = "folderServerIdArg";
        private const string FolderNameArgKey = "folderNameArg";
        
        private FrameLayout contentLayout;
        private ChooseDocumentSourceView chooseDocumentSourceView;
        private BottomSheetBehavior chooseDocumentBehavior;
        AndroidX.Activity.Result.ActivityResultLauncher docScannerLauncher;
        
        private string LogTag => "DocCreationFoldersFragment";

        /// <summary>
        /// Null when no arguments were set, and that null is passed unchanged to GetFolders.
        /// </summary>
        private string FolderServerId => this.Arguments?.GetString(FolderServerIdArgKey);

        private string FolderName => this.Arguments?.GetString(FolderNameArgKey);

        /// <summary>
        /// Host activity used to push the next fragments.
        /// </summary>
        private BaseFragmentActivity FragmentActivity => this.Activity as BaseFragmentActivity;

        private async Task ReloadData()
        {
            try
            {
                // The spinner is shown for every load, including loads not started by a swipe.
                this.SwipeRefreshLayout.Refreshing = true;

                var response = await this.dataManager.DocumentsSynchronization.GetFolders(this.FolderServerId);
                var folders = response.List;
                // When the request throws, the exception is logged and the previous list stays on
                // screen.
                this.Adapter.SetData(folders);
            }
            catch (Exception ex)
            {
                LogManager.LogError(this.LogTag, ex.ToString());
            }
            finally
            {
                // Runs whether the load succeeded or threw, so the spinner never stays on.
                if (this.SwipeRefreshLayout.Refreshing)
                {
                    this.SwipeRefreshLayout.Refreshing = false;
                }
            }
        }

        private void UpdateSize()
        {
            // Peek height equals the header height, so the collapsed sheet shows only its header.
            // Bottom padding of header minus shadow keeps the last rows clear of that header.
            // Example: a 120 px header with an 8 px shadow gives peek 120 and padding 112.
            var headerH = this.chooseDocumentSourceView.HeaderH;
            this.chooseDocumentBehavior.PeekHeight = headerH;
            this.contentLayout.SetPadding(0, 0, 0, headerH - this.chooseDocumentSourceView.ShadowOffset);
        }

        protected override int LayoutId => Resource.Layout.doc_creation_folders_fragment;

        protected override int SwipeRefreshLayoutId => Resource.Id.refresh_layout;

        protected override int RecyclerViewId => Resource.Id.content_rv;

        public override int IconResId => Resource.Drawable.ic_notebook;

        public override int StatusBarColorResId => this.AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.gray_bg;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Registered in OnCreate because AndroidX requires activity result registration before
            // the fragment is started.
            docScannerLauncher = this.RegisterForActivityResult(DocumentScannerActivity.CreateContract(), new ActivityResultCallback<Java.Lang.Object>(result =>
            {
                var pdfPath = (string)result;
                // A null or empty path opens nothing.
                if (!string.IsNullOrEmpty(pdfPath))
                {
                    // The fragment is added from a block posted to the UI thread.
                    AndroidUtilities.RunOnUIThread(() =>
                    {
                        var doCreationFragment = DocCreation.DocCreationFragment.NewInstance(pdfPath);
                        this.FragmentActivity.AddFragment(doCreationFragment);
                    });
                }
            }));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A view kept from an earlier call is returned as is, so the handlers below are
            // attached once and are not doubled each time the fragment is shown again.
            if (this.view != null)
            {
                return this.view;
            }

            // The base call creates this.view, and the refresh layout and list used below.
            base.OnCreateView(inflater, container, savedInstanceState);

            this.SwipeRefreshLayout.SetColorSchemeResources(Resource.Color.navigationDrawerSelected);

            this.contentLayout = this.view.FindViewById<FrameLayout>(Resource.Id.content_layout);
            this.chooseDocumentSourceView = this.view.FindViewById<ChooseDocumentSourceView>(Resource.Id.chooseDocSource);
            this.chooseDocumentSourceView.Click += this.ChooseDocumentSourceView_Click;
            this.chooseDocumentSourceView.UploadFromFilesClicked += this.ChooseDocumentSourceView_UploadFromFilesClicked;
            this.chooseDocumentSourceView.ScanDocButtonClicked += this.ChooseDocumentSourceView_ScanDocButtonClicked;
            this.chooseDocumentSourceView.HeaderHeightChanged += this.ChooseDocumentSourceView_HeaderHeightChanged;

            this.chooseDocumentBehavior = BottomSheetBehavior.From(this.chooseDocumentSourceView);
            // The sheet starts collapsed and cannot be hidden, so its header always remains
            // visible.
            this.chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
            this.chooseDocumentBehavior.Hideable = false;
            this.chooseDocumentBehavior.AddBottomSheetCallback(new SimpleBottomSheetCallback(this));

            // Body visibility matches the starting state; since the state was just set to
            // collapsed, the body starts hidden.
            this.chooseDocumentSourceView.UpdateBodyVisibility(
                this.chooseDocumentBehavior.State == BottomSheetBehavior.StateExpanded);
            
            this.UpdateSize();
            
            return this.view;
        }
        
        protected override DocCreationFoldersAdapter CreateAdapter()
        {
            // The folder name is read once here, so the title row keeps whatever name the
            // arguments held when the adapter was created.
            var adapter = new DocCreationFoldersAdapter(this.FolderName);
            adapter.ItemClicked += this.Adapter_ItemClicked;
            return adapter;
        }

        protected override void UpdateData()
        {
            // The reload is not awaited; ReloadData catches and logs its own errors.
            ReloadData().DoNotAwait();
        }

        public void SetFolder(Folder folder)
        {
            // An existing bundle is updated in place, which keeps any other arguments it holds.
            if (this.Arguments == null)
            {
                this.Arguments = new Bundle();
            }

            this.Arguments.PutString(FolderServerIdArgKey, folder.ServerId);
            this.Arguments.PutString(FolderNameArgKey, folder.Name);
        }

        private void Adapter_ItemClicked(object sender, Folder folder)
        {
            var fragment = new DocCreation.DocCreationFolderContentFragment();
            fragment.SetFolder(folder);
            // The pushed fragment is marked as not being the first hierarchy level.
            fragment.SetIsFirstHierarchyLevel(false);
            this.FragmentActivity.AddFragment(fragment);
        }

        private void ChooseDocumentSourceView_Click(object sender, EventArgs e)
        {
            // A tap toggles between collapsed and expanded; taps while the sheet is dragging or
            // settling change nothing.
            switch (this.chooseDocumentBehavior.State)
            {
                case BottomSheetBehavior.StateCollapsed:
                    this.chooseDocumentBehavior.State = BottomSheetBehavior.StateExpanded;
                    break;
                case BottomSheetBehavior.StateExpanded:
                    this.chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
                    break;
            }
        }

        private void ChooseDocumentSourceView_UploadFromFilesClicked(object sender, EventArgs e)
        {
            // Each source action collapses the sheet before navigating, so it is closed when the
            // user returns.
            this.chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
            
            var fragment = DocCreation.DocCreationFragment.NewInstance();
            this.FragmentActivity.AddFragment(fragment);
        }

        private void ChooseDocumentSourceView_ScanDocButtonClicked(object sender, EventArgs e)
        {
            this.chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
            
            // The result arrives through the callback registered in OnCreate.
            docScannerLauncher.Launch(new Intent());
        }

        private void ChooseDocumentSourceView_HeaderHeightChanged(object sender, EventArgs e)
        {
            // A new header height means new peek height and list padding.
            this.UpdateSize();
        }

        public void OnBottomSheetSlide(Android.Views.View bottomSheet, float newState)
        {
            if (bottomSheet is ChooseDocumentSourceView bottomSheetV)
            {
                // The second argument is the slide offset. It is above 0 while the sheet sits
                // above its collapsed position, so the body appears as soon as the user pulls the
                // sheet up and hides once it is back at collapsed.
                bottomSheetV.UpdateBodyVisibility(newState > 0);
            }
        }

        public void OnBottomSheetStateChanged(Android.Views.View bottomSheet, int newState)
        {
        }
    }
}
