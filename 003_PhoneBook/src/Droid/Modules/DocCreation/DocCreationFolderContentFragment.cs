/*
 * A folder-content screen with a bottom sheet that offers two ways to create a document: choosing
 * a file or scanning pages. The sheet starts collapsed and cannot be hidden. Its peek height
 * follows the source view's header height, and the content area is padded so the collapsed sheet
 * does not cover it. A scan goes through an activity result launcher registered in OnCreate, and a
 * non-empty PDF path that comes back opens a document creation fragment on the UI thread. Tapping
 * the sheet toggles it between expanded and collapsed, and sliding it shows or hides its body.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using Google.Android.Material.BottomSheet;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocumentScanner;
using PhoneBook.Droid.Utility;
using System;

namespace PhoneBook.Droid.Modules.DocCreation
{
    public class DocCreationFolderContentFragment: DocumentFolderContentFragment, IBottomSheetListener
	{
		private ChooseDocumentSourceView chooseDocumentSourceView;
		private BottomSheetBehavior chooseDocumentBehavior;
		private FrameLayout contentLayout;

		private ActivityResultLauncher docScannerLauncher;
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			var docCreationContract = DocumentScannerActivity.CreateContract();
			// AndroidX requires result launchers to be registered before the fragment starts, so
			// registration happens here and the scan button only launches it later.
			docScannerLauncher = RegisterForActivityResult(docCreationContract, new ActivityResultCallback<Java.Lang.Object>((result) =>
			{
				string pdfPath = (string)result;
				// A null or empty path opens nothing.
				if (!string.IsNullOrEmpty(pdfPath))
				{
					AndroidUtilities.RunOnUIThread(() =>
					{
						var fragment = DocCreationFragment.NewInstance(pdfPath);
						FragmentActivity.AddFragment(fragment);
					});
				}
			}));
		}

		protected override int LayoutId => Resource.Layout.fragment_doc_creation_folder_content;
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Returning early also keeps the handlers below from being subscribed a second time on
			// the same view.
			if (view != null) // если уже проинфлейчено, переиспользуем
				return view;

			// The base call is relied on to inflate LayoutId and assign view, which the lookups
			// below read from.
			base.OnCreateView(inflater, container, savedInstanceState);

			contentLayout = view.FindViewById<FrameLayout>(Resource.Id.contentLayout);

			chooseDocumentSourceView = view.FindViewById<ChooseDocumentSourceView>(Resource.Id.chooseDocumentSourceView);
			chooseDocumentSourceView.Click += ChooseDocumentSourceView_Click;
			chooseDocumentSourceView.UploadFromFilesClicked += ChooseDocumentSourceView_UploadFromFilesClicked;
			chooseDocumentSourceView.ScanDocButtonClicked += ChooseDocumentSourceView_ScanDocButtonClicked;
			chooseDocumentSourceView.HeaderHeightChanged += ChooseDocumentSourceView_HeaderHeightChanged;
			chooseDocumentBehavior = BottomSheetBehavior.From(chooseDocumentSourceView);
			chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
			chooseDocumentBehavior.Hideable = false;
			chooseDocumentBehavior.AddBottomSheetCallback(new SimpleBottomSheetCallback(this));

			// The sheet was just set to collapsed, so at this point the body starts hidden.
			chooseDocumentSourceView.UpdateBodyVisibility(chooseDocumentBehavior.State == BottomSheetBehavior.StateExpanded);
			UpdateSize();

			return view;
		}

		private void UpdateSize()
		{
			// The peek height equals the header height, so the collapsed sheet shows exactly its
			// header. The bottom padding is the header minus the shadow offset: a 120 px header
			// with an 8 px offset gives 112 px of padding.
			int z = chooseDocumentSourceView.HeaderH;
			chooseDocumentBehavior.PeekHeight = z;
			contentLayout.SetPadding(0, 0, 0, z - chooseDocumentSourceView.ShadowOffset);
		}

		private void ChooseDocumentSourceView_Click(object sender, EventArgs e)
		{
			// Other states, such as dragging or settling, are ignored, so a tap during an
			// animation does nothing.
			switch (chooseDocumentBehavior.State)
			{
				case BottomSheetBehavior.StateExpanded:
					chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
					break;
				case BottomSheetBehavior.StateCollapsed:
					chooseDocumentBehavior.State = BottomSheetBehavior.StateExpanded;
					break;
			}
		}

		private void ChooseDocumentSourceView_UploadFromFilesClicked(object sender, EventArgs e)
		{
			// The sheet is collapsed first so that it is not left open behind the new fragment.
			chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
			var fragment = DocCreationFragment.NewInstance();
			(Activity as BaseFragmentActivity).AddFragment(fragment);
		}

		private void ChooseDocumentSourceView_ScanDocButtonClicked(object sender, EventArgs e)
		{
			chooseDocumentBehavior.State = BottomSheetBehavior.StateCollapsed;
			// The contract from DocumentScannerActivity builds the real launch, so an empty Intent
			// is enough here.
			docScannerLauncher.Launch(new Intent());
		}

		private void ChooseDocumentSourceView_HeaderHeightChanged(object sender, EventArgs e)
		{
			UpdateSize();
		}

		/// <summary>
		/// The second argument is the slide offset, not a state: it is 0 when collapsed and 1 when
		/// expanded, so the body shows as soon as the sheet moves above its collapsed position.
		/// </summary>
		public void OnBottomSheetSlide(View bottomSheet, float newState)
		{
			if (bottomSheet is ChooseDocumentSourceView)
				(bottomSheet as ChooseDocumentSourceView).UpdateBodyVisibility(newState > 0);
		}

		/// <summary>
		/// Body visibility is driven only by sliding, so state changes need no handling.
		/// </summary>
		public void OnBottomSheetStateChanged(View bottomSheet, int newState)
		{
		}
	}
}
