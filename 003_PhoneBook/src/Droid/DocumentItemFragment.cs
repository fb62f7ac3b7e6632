/*
 * Shows one document in a recycler list: its metadata, pages, CSDR list and resolution tree. A
 * bottom-sheet decision panel under the list lets the user take workflow actions on the document.
 * UpdateData cancels any running load and starts LoadDocument, which fetches these parts, collects
 * the actions they allow into the panel, and stores the results only if its token is still live.
 * Each panel handler opens a dialog fragment, usually cached, may sign the input with the device
 * certificate, and sends it. It then maps the server's ResponseAction to going back, moving to the
 * next document of the owning list, or reloading. Document identity and options live in the
 * Arguments bundle and are read on each access, and the nested Builder writes them before the
 * fragment is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Text;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using DocumentManager2.Common.Sign;
using Google.Android.Material.BottomSheet;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Orders;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Modules.DocCreation;
using PhoneBook.Droid.Modules.OrderControl.Creation;
using PhoneBook.Droid.Utility;
using Utility;
using Utility.Core.Droid;
using Utility.Logger;
using Utility.Scalable;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Besides the document list, the fragment fixes the screen orientation policy to FullUser,
	/// serves a context menu that copies the document number, and receives bottom-sheet slide
	/// callbacks so the decision body is shown while the sheet is dragged open.
	/// </summary>
	public class DocumentItemFragment : BaseUpdatableCollectionFragment<DocumentItemAdapter>, IOverrideScreenOrientationFragment, IContextMenuFragment, IBottomSheetListener
	{
		private const string LogTag = nameof(DocumentItemFragment);

		/// <summary>
		/// Keys into the Arguments bundle. The properties below read these keys on every access, so
		/// a Set* call takes effect on the next read, with no other field to refresh.
		/// </summary>
		private const string DocumentServerIdArgKey = "documentServerIdArg";
		private const string FolderNameArgKey = "folderNameArg";
		private const string IsPersonalFolderArgKey = "isPersonalFolderArg";
		private const string IsCreateDocumentFolderArgKey = "isCreateDocumentFolderArg";
		private const string DocumentContextArgKey = "documentContextArg";
		private const string CustomTitleArgKey = "customTitleArg";
		private const string ShowDetailsArgKey = "showDetailsArg";
		private const string ExecutionTreeOrderIdArgKey = "executionTreeOrderIdArg";
		private const string DocNumberArgKey = "docNumberArg";
		private const string IsDspArgKey = "isDspArg";

		/// <summary>
		/// Used both as the adapter's page limit and as the limit of the first page request in
		/// LoadDocument, which always starts at offset 0.
		/// </summary>
		private const int DocumentPagesRequestLimit = 10;

		private FrameLayout contentLayout;
		private DecisionChooseDialogView decisionView;
		private BottomSheetBehavior decisionBehavior;

		private FullDocument document;
		private CsdrList csdrList;
		private List<Resolution> resolutions;

		/// <summary>
		/// One source per load. UpdateData cancels the previous one, so an older load that finishes
		/// late stops at its next cancellation check instead of overwriting newer data.
		/// </summary>
		private CancellationTokenSource loadCts;

		private ToolbarTitleItem documentTitleItem;
		private SegmentedControlItem modeSwitcherItem;
		/// <summary>
		/// True once the list has scrolled past the in-list mode switcher row. TitleItem then puts
		/// the segmented control in the toolbar in place of the document title.
		/// </summary>
		private bool modeSwitcherShown;

		/// <summary>
		/// Weak, so this fragment does not keep the document list alive. It stays null when the
		/// fragment was built without a list (for example a linked document), and GoNext then
		/// simply goes back.
		/// </summary>
		private WeakReference<IDocumentsFragment> documentsFrWeakRef;
		private ToolbarImageButtonItem textFormatButtonItem;
		private ToolbarImageButtonItem shareDocButtonItem;
		private TextFormatPopupWindow textFormatPopupWindow;
		private TooltipPopupWindow textTooltipPopupWindow;
		private bool isDocTextOnlyMode;
		/// <summary>
		/// This field and the next keep the view whose context menu is open and its text before
		/// highlighting, so ContextMenuClosed can put the original spans back.
		/// </summary>
		private TextView textViewWithContextMenu;
		private SpannableString standardTextFormatted;
		private CustomSnackbar snackbar;
		private bool isContentOnlyMode;
		private string subtitle;

		public event EventHandler<string> DocumentActionTaken;
		public event EventHandler NoAccessToDocument;

		private const string makeDecisionDialogTag = "makeDecisionDialog";

		/// <summary>
		/// Action dialogs are created on first use and then reused, so text the user entered
		/// survives closing and reopening them. GoNext drops all nine references before it moves to
		/// another document.
		/// </summary>
		private ExecuteFragment executeFr;
		private ForwardResolutionFragment editResolutionFr;
		private CsdrAcceptFragment csdrAcceptFr;
		private ForwardCsdrFragment forwardCsdrFr;
		private ForwardResolutionFragment forwardResolutionFr;
		private ReturnToInitiatorFragment returnToInitiatorFr;
		private ForwardResolutionFragment addCsdrProjectFr;
		private ForwardProjectsFragment forwardProjectsFr;
		private ForwardCsdrFragment editCsdrFr;

		/// <summary>
		/// Up to 5 distinct document IDs are stored in settings for the tooltip, and up to 5 for
		/// the switcher animation. Once a list holds 5 entries, that hint is no longer shown for
		/// any document.
		/// </summary>
		private const int textModeSwitchesCountingLimit = 5;
		/// <summary>
		/// Delay in milliseconds before the first switcher animation. Later runs come every 2200 +
		/// 5000 = 7200 ms, the animation length plus this pause.
		/// </summary>
		private const int textSegmentAnimStartOffset = 5000;
		private const int textModeSwitcherAnimDuration = 2200;
		private System.Timers.Timer textModeSwitcherAnimTimer;

		/// <summary>
		/// Both flags start from the global orders setting when the instance is constructed.
		/// Builder.HideLinkedOrders and HideCreateOrderAction can switch them off before Build.
		/// </summary>
		private bool isLinkedOrdersVisible = PhoneBook.Core.DataManager.Instance.IsOrdersEnabled;
		private bool isCreateOrderActionVisible = PhoneBook.Core.DataManager.Instance.IsOrdersEnabled;

		// from args
		private string DocumentServerId => Arguments?.GetString(DocumentServerIdArgKey);
		/// <summary>
		/// Falls back to an empty string. HandleSelectedSegmentChanged adds a folder property to
		/// its analytics event only when this is non-empty.
		/// </summary>
		private string FolderName => Arguments?.GetString(FolderNameArgKey) ?? string.Empty;
		private bool IsPersonalFolder => Arguments?.GetBoolean(IsPersonalFolderArgKey) ?? false;
		private bool IsCreateDocumentFolder => Arguments?.GetBoolean(IsCreateDocumentFolderArgKey) ?? false;

		/// <summary>
		/// In content-only mode LoadDocument collects no server actions. The decision panel can
		/// then hold at most CreateOrder, when that action is enabled.
		/// </summary>
		private bool ShowDocActions => !isContentOnlyMode;
		/// <summary>
		/// Parsed from the string that SetDocumentContext stores with ToString, on every read.
		/// </summary>
		private DocumentContext DocumentContext => DocumentContext.FromString(Arguments?.GetString(DocumentContextArgKey));
		private string CustomTitle => Arguments?.GetString(CustomTitleArgKey);
		private bool ShowDetails => Arguments?.GetBoolean(ShowDetailsArgKey) ?? false;
		private string ExecutionTreeOrderId => Arguments?.GetString(ExecutionTreeOrderIdArgKey);
		private bool HasSubtitle => !string.IsNullOrEmpty(subtitle);

		private string DocNumber => Arguments?.GetString(DocNumberArgKey);
		private bool IsDsp => Arguments?.GetBoolean(IsDspArgKey) ?? false;

		public override int IconResId => Resource.Drawable.ic_document;
		public override int StatusBarColorResId => AppBarColorResId;

		public override int AppBarColorResId => Resource.Color.document_appbar;

		/// <summary>
		/// Swaps between the segmented mode control and the document title. UpdateHeader asks the
		/// activity to refresh the toolbar whenever modeSwitcherShown flips.
		/// </summary>
		public override ToolbarBaseItem TitleItem => modeSwitcherShown ? modeSwitcherItem : documentTitleItem;

		protected override int LayoutId => Resource.Layout.fragment_document_item;
		protected override int SwipeRefreshLayoutId => Resource.Id.swipe_refresh_layout;
		protected override int RecyclerViewId => Resource.Id.recycler_view;
		public override bool IsToolbarFreeHeight => HasSubtitle;

		/// <summary>
		/// Always yields both buttons. UpdateRightButtonItems sets their visibility so that exactly
		/// one of them shows.
		/// </summary>
		public override IEnumerable<ToolbarBaseItem> RightButtonItems
		{
			get
			{
				yield return textFormatButtonItem;
				yield return shareDocButtonItem;
			}
		}

		/// <summary>
		/// The mode is computed here, before any view exists, so that CreateAdapter and the first
		/// UpdateContentMode see the right value for the current orientation.
		/// </summary>
		public override void OnAttach(Context context)
		{
			base.OnAttach(context);

			var orientation = context.Resources.Configuration.Orientation;
			isDocTextOnlyMode = IsDocTextOnlyMode(orientation);
		}

		/// <summary>
		/// Toolbar items and popups are built once per instance. The toolbar segmented control and
		/// the adapter's in-list switcher both call HandleSelectedSegmentChanged, which keeps the
		/// two in step. The final UpdateRightButtonItems runs with no document loaded, so only the
		/// share button starts visible.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			string getText(int resId) => GetText(resId);
			Drawable getIcon(int resId) => Context.Resources.GetDrawable(resId, null);

			var pdfSegmentText = getText(Resource.String.pdf_item_mode);
			var textSegmentText = getText(Resource.String.text_item_mode);
			var selectedPdfIcon = getIcon(Resource.Drawable.ic_pdf_tab_blue);
			var selectedTextIcon = getIcon(Resource.Drawable.ic_text_tab_blue);
			modeSwitcherItem = new SegmentedControlItem(pdfSegmentText, textSegmentText, selectedPdfIcon, selectedTextIcon);
			modeSwitcherItem.SelectedSegmentChanged += HandleSelectedSegmentChanged;

			documentTitleItem = ToolbarTitleItem.CreateForDocument();
			// The subtitle here comes from Builder.SetSubtitle, which writes the field before the
			// fragment is created.
			documentTitleItem.SetSubtitle(subtitle);

			textFormatButtonItem = new ToolbarImageButtonItem(Resource.Drawable.ic_textsize)
			{
				ClickAction = () => ShowTextFormatPopupWindow(textFormatButtonItem.View),
			};

			shareDocButtonItem = new ToolbarImageButtonItem(Resource.Drawable.ic_options)
			{
				ClickAction = HandleShareDocClick
			};

			textFormatPopupWindow = new TextFormatPopupWindow(Context);
			textFormatPopupWindow.ScaleChanged += HandleRecognizedTextScaleChanged;

			var popupView = LayoutInflater.Inflate(Resource.Layout.view_tooltip, null) as ViewGroup;
			// The tooltip text is fixed, and the popup closes itself after 3000 ms.
			textTooltipPopupWindow = TooltipPopupWindow.Factory.CreateTextTooltip(
				Context,
				text: "Удобно читать и копировать",
				popupView,
				backgroundColor: ViewUtil.GetColor(Resource.Color.tooltip_focus_bg),
				textColor: ViewUtil.GetColor(Resource.Color.document_appbar, null),
				autoDismissMillis: 3000);

			UpdateRightButtonItems();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The inflated view is kept across calls. Returning it early keeps the decisionView
			// handlers below from being subscribed a second time.
			if (view != null)
			{
				return view;
			}

			view = base.OnCreateView(inflater, container, savedInstanceState);

			contentLayout = view.FindViewById<FrameLayout>(Resource.Id.content_layout);

			// Pull-to-refresh is off. Reloads go through SetNeedsUpdateData only.
			SwipeRefreshLayout.Enabled = false;

			decisionView = view.FindViewById<DecisionChooseDialogView>(Resource.Id.decision_dialog);
			// subscribe before adding to BottomSheetBehavior
			decisionView.TakeToWorkClicked += DecisionView_TakeToWorkClicked;
			decisionView.ApproveCsdrClicked += DecisionView_ApproveCsdrClicked;
			decisionView.EditCsdrClicked += DecisionView_EditCsdrClicked;
			decisionView.AcceptClicked += DecisionView_AcceptClicked;
			decisionView.ExecuteClicked += DecisionView_ExecuteClicked;
			decisionView.ForwardCsdrClicked += DecisionView_ForwardCsdrClicked;
			decisionView.ApproveResolutionClicked += DecisionView_ApproveResolutionClicked;
			decisionView.EditResolutionClicked += DecisionView_EditResolutionClicked;
			decisionView.ForwardResolutionClicked += DecisionView_ForwardResolutionClicked;
			decisionView.CreateOrderClicked += DecisionView_CreateOrderClicked;
			decisionView.ReturnToInitiatorClicked += DecisionView_ReturnToInitiatorClicked;
			decisionView.ForwardProjectsClicked += DecisionView_ForwardProjectsClicked;
			decisionView.EditDocumentClicked += DecisionView_EditDocumentClicked;

			// A tap toggles the sheet between expanded and collapsed. Taps during dragging or
			// settling states fall through the switch and do nothing.
			decisionView.Click += (_, __) =>
			{
				switch (decisionBehavior.State)
				{
					case BottomSheetBehavior.StateExpanded:
						CollapseDecisionChooseDialog();
						break;
					case BottomSheetBehavior.StateCollapsed:
						ExpandDecisionChooseDialog();
						break;
				}
			};
			
			decisionBehavior = BottomSheetBehavior.From(decisionView);
			// Users cannot swipe the sheet away. It is hidden only by
			// UpdateDecisionChooseDialogVisibility changing the view's visibility.
			decisionBehavior.Hideable = false;
			decisionBehavior.AddBottomSheetCallback(new SimpleBottomSheetCallback(this));

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			// OnConfigurationChanged skips this step while the fragment is not resumed, so the
			// orientation mode is applied here as well.
			UpdateContentMode();
		}

		/// <summary>
		/// Both popups are dismissed because their anchors and positions belong to the layout
		/// before the change.
		/// </summary>
		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);

			textFormatPopupWindow.Dismiss();
			textTooltipPopupWindow.Dismiss();

			var orientation = newConfig.Orientation;
			isDocTextOnlyMode = IsDocTextOnlyMode(orientation);

			if (IsResumed)
			{
				UpdateContentMode();
			}
		}

		/// <summary>
		/// Any running load is cancelled first. For a DSP document the adapter shows a placeholder
		/// and no new load starts, so the decision panel keeps whatever actions it already had.
		/// </summary>
		protected override void UpdateData()
		{
			loadCts?.Cancel();

			if (IsDsp)
			{
				Adapter.ShowDspDummy(FolderName);
			}
			else
			{
				loadCts = new CancellationTokenSource();
				LoadDocument(loadCts.Token).DoNotAwait();
			}
		}

		protected override DocumentItemAdapter CreateAdapter()
		{
			// The adapter copies isContentOnlyMode, DocumentContext and ShowDetails as they are
			// when it is created, so Builder must set them before the fragment builds its adapter.
			// The text scale starts from the saved setting.
			var adapter = new DocumentItemAdapter(DocumentPagesRequestLimit, true)
			{
				IsContentOnlyMode = isContentOnlyMode,
				DocumentContext = DocumentContext,
				ShowDetails = ShowDetails,
				RecognizedTextScale = Settings.Instance.TextScale
			};

			adapter.DocVersionChanged += HandleDocVersionChanged;
			adapter.ScrollRequired += HandleScrollRequired;
			adapter.ModeChanged += HandleSelectedSegmentChanged;
			adapter.TextFormatButtonClick += HandleTextFormatButtonClick;
			adapter.OrderViewClick += HandleOrderViewClick;
			adapter.NewPagesLoaded += HandleNewPagesLoaded;
			adapter.CsdrMemberClicked += HandleCsdrMemberClicked;
			adapter.ShowLinkedDocumentsClicked += HandleShowLinkedDocumentsClicked;
			adapter.MetaDataViewCreated += HandleMetaDataViewCreated;
			adapter.LinkedDocumentViewClicked += HandleLinkedDocumentViewClicked;
			// Both events come from a file row, which is the sender. A tap downloads the file if
			// needed and opens it, while the download button only downloads it.
			adapter.FileClicked += (s, file) => OpenFile((FileItemView<DocumentFile>)s, file, true).DoNotAwait();
			adapter.FileDownloadClicked += (s, file) => OpenFile((FileItemView<DocumentFile>)s, file, false).DoNotAwait();

			return adapter;
		}

		protected override LinearLayoutManager CreateLayoutManager()
		{
			return new ScalableLinearLayoutManager(Context);
		}

		public override void OnStop()
		{
			// Besides dropping cached data, this closes the copy snackbar so it does not stay over
			// the next screen.
			Adapter.ClearCache();
			if (snackbar != null && snackbar.IsShown)
			{
				snackbar.Dismiss();
			}
			base.OnStop();
		}

		protected override void OnScroll()
		{
			UpdateHeader();
		}

		/// <summary>
		/// The document is fetched first, then the first pages, then the CSDR list if the document
		/// has one, then resolutions if it has children. The token is checked after each stage, and
		/// the fields are assigned only after the last check, so a cancelled load never replaces
		/// data from a newer one.
		/// </summary>
		private async Task LoadDocument(CancellationToken ct)
		{
			try
			{
				CsdrList loadedCsdrList = null;
				var loadedResolutions = (List<Resolution>)null;
				var actions = new List<DocumentAction>();

				// The execution tree order ID from the arguments is passed with the request and
				// may be null.
				var loadedDocument = await dataManager.DocumentsSynchronization.GetDocument(DocumentServerId, ExecutionTreeOrderId, DocumentContext);
				UpdateTitle(loadedDocument);
				if (ShowDocActions)
				{
					actions.AddRange(loadedDocument.Actions);
				}

				if (ct.IsCancellationRequested)
				{
					return;
				}

				// Pages are keyed by their number N. If two returned pages share a number, the
				// later one wins.
				var loadedDocumentPages = new Dictionary<int, DocumentPage>();
				foreach (var page in await dataManager.DocumentsSynchronization.GetDocumentPages(DocumentServerId, DocumentPagesRequestLimit, 0, DocumentContext))
				{
					loadedDocumentPages[page.N] = page;
				}

				if (ct.IsCancellationRequested)
				{
					return;
				}

				// Actions of every member in every CSDR group are merged into one list, and
				// Distinct removes repeats between members.
				if (loadedDocument.IsCsdr)
				{
					loadedCsdrList = await dataManager.DocumentsSynchronization.GetCsdrList(DocumentServerId, DocumentContext);
					PhoneBook.Core.Utility.CsdrHelper.BuildCsdrList(loadedCsdrList);
					if (ShowDocActions)
					{
						actions.AddRange(loadedCsdrList.Groups.SelectMany(x => x.Members).SelectMany(x => x.Actions).Distinct());
					}
				}

				if (loadedDocument.HasChildren)
				{
					// Actions are taken from each entry of the list returned by
					// BuildResolutionTree. GetActionResolutions later filters that same list, so
					// an action shown here has an entry to act on.
					loadedResolutions = DocUtils.BuildResolutionTree(await dataManager.DocumentsSynchronization.GetResolutions(DocumentServerId, DocumentContext));
					if (ShowDocActions)
					{
						foreach (var parenResolution in loadedResolutions)
						{
							actions.AddRange(parenResolution.Actions);
						}
					}
				}

				if (ct.IsCancellationRequested)
				{
					return;
				}

				document = loadedDocument;
				csdrList = loadedCsdrList;
				resolutions = loadedResolutions;

				// The last argument is false here. The no-access branch in the catch block passes
				// true.
				Adapter.SetData(FolderName, document, csdrList, resolutions, loadedDocumentPages, false);

				// CreateOrder goes after the server actions, and Distinct removes actions that the
				// document, CSDR members and resolutions reported more than once.
				if (isCreateOrderActionVisible)
				{
					actions.Add(DocumentAction.CreateOrder);
				}
				SetDecisionMainActions(actions.Distinct());

				UpdateRightButtonItems();
				// Keeps the toolbar control on the segment the adapter chose for this document.
				modeSwitcherItem.SelectedSegment = Adapter.SelectedModeSegment;
				if (Adapter.IsRecognizedMode)
				{
					StopTextModeSwitcherAnimation();
				}
				else
				{
					StartTextModeSwitcherAnimationIfNeeded();
				}

				// The linked orders count is loaded in the background under the same token, so it
				// is dropped if a new load starts first.
				if (isLinkedOrdersVisible)
				{
					LoadLinkedOrdersCount(ct).DoNotAwait();
				}
			}
			catch (ServerResponseException ex)
			{
				LogManager.LogDebug(LogTag, ex.ToString());
				Adapter.SetData(FolderName, document, csdrList, null, null, true);
				Adapter.SetSelectedCsdrVersionDocumentId(DocumentServerId);
				SetDecisionMainActions(null);
				NoAccessToDocument?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
			}
			finally
			{
				// When the load was cancelled, the header is left for the newer load to update.
				if (!ct.IsCancellationRequested)
				{
					UpdateHeader();
				}
			}
		}

		/// <summary>
		/// Counts orders by the document's GlobalId. The adapter update is posted to the UI thread
		/// because the await may resume on another thread.
		/// </summary>
		private async Task LoadLinkedOrdersCount(CancellationToken ct)
		{
			try
			{
				var count = await dataManager.OrderSynchronization.CountByDocumentGlobalId(document.GlobalId);
				if (ct.IsCancellationRequested)
				{
					return;
				}

				AndroidUtilities.RunOnUIThread(() => Adapter.SetOrdersCount(count));
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
			}
		}

		/// <summary>
		/// Stops the animation timer, empties the panel and clears the fields before another
		/// document's arguments are written. This keeps old actions and data off the screen while
		/// the next load runs.
		/// </summary>
		private void UnloadDocument()
		{
			StopTextModeSwitcherAnimation();
			decisionView.SetActions(null);
			UpdateDecisionChooseDialogVisibility();
			document = null;
			csdrList = null;
			resolutions = null;
			Adapter.SetData(string.Empty, document, csdrList, resolutions, null, false);
		}

		/// <summary>
		/// Cached action dialogs belong to the current document, so they are dropped before moving
		/// on, otherwise the next document would reuse them. None of them keep their state here.
		/// </summary>
		private async Task GoNext()
		{
			executeFr = null;
			editCsdrFr = null;
			editResolutionFr = null;
			csdrAcceptFr = null;
			forwardCsdrFr = null;
			forwardResolutionFr = null;
			returnToInitiatorFr = null;
			addCsdrProjectFr = null;
			forwardProjectsFr = null;

			// Opened without a document list, there is nowhere to advance to, so the screen
			// closes.
			if (documentsFrWeakRef == null)
			{
				await GoBackTask();
				return;
			}

			if (!TryGetDocumentsFragment(out var docsFr))
			{
				LogManager.LogError(LogTag, $"{nameof(documentsFrWeakRef)} weak reference resolved to null");
				return;
			}

			// The document list decides whether an action on this document should advance to the
			// next one.
			if (!docsFr.NeedToGoToNextDoc(DocumentServerId))
			{
				GoBack();
				return;
			}

			// When the list reports that its next page is needed, that page is loaded and the
			// lookup is repeated once. A failed page load logs and stays on this document.
			var nextDoc = GetNextDocument(out var needToLoadNextDocs);
			if (needToLoadNextDocs)
			{
				var loadSuccess = await docsFr.LoadNextDataIfCan();
				if (!loadSuccess)
				{
					LogManager.LogError(LogTag, "Error while loading next documents");
					return;
				}
				nextDoc = GetNextDocument(out _);
			}
			// If there is no next document, the previous one is used instead.
			if (nextDoc == null)
			{
				LogManager.LogTrace(LogTag, "Couldn't fetch next document. Fetching previous document...");
				nextDoc = docsFr.GetPreviousDocument(DocumentServerId);
			}
			// As a last resort the list is reloaded and its first item taken. If that item is this
			// same document, nothing else is left to show.
			if (nextDoc == null)
			{
				LogManager.LogTrace(LogTag, "Couldn't fetch previous document. Reloading documents...");
				await docsFr.ReloadData();
				nextDoc = docsFr.Documents.FirstOrDefault();
				if (nextDoc == null || nextDoc.ServerId == DocumentServerId)
				{
					LogManager.LogTrace(LogTag, "No docs after reload");
					// Personal and create-document folders go back one step, and other folders
					// return to the root screen.
					if (IsPersonalFolder || IsCreateDocumentFolder)
					{
						GoBack();
					}
					else
					{
						BackToRootFragment();
					}
					return;
				}
			}

			// The same fragment instance is reused. Its arguments are rewritten for the next
			// document, then SetNeedsUpdateData runs UpdateData again.
			UnloadDocument();
			LogManager.LogTrace(LogTag, $"Open next document ({nextDoc.ServerId})");
			SetDocumentContext(nextDoc.Context);
			SetDocument(nextDoc);
			SetExecutionTreeOrderId(nextDoc.ExecutionTreeSummary?.OrderId);
			SetNeedsUpdateData();
		}

		private Task GoBackTask()
		{
			LogManager.LogTrace(LogTag, $"Go back from document ({document.ServerId})");
			GoBack();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Records the moment of the refresh in dataManager.LastRefreshActionDt, then reloads this
		/// document.
		/// </summary>
		private Task Refresh()
		{
			LogManager.LogTrace(LogTag, $"Refresh document ({document.ServerId})");
			dataManager.LastRefreshActionDt = DateTime.Now;
			SetNeedsUpdateData();
			return Task.CompletedTask;
		}

		/// <summary>
		/// needToLoadNextDocs is false whenever the list reference is gone, and null is returned in
		/// that case.
		/// </summary>
		private Document GetNextDocument(out bool needToLoadNextDocs)
		{
			needToLoadNextDocs = false;

			if (!TryGetDocumentsFragment(out var docsFr))
			{
				LogManager.LogError(LogTag, $"{nameof(documentsFrWeakRef)} weak reference resolved to null");
				return null;
			}

			return docsFr.GetNextDocument(DocumentServerId, out needToLoadNextDocs);
		}

		/// <summary>
		/// The toolbar switcher appears once the first visible row is past the switcher row. For
		/// example, with the switcher at position 2, a first visible position of 3 shows it and 2
		/// does not. The UI update request is sent only when the flag changes.
		/// </summary>
		private void UpdateHeader()
		{
			var show = Adapter.HasPageContent() && LayoutManager.FindFirstVisibleItemPosition() > Adapter.GetModeSwitcherPosition();

			if (modeSwitcherShown != show)
			{
				modeSwitcherShown = show;
				MainActivity.RequestUIUpdate();
			}

			UpdateTitle();

			UpdateRightButtonItems();
		}

		/// <summary>
		/// The list is expected to be a ScalableRecyclerView. Zoom is reset on each mode switch.
		/// </summary>
		private void ResetScale()
		{
			(RecyclerView as ScalableRecyclerView).ResetScale();
		}

		/// <summary>
		/// The text-size button shows only when a document is loaded, the adapter is in
		/// recognized-text mode and the switcher sits in the toolbar. The share button shows in
		/// every other case.
		/// </summary>
		private void UpdateRightButtonItems()
		{
			var showRecognizedModeActions = document != null && Adapter.IsRecognizedMode && modeSwitcherShown;
			textFormatButtonItem.IsVisible = showRecognizedModeActions;
			shareDocButtonItem.IsVisible = !showRecognizedModeActions;
		}

		/// <summary>
		/// The popup opens on the adapter's current scale, so it reflects changes made from either
		/// the toolbar button or the in-list button.
		/// </summary>
		private void ShowTextFormatPopupWindow(View anchor)
		{
			textFormatPopupWindow.Scale = Adapter.RecognizedTextScale;
			textFormatPopupWindow.ShowAsDropDown(anchor, 0, 0, GravityFlags.Bottom);
		}

		/// <summary>
		/// The hint is shown at most once per document and for no more than 5 documents in total.
		/// The document ID is saved to settings before showing, so a failed show is not retried.
		/// </summary>
		private void ShowTextTooltipPopupWindowIfNeeded(View anchor)
		{
			// В обычном режиме (pdf/контент) текст не выделяется
			if (!Adapter.IsRecognizedMode)
			{
				return;
			}

			var textTooltipDocIds = Settings.Instance.TextTooltipDocIds ?? new System.Collections.ObjectModel.Collection<string>();
			if (textTooltipDocIds.Count >= textModeSwitchesCountingLimit ||
				textTooltipDocIds.Contains(DocumentServerId))
			{
				return;
			}

			textTooltipDocIds.Add(DocumentServerId);
			Settings.Instance.TextTooltipDocIds = textTooltipDocIds;

			var decor = Activity.Window.DecorView.FindViewById(Android.Resource.Id.Content) as ViewGroup;
			var contentBounds = ViewUtil.GetRelativeBounds(contentLayout, decor);
			var rect = ViewUtil.GetRelativeBounds(anchor, decor);

			ViewGroup parent;
			// If the anchor lies inside the content layout, the tooltip is placed there, with
			// bounds recomputed relative to that layout. Otherwise it is placed in the window's
			// content view.
			if (contentBounds.Contains(rect))
			{
				parent = contentLayout;
				rect = ViewUtil.GetRelativeBounds(anchor, contentLayout);
			}
			else
			{
				parent = decor;
			}

			textTooltipPopupWindow.Show(parent, rect);
		}

		/// <summary>
		/// Pushes the orientation mode to the adapter, then updates the panel and header, which
		/// both depend on that mode.
		/// </summary>
		private void UpdateContentMode()
		{
			Adapter.IsDocTextOnlyMode = isDocTextOnlyMode;
			UpdateDecisionChooseDialogVisibility();
			UpdateHeader();
		}

		private void UpdateTitle()
		{
			UpdateTitle(document);
		}

		/// <summary>
		/// A custom title wins first, then the loaded document's number, then the number passed in
		/// the arguments, then an empty string. For example, Number "15" with IDs visible and
		/// ServerId "42" gives "№ 15(id 42)".
		/// </summary>
		private void UpdateTitle(Document doc)
		{
			var titleText = string.Empty;
			if (!string.IsNullOrEmpty(CustomTitle))
			{
				titleText = CustomTitle;
			}
			else if (doc != null)
			{
				var idText = DataManager.DocumentIdVisible ? $"(id {doc.ServerId})" : string.Empty;
				titleText = $"№ {doc.Number}{idText}";
			}
			else if (!string.IsNullOrEmpty(DocNumber))
			{
				titleText = $"№ {DocNumber}";
			}

			documentTitleItem.SetTitle(titleText);
		}

		/// <summary>
		/// Returns false both when no list was given and when its fragment has already been
		/// collected.
		/// </summary>
		private bool TryGetDocumentsFragment(out IDocumentsFragment docsFragment)
		{
			if (documentsFrWeakRef == null)
			{
				docsFragment = null;
				return false;
			}
			return documentsFrWeakRef.TryGetTarget(out docsFragment);
		}

		/// <summary>
		/// Arguments is created on demand so setters work on a fragment that has not been shown
		/// yet. The same pattern is used in the setters below.
		/// </summary>
		private void SetFolder(string folderName, bool isPersonalFolder, bool isCreateDocumentFolder)
		{
			Arguments ??= new Bundle();

			Arguments.PutString(FolderNameArgKey, folderName);
			Arguments.PutBoolean(IsPersonalFolderArgKey, isPersonalFolder);
			Arguments.PutBoolean(IsCreateDocumentFolderArgKey, isCreateDocumentFolder);
		}

		/// <summary>
		/// Storing the number and DSP flag lets the title and the DSP placeholder work before the
		/// document loads. The string overload clears both, so the title stays empty until
		/// LoadDocument fills it.
		/// </summary>
		private void SetDocument(Document document)
		{
			SetDocumentServerId(document.ServerId);
			SetDocNumber(document.Number);
			SetIsDsp(document.IsDsp);
		}

		private void SetDocument(string documentServerId)
		{
			SetDocumentServerId(documentServerId);
			SetDocNumber(null);
			SetIsDsp(false);
		}

		/// <summary>
		/// Each change of document reports an analytics event and tells the owning list which
		/// document was viewed last.
		/// </summary>
		private void SetDocumentServerId(string documentServerId)
		{
			Arguments ??= new Bundle();

			Arguments.PutString(DocumentServerIdArgKey, documentServerId);
			YandexMetrica.Implementation.ReportEvent("Переход к документу", "id документа", documentServerId);
			LogManager.LogTrace(LogTag, $"Set document serverId ({documentServerId})");

			SetLastViewedDocumentIfCan();
		}

		private void SetDocNumber(string docNumber)
		{
			Arguments ??= new Bundle();

			Arguments.PutString(DocNumberArgKey, docNumber);
		}

		private void SetIsDsp(bool isDsp)
		{
			Arguments ??= new Bundle();

			Arguments.PutBoolean(IsDspArgKey, isDsp);
		}

		private void SetDocumentContext(DocumentContext documentContext)
		{
			Arguments ??= new Bundle();

			Arguments.PutString(DocumentContextArgKey, documentContext?.ToString());
		}

		public void SetCustomTitle(string title)
		{
			Arguments ??= new Bundle();

			Arguments.PutString(CustomTitleArgKey, title);
		}

		public void SetDetailsVisibility(bool visible)
		{
			Arguments ??= new Bundle();

			Arguments.PutBoolean(ShowDetailsArgKey, visible);
		}

		public void SetExecutionTreeOrderId(string executionTreeOrderId)
		{
			Arguments ??= new Bundle();

			Arguments.PutString(ExecutionTreeOrderIdArgKey, executionTreeOrderId);
		}

		private void SetLastViewedDocumentIfCan()
		{
			if (TryGetDocumentsFragment(out IDocumentsFragment docsFr))
			{
				docsFr.SetLastViewedDocument(DocumentServerId);
			}
		}

		private void SetDocumentsFr(IDocumentsFragment documentsFr)
		{
			documentsFrWeakRef = new WeakReference<IDocumentsFragment>(documentsFr);
		}

		/// <summary>
		/// Only landscape counts as text-only. In that mode the decision panel is hidden even when
		/// actions exist.
		/// </summary>
		private bool IsDocTextOnlyMode(Android.Content.Res.Orientation orientation)
		{
			return orientation == Android.Content.Res.Orientation.Landscape;
		}

		/// <summary>
		/// Builds a rounded snackbar with white text and keeps it in a field so OnStop can dismiss
		/// it. When the decision panel is visible, the snackbar is raised by the panel header
		/// height minus its shadow offset.
		/// </summary>
		private void ShowSnackbar(string text)
		{
			Drawable getDrawable()
			{
				var drawable = new GradientDrawable();
				drawable.SetShape(ShapeType.Rectangle);
				drawable.SetCornerRadius(Context.Resources.GetDimension(Resource.Dimension.decision_button_corner_radius));
				drawable.SetColor(GetColor(Resource.Color.element_low, null));

				return drawable;
			}

			SpannableString getTextFormatted(string st)
			{
				var spannableString = new SpannableString(st);
				spannableString.SetSpan(
					what: new ForegroundColorSpan(ViewUtil.GetColor(Resource.Color.white)),
					start: 0,
					end: spannableString.Length(),
					flags: SpanTypes.ExclusiveExclusive);

				return spannableString;
			}

			var decor = Activity.Window.DecorView.FindViewById(Android.Resource.Id.Content) as ViewGroup;

			snackbar = CustomSnackbar.NewInstance(decor)
				.SetBackgroundDrawable(getDrawable())
				.SetIcon(Resource.Drawable.ic_copy_filled)
				.SetIconColor(GetColor(Resource.Color.background, null))
				.SetTextFormatted(getTextFormatted(text))
				.SetDuration((int)TimeSpan.FromSeconds(3).TotalMilliseconds);

			if (ViewUtil.IsVisible(decisionView))
			{
				snackbar.SetAdditionalBottomMargin(decisionView.HeaderH - decisionView.ShadowOffset);
			}

			snackbar.Show();
		}

		/// <summary>
		/// The registration date is formatted as dd.MM.yyyy, or passed as null when it is missing.
		/// </summary>
		private void ShowNoAccessDialogFragment(LinkedDocument document)
		{
			LogManager.LogTrace(LogTag, $"Show no access to linked document(id = {document.ServerId}) view");
			var frag = new NoAccessDialogFragment();
			frag.SetDocumentInfo(document.Number, document.RegDate?.ToString("dd.MM.yyyy"));
			MainActivity.ShowDialogFragment(frag, nameof(NoAccessDialogFragment));
		}

		/// <summary>
		/// IsRecognizedMode is read before SetSelectedModeSegment below, so the analytics event
		/// names the mode that was active before this switch.
		/// </summary>
		private void HandleSelectedSegmentChanged(object sender, (int Segment, View) e)
		{
			Dictionary<string, object> props = null;
			if (!string.IsNullOrEmpty(FolderName))
			{
				props = new Dictionary<string, object>
				{
					["Папка"] = FolderName
				};
			}
			if (Adapter.IsRecognizedMode)
			{
				YandexMetrica.Implementation.ReportEvent("Нажат Текст в переключателе", props);
			}
			else
			{
				YandexMetrica.Implementation.ReportEvent("Нажат PDF в переключателе", props);
			}

			// Zoom is reset before the adapter changes mode. The toolbar control and buttons are
			// then synced, and the copy tooltip may appear next to the control that was used.
			var (segment, sourceView) = e;
			ResetScale();
			Adapter.SetSelectedModeSegment(segment);
			modeSwitcherItem.SelectedSegment = segment;
			UpdateRightButtonItems();
			ShowTextTooltipPopupWindowIfNeeded(sourceView);

			// Entering text mode records this document among those that no longer get the switcher
			// animation, up to 5 documents, and stops any pending animation. Going back to the
			// page mode may start it again.
			if (Adapter.IsRecognizedMode)
			{
				var textModeSwitcherAnimDocIds = Settings.Instance.TextModeAnimationDocIds ?? new System.Collections.ObjectModel.Collection<string>();
				if (textModeSwitcherAnimDocIds.Count < textModeSwitchesCountingLimit &&
					!textModeSwitcherAnimDocIds.Contains(DocumentServerId))
				{
					textModeSwitcherAnimDocIds.Add(DocumentServerId);
					Settings.Instance.TextModeAnimationDocIds = textModeSwitcherAnimDocIds;
				}

				StopTextModeSwitcherAnimation();
			}
			else
			{
				StartTextModeSwitcherAnimationIfNeeded();
			}
		}

		private void HandleRecognizedTextScaleChanged(object sender, float scale)
		{
			Adapter.RecognizedTextScale = scale;
		}

		/// <summary>
		/// Another version of the document was picked. Its ID replaces the current one, which
		/// clears the stored number and DSP flag, and the screen reloads.
		/// </summary>
		private void HandleDocVersionChanged(object sender, string docServerId)
		{
			SetDocument(docServerId);
			SetNeedsUpdateData();
		}

		private void HandleScrollRequired(object sender, (int, int) e)
		{
			var (position, offset) = e;
			LayoutManager.ScrollToPositionWithOffset(position, offset);
		}

		private void HandleTextFormatButtonClick(object sender, View sourceView)
		{
			ShowTextFormatPopupWindow(sourceView);
		}

		private void HandleOrderViewClick(object sender, EventArgs e)
		{
			var frag = OrderControlForDocumentFragment.NewInstance(document.GlobalId, document.Number, DocumentContext);
			AddFragment(frag);
		}

		private void HandleNewPagesLoaded(object sender, EventArgs e)
		{
			UpdateHeader();
		}

		private void HandleCsdrMemberClicked(object sender, Member member)
		{
			var frag = CsdrUserInfoFragment.NewInstance(member);
			ShowDialogFragment(frag, nameof(CsdrUserInfoFragment));
		}

		/// <summary>
		/// ToNumber shows the document's own linked documents. Any other type shows those linked
		/// from the user's organisation, with a matching title.
		/// </summary>
		private void HandleShowLinkedDocumentsClicked(object sender, LinkedDocumentsType linkedDocumentsType)
		{
			var linkedDocs = new List<LinkedDocument>();
			string title;
			if (linkedDocumentsType == LinkedDocumentsType.ToNumber)
			{
				title = GetString(Resource.String.linked_documents);
				linkedDocs.AddRange(document.LinkedDocuments);
			}
			else
			{
				title = GetString(Resource.String.linked_documents_from_your_org);
				linkedDocs.AddRange(document.LinkedDocumentsOfMyOrg);
			}
			LogManager.LogTrace(LogTag, $"Linked documents({title}) clicked");
			var frag = LinkedDocumentsFragment.NewInstance(document, title);
			frag.SetData(linkedDocs);
			AddFragment(frag);
		}

		/// <summary>
		/// The number row is found by its view tag. Registering it makes a long press open the copy
		/// menu served by CreateContextMenu.
		/// </summary>
		private void HandleMetaDataViewCreated(object sender, View metaDataView)
		{
			var docNumberLayout = metaDataView.FindViewWithTag("document_number");
			if (docNumberLayout != null)
			{
				RegisterForContextMenu(docNumberLayout);
				docNumberLayout.HapticFeedbackEnabled = true;
			}
		}

		/// <summary>
		/// The sender is expected to be a LinkedDocumentView, because its type name becomes the
		/// subtitle. A null ID, or one already on the no-access list, shows the dialog without
		/// opening anything.
		/// </summary>
		private void HandleLinkedDocumentViewClicked(object sender, LinkedDocument linkedDocument)
		{
			var linkedDocumentView = sender as LinkedDocumentView;
			var documentServerId = linkedDocument.ServerId;
			LogManager.LogTrace(LogTag, $"Linked document(id = {documentServerId}) clicked");

			if (documentServerId == null || LinkedDocumentsListHelper.HasDocOnNoAccessList(DocumentContext, document.ServerId, documentServerId))
			{
				ShowNoAccessDialogFragment(linkedDocument);
				return;
			}

			// Marking the document as opened and refreshing the adapter lets the list mark it as
			// visited.
			LinkedDocumentsListHelper.AddOpenedDocumentIfNeeded(DocumentContext, document.ServerId, documentServerId);
			Adapter.NotifyDataSetChanged();

			var linkedDocFr = Builder.Create()
				.SetDocument(documentServerId)
				.SetDocumentContext(linkedDocument.Context)
				.SetIsContentOnlyMode()
				.SetSubtitle(linkedDocumentView.LinkedDocumentTypeName)
				.Build();

			// If the child screen later reports no access, the ID is saved to the no-access list.
			// The child is popped only if it is still the current fragment, so screens opened from
			// it are left alone.
			linkedDocFr.NoAccessToDocument += (s, e) =>
			{
				LogManager.LogTrace(LogTag, $"No access to linked document(id = {documentServerId})");

				LinkedDocumentsListHelper.AddDocumentToNoAccessListIfNeeded(DocumentContext, document.ServerId, documentServerId);
				Adapter.NotifyDataSetChanged();
				if (linkedDocFr == MainActivity.GetCurrentFragment())
				{
					MainActivity.PopFragment(linkedDocFr);
					ShowNoAccessDialogFragment(linkedDocument);
				}
			};

			MainActivity.AddFragment(linkedDocFr);
		}

		/// <summary>
		/// A tap on a file opens it in another app, once it is downloaded (the row shows the
		/// download's progress); its download button only downloads it.
		/// </summary>
		private async Task OpenFile(FileItemView<DocumentFile> itemView, DocumentFile file, bool open)
		{
			// A file already at its final path opens at once. If not, a download in progress on
			// the same row makes extra taps return early.
			var path = dataManager.FilePath(file.ServerName);
			if (!System.IO.File.Exists(path))
			{
				if (itemView.CurrentStatus == FileItemView<DocumentFile>.Status.Loading)
					return;
				// The download goes to a temp path and is then moved over the final path with
				// overwrite on, so a broken download never sits at the path that is checked above.
				var tempPath = System.IO.Path.Combine(dataManager.PathToTemp, file.ServerName);
				itemView.SetState(FileItemView<DocumentFile>.Status.Loading);
				try
				{
					await dataManager.DocumentsSynchronization.DownloadFile(tempPath, file.Url, CancellationToken.None, itemView);
					System.IO.File.Move(tempPath, path, true);
					itemView.SetState(FileItemView<DocumentFile>.Status.Loaded);
				}
				catch (Exception ex)
				{
					LogManager.LogError(LogTag, ex.ToString());
					itemView.SetState(FileItemView<DocumentFile>.Status.NotLoaded);
					return;
				}
			}
			if (open)
				FileHelper.ShowFile(MainActivity, path);
		}

		/// <summary>
		/// Shares a text message holding a link built from the document's server ID, through the
		/// system chooser. Any failure to start the chooser is logged.
		/// </summary>
		private void HandleShareDocClick()
		{
			ReportActionEvent("Отправить номер документа");
			try
			{
				var url = $"https://app.docflow.example/?id={DocumentServerId}";
				var text = $"Номер документа в «Практике»:\n{url}";
				var intent = new Intent(Intent.ActionSend);
				intent.SetType("text/plain");
				intent.PutExtra(Intent.ExtraText, text);
				Activity.StartActivity(Intent.CreateChooser(intent, GetText(Resource.String.send_doc_link_title)));
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
			}
		}

		#region IOverrideScreenOrientationFragment impl

		public ScreenOrientation RequestedScreenOrientation => ScreenOrientation.FullUser;

		#endregion

		#region IContextMenuFragment impl

		/// <summary>
		/// Adds a single Copy item with ID 100. The whole text gets a highlight background, and a
		/// copy of the spans from before highlighting is saved for ContextMenuClosed.
		/// </summary>
		public void CreateContextMenu(IContextMenu menu, View v)
		{
			if (v is TextView textView)
			{
				menu.Add(0, 100, 0, GetString(Resource.String.copy));
				textViewWithContextMenu = textView;
				standardTextFormatted = new SpannableString(textView.TextFormatted);
				var highlightedTextFormatted = new SpannableString(textView.TextFormatted);
				highlightedTextFormatted.SetSpan(new BackgroundColorSpan(GetColor(Resource.Color.document_highlight)), 0, textView.Text.Length, SpanTypes.ExclusiveExclusive);
				textView.TextFormatted = highlightedTextFormatted;
			}
		}

		public void ContextMenuClosed()
		{
			if (textViewWithContextMenu != null)
			{
				textViewWithContextMenu.TextFormatted = standardTextFormatted;
				textViewWithContextMenu = null;
			}
		}

		/// <summary>
		/// Only ID 100 is expected, since CreateContextMenu adds nothing else. It copies the text,
		/// confirms with a snackbar and reports an analytics event.
		/// </summary>
		public void ContextItemSelected(IMenuItem item)
		{
			if (item.ItemId == 100)
			{
				Clipboard.SetTextAsync(textViewWithContextMenu.Text).DoNotAwait();
				ShowSnackbar(GetString(Resource.String.copied_doc_number));
				YandexMetrica.Implementation.ReportEvent("Скопирован номер документа");
			}
			else
			{
				throw new NotSupportedException("Unsupported ContextMenu item");
			}
		}

		#endregion

		#region Decision impl

		private SignNative SignNative => SignNative.Instance;

		/// <summary>
		/// A start date plus a day count takes priority over the stored deadline. For example,
		/// start 1 March with DeadlineDay 10 gives 11 March.
		/// </summary>
		private DateTime? GetMemberDeadlineDate(Member member)
		{
			if (member.DeadlineDay.HasValue && member.StartDate.HasValue)
			{
				return ((DateTime)member.StartDate).AddDays((double)member.DeadlineDay);
			}

			return member.DeadlineDate;
		}

		/// <summary>
		/// First throws InvalidOperationException when no member holds the action. Callers run only
		/// from panel buttons, whose actions LoadDocument collected from these same members.
		/// </summary>
		private Member GetActionMember(CsdrList csdrList, DocumentAction action)
		{
			return csdrList.Groups.SelectMany(x => x.Members).Where(x => x.Actions.Contains(action)).First();
		}

		private string GetActionMemberId(CsdrList csdrList, DocumentAction action)
		{
			return GetActionMember(csdrList, action).Id;
		}

		/// <summary>
		/// A document without resolutions gives an empty list, so GetActionResolution returns null
		/// and the handlers log and stop.
		/// </summary>
		private List<Resolution> GetActionResolutions(List<Resolution> resolutions, DocumentAction action)
		{
			if (resolutions == null)
			{
				return new List<Resolution>();
			}
			return resolutions.Where(r => r.Actions.Contains(action)).ToList();
		}

		private Resolution GetActionResolution(List<Resolution> resolutions, DocumentAction action)
		{
			return GetActionResolutions(resolutions, action).FirstOrDefault();
		}

		private string GetActionResolutionServerId(List<Resolution> resolutions, DocumentAction action)
		{
			return GetActionResolution(resolutions, action)?.ServerId;
		}

		/// <summary>
		/// Long date in Russian culture followed by the time, used as the timestamp line of result
		/// dialogs.
		/// </summary>
		private string GetCurrentDateTime()
		{
			var russian = new System.Globalization.CultureInfo("ru-RU");
			return $"{DateTime.Now.ToString("D", russian)} в {DateTime.Now:HH:mm}";
		}

		/// <summary>
		/// One handler serves all modes of the form. Forward saves a new resolution with a
		/// confirmation, EditAndApprove approves a new copy of the project, and AddCsdrProject
		/// saves without a message.
		/// </summary>
		private ForwardResolutionFragment CreateForwardResolutionFr()
		{
			var fr = ForwardResolutionFragment.NewInstance();
			fr.DocumentContext = DocumentContext;
			fr.ActionButtonClicked += (s, e) =>
			{
				var forwardFr = s as ForwardResolutionFragment;
				var decision = forwardFr.GetDecision().ToInput();
				var fragmentToShowData = (forwardFr, makeDecisionDialogTag);
				// The document ID is taken from the form, not from this screen's arguments.
				decision.DocumentId = fr.DocumentServerId;
				switch (forwardFr.CurrentMode)
				{
					case ForwardResolutionFragment.Mode.Forward:
						SaveResolution(decision, true, fragmentToShowData, $"Документ отписан").DoNotAwait();
						break;
					case ForwardResolutionFragment.Mode.EditAndApprove:
						// При редактировании проекта резолюции генерим новый guid, т.к. слались замеры о том, что подпись "протухает",
						// и повторное согласование подписанного ранее объекта приводит к ошибке подписи.
						var oldProjectId = decision.Id;
						// Clearing both IDs makes the server treat the decision as a new approved
						// resolution. The old project ID is passed on separately so the project
						// can still be identified.
						decision.Id = decision.ParentId = null;
						decision.Type = ResolutionType.APPROVED;
						ApproveResolution(decision, oldProjectId, true, fragmentToShowData).DoNotAwait();
						break;
					case ForwardResolutionFragment.Mode.AddCsdrProject:
						SaveResolution(decision, true, fragmentToShowData, null).DoNotAwait();
						break;
				}
			};

			return fr;
		}

		private void SetDecisionMainActions(IEnumerable<DocumentAction> actions)
		{
			decisionView.SetActions(actions);
			UpdateDecisionChooseDialogVisibility();
		}

		/// <summary>
		/// The panel is shown only when it has actions and the screen is not text-only.
		/// </summary>
		private void UpdateDecisionChooseDialogVisibility()
		{
			void showDecisionDialog()
			{
				if (!ViewUtil.IsVisible(decisionView))
				{
					// The peek height and bottom padding are set only on the transition from
					// hidden. For example, a header of 120 px with an 8 px shadow gives 112 px of
					// padding, so the list's last row stays above the collapsed panel.
					var peekHeight = decisionView.HeaderH;
					decisionBehavior.PeekHeight = peekHeight;
					contentLayout.SetPadding(0, 0, 0, peekHeight - decisionView.ShadowOffset);
					decisionView.HeaderHeightChanged += DecisionView_HeaderHeightChanged;
					ViewUtil.SetVisibility(decisionView, true);
				}

				// The panel body is shown only while the sheet is expanded.
				decisionView.SetBodyVisibility(decisionBehavior.State == BottomSheetBehavior.StateExpanded);
			}

			// Unsubscribing here pairs with the subscription made on show, so repeated show and
			// hide cycles never stack header handlers.
			void hideDecisionDialog()
			{
				decisionView.HeaderHeightChanged -= DecisionView_HeaderHeightChanged;
				ViewUtil.SetVisibility(decisionView, false);
				contentLayout.SetPadding(0, 0, 0, 0);
				CollapseDecisionChooseDialog();
			}

			if (decisionView.HasActions && !isDocTextOnlyMode)
			{
				showDecisionDialog();
			}
			else
			{
				hideDecisionDialog();
			}
		}

		private void ExpandDecisionChooseDialog()
		{
			decisionBehavior.State = BottomSheetBehavior.StateExpanded;
		}

		private void CollapseDecisionChooseDialog()
		{
			decisionBehavior.State = BottomSheetBehavior.StateCollapsed;
		}

		/// <summary>
		/// The result dialog hides itself after half a second, and the given action (go back, next
		/// or refresh) then runs.
		/// </summary>
		private void ShowResult(int iconId, string title, Func<Task> actionAfterHiding)
		{
			var textFont = Font.Bold;
			var stateFr = GetResultDialog(
				iconId: iconId,
				textFont: textFont,
				textSize: 20,
				textSizeUnitType: ComplexUnitType.Sp);
			stateFr.SetText(title);
			stateFr.WasHidden += (_, __) => actionAfterHiding?.Invoke();
			ShowDialogFragment(stateFr);
			stateFr.AutoHide(TimeSpan.FromSeconds(0.5)).DoNotAwait();
		}

		// textColorId = Resource.Color.decision_text
		private DecisionResultDialogFragment GetResultDialog(int iconId, Typeface textFont, int textSize, ComplexUnitType textSizeUnitType)
		{
			var resultFragment = new DecisionResultDialogFragment();
			resultFragment.Configure(iconId, GetCurrentDateTime(), true, null, null);
			resultFragment.SetTextAttrs(colorId: Resource.Color.decision_text, textFont, textSize, textSizeUnitType);
			return resultFragment;
		}

		/// <summary>
		/// Returns at once on success. A failure to resolve the host is reported as a missing
		/// internet connection. WithoutSign lets the user retry through withoutSignHandler or
		/// cancel. Other errors go to the string overload with the mapped response handler.
		/// </summary>
		private void ShowError(Simple result, Func<Task> withoutSignHandler, (BaseModalFragment, string)? fragmentToShowData)
		{
			if (result.Status)
			{
				return;
			}

			if (result.Exception != null)
			{
				LogManager.LogError(LogTag, result.Exception.ToString());
				if (result.Exception is CurlTLSException curlTlsExc && curlTlsExc.CurlCode == BaseCurlTLS.CURLcode.CURLE_COULDNT_RESOLVE_HOST)
				{
					result.Error = "Отсутствует интернет-соединение";
				}
			}

			var action = result.Action;
			if (action == ResponseAction.WithoutSign)
			{
				var alertFr = new DecisionResultDialogFragment();
				alertFr.Configure(null, null, false, (GetText(Resource.String.without_sign), withoutSignHandler), (GetText(Resource.String.cancel), null));
				alertFr.SetText(result.Error);
				ShowDialogFragment(alertFr);
			}
			else
			{
				// обработка обычных ошибок с кнопкой закрытия

				var actionHandler = GetResponseHandler(action);
				ShowError(result.Error, actionHandler, fragmentToShowData);
			}
		}

		/// <summary>
		/// After the error dialog hides, the response action runs first. The form that produced the
		/// decision is then shown again under its tag, so the user can correct it and retry.
		/// </summary>
		private void ShowError(string errorText, Func<Task> actionAfterHiding, (BaseModalFragment, string)? fragmentToShowData)
		{
			var errorFr = new DecisionResultDialogFragment();
			errorFr.SetText("Ошибка:\n" + errorText);
			errorFr.WasHidden += async (_, __) =>
			{
				if (actionAfterHiding != null)
				{
					await actionAfterHiding();
				}
				if (fragmentToShowData != null)
				{
					ShowDialogFragment(fragmentToShowData.Value.Item1, fragmentToShowData.Value.Item2);
				}
			};
			ShowDialogFragment(errorFr);
		}

		/// <summary>
		/// The coloured span starts where the folder line starts and covers the icon, one space and
		/// the folder name. So its end is textMain.Length + blueBox.Length + 1 +
		/// targetFolderName.Length.
		/// </summary>
		private void ShowDocMovedMessage(string docNumber)
		{
			const string targetFolderName = "Рассмотренные";
			const string blueBox = "\uDBC0\uDE16";

			var textMain = $"Документ №{docNumber} перемещен в папку\n";
			var text = $"{textMain}{blueBox} {targetFolderName}";
			var targetFolderStartIndex = textMain.Length;
			var targetFolderEndIndex = textMain.Length + blueBox.Length  + 1 + targetFolderName.Length;
			var textFormatted = new SpannableString(text);
			textFormatted.SetSpan(new ForegroundColorSpan(GetColor(Resource.Color.blue_v3, null)), targetFolderStartIndex, targetFolderEndIndex, SpanTypes.ExclusiveExclusive);

			var decor = Activity.Window.DecorView.FindViewById(Android.Resource.Id.Content) as ViewGroup;

			var snackbar = CustomSnackbar.NewInstance(decor)
				.SetIcon(Resource.Drawable.ic_swipe_left)
				.SetTextFormatted(textFormatted)
				.SetButton((Context.GetText(Resource.String.open), null))
				.SetDuration((int)TimeSpan.FromSeconds(15).TotalMilliseconds);

			if (ViewUtil.IsVisible(decisionView))
			{
				snackbar.SetAdditionalBottomMargin(decisionView.HeaderH - decisionView.ShadowOffset);
			}

			snackbar.Show();
		}

		/// <summary>
		/// The dialog's base font is bold, and the span over the whole title switches it to
		/// regular.
		/// </summary>
		private void ShowDocForwardedMessage(string title, Func<Task> actionAfterHiding)
		{
			var styledTitle = new SpannableString(title);
			styledTitle.SetSpan(new CustomTypefaceSpan(Font.Regular), 0, title.Length, SpanTypes.ExclusiveExclusive);

			var stateFr = GetResultDialog(
				iconId: Resource.Drawable.ic_forwarded,
				textFont: Font.Bold,
				textSize: 18,
				textSizeUnitType: ComplexUnitType.Sp);
			stateFr.SetTextFormatted(styledTitle);
			stateFr.WasHidden += async (_, __) =>
			{
				if (actionAfterHiding != null)
				{
					await actionAfterHiding();
				}
			};
			ShowDialogFragment(stateFr);
			stateFr.AutoHide(TimeSpan.FromSeconds(0.5)).DoNotAwait();
		}

		/// <summary>
		/// Only GoBack, GoNext and Refresh map to handlers. Any other value gives null, and callers
		/// then do nothing after their dialog.
		/// </summary>
		private Func<Task> GetResponseHandler(ResponseAction action)
		{
			Func<Task> responseHandler;
			switch (action)
			{
				case ResponseAction.GoBack:
					responseHandler = GoBackTask;
					break;
				case ResponseAction.GoNext:
					responseHandler = GoNext;
					break;
				case ResponseAction.Refresh:
					responseHandler = Refresh;
					break;
				default:
					responseHandler = null;
					break;
			}
			return responseHandler;
		}

		/// <summary>
		/// Returns null when signing is turned off in settings. Otherwise it returns the key
		/// algorithm of the installed certificate, or throws when none is installed.
		/// </summary>
		private string GetSignAlgorithmOrThrow()
		{
			if (Settings.Instance.Eds)
			{
				if (SignNative.HasCert)
				{
					var x509Cert = new System.Security.Cryptography.X509Certificates.X509Certificate(SignNative.Certificate.GetEncoded());
					return x509Cert.GetKeyAlgorithm();
				}
				else
				{
					throw new Exception("Отсутствует сертификат для подписи");
				}
			}

			return null;
		}

		/// <summary>
		/// With signing off, the object is left unchanged. With signing on, the certificate must be
		/// present and inside its validity window. Only then are the data to sign fetched from the
		/// server, and each item is signed with the configured container alias and given its
		/// signature.
		/// </summary>
		private async Task SignOrThrow(Func<Task<List<DigitalSignInput>>> getSignDataTask, IDigitalSignList digitalSignObj)
		{
			if (Settings.Instance.Eds)
			{
				if (SignNative.HasCert)
				{
					if (IsCertExpired(SignNative.SpecialCertInfo))
					{
						throw new Exception("Срок действия сертификата уже истек или еще не наступил.");
					}

					var dataList = await getSignDataTask();
					foreach (var data in dataList)
					{
						PhoneBookSigner.Sign(Settings.Instance.SignCryptoContainerAlias, data.Data, data.IsHash, out string signValue);
						data.Sign = signValue;
					}

					digitalSignObj.DigitalSignList = dataList;
				}
				else
				{
					throw new Exception("Отсутствует сертификат для подписи");
				}
			}
		}

		private void RemoveSignature(IDigitalSignList digitalSignObj)
		{
			digitalSignObj.DigitalSignList = null;
		}

		private void OnDocumentActionTaken()
		{
			DocumentFoldersFragment.RequestUpdate();
			DocumentActionTaken?.Invoke(this, DocumentServerId);
		}

		/// <summary>
		/// A loader stays on screen during the call. The compact presentation is saved first when
		/// members are given, then the decision is signed or stripped of signatures. Any exception
		/// becomes a failed result with its message, and the loader is dismissed on both paths.
		/// </summary>
		private async Task<Simple> SendCsdrDecision(UserDecision decision, List<CsdrCompactPresentationMemberInput> cpMembers, bool withSign)
		{
			var loaderDialogFr = new DecisionLoaderDialogFragment();
			ShowDialogFragment(loaderDialogFr);
			Simple result;
			try
			{
				if (cpMembers != null && cpMembers.Any())
				{
					await dataManager.DocumentsSynchronization.SetCompactPresentation(new CsdrCompactPresentationInput
					{
						DocumentId = DocumentServerId,
						Members = cpMembers
					}, DocumentContext);
				}

				if (withSign)
				{
					decision.SignAlgorithm = GetSignAlgorithmOrThrow();
					await SignOrThrow(() => dataManager.DocumentsSynchronization.GetCsdrDecisionSignData(decision, DocumentContext), decision);
				}
				else
				{
					decision.SignAlgorithm = null;
					RemoveSignature(decision);
				}

				result = await dataManager.DocumentsSynchronization.CsdrMakeDecision(decision, DocumentContext);
			}
			catch (Exception e)
			{
				result = new Simple { Status = false, Exception = e, Error = e.Message };
			}
			SafeDismiss(loaderDialogFr);
			return result;
		}

		/// <summary>
		/// CSDR approval is always sent unsigned. On failure the caller's form, if any, is shown
		/// again after the error.
		/// </summary>
		private async Task ApproveCsdr(UserDecision decision, (BaseModalFragment, string)? fragmentToShowData)
		{
			var result = await SendCsdrDecision(decision, null, false);
			Func<Task> responseHandler = GetResponseHandler(result.Action);

			if (result.Status)
			{
				OnDocumentActionTaken();
				ShowResult(Resource.Drawable.state_decision_approved, "Проект утвержден", responseHandler);
			}
			else
			{
				ShowError(result.Error, responseHandler, fragmentToShowData);
			}
		}

		/// <summary>
		/// A missing certificate info counts as not expired. Otherwise the current time must lie
		/// between NotBefore and NotAfter.
		/// </summary>
		private bool IsCertExpired(MyCertInfo certInfo)
		{
			return certInfo != null && (certInfo.NotAfter < DateTime.Now || certInfo.NotBefore > DateTime.Now);
		}

		private void ReportActionEvent(string action)
		{
			var evName = $"Нажата кнопка \"{action}\"";
			LogManager.LogTrace(LogTag, evName);
			YandexMetrica.Implementation.ReportEvent(evName, "id документа", DocumentServerId);
		}

		/// <summary>
		/// Shows an alert and returns false when signing is off, with a button to crypto settings,
		/// or when no certificate is installed.
		/// </summary>
		private bool CanAcceptWithEDS()
		{
			if (!Settings.Instance.Eds)
			{
				LogManager.LogTrace(LogTag, "Document must be signed with EDS, but EDS disabled.");
				MainActivity.Alert(
					Resource.String.pls_set_up_eds,
					Resource.String.document_requires_eds_to_sign_pls_enable_eds,
					Resource.String.enabled,
					Resource.String.cancel,
					() =>
					{
						LogManager.LogTrace(LogTag, "Open crypto settings.");
						MainActivity.AddFragment(CryptoSettingsFragment.NewInstance());
					}, null, true);
				return false;
			}

			if (!SignNative.HasCert)
			{
				LogManager.LogTrace(LogTag, "Document must be signed with EDS, but EDS missing.");
				MainActivity.Alert(
					GetText(Resource.String.pls_set_up_eds),
					GetText(Resource.String.document_requires_eds_to_sign_to_install_eds), GetText(Resource.String.cancel),
					true, null);
				return false;
			}

			return true;
		}

		#endregion

		#region Decision Events

		/// <summary>
		/// Keeps the peek height and list padding in step with a header whose height changed while
		/// the panel is visible.
		/// </summary>
		private void DecisionView_HeaderHeightChanged(object sender, EventArgs e)
		{
			if (!ViewUtil.IsVisible(decisionView))
			{
				return;
			}

			var peekHeight = decisionView.HeaderH;
			decisionBehavior.PeekHeight = peekHeight;
			contentLayout.SetPadding(0, 0, 0, peekHeight - decisionView.ShadowOffset);
		}

		/// <summary>
		/// Sends the decision directly, without a form. A server-side failure offers a dialog
		/// button that runs the mapped response action. An exception before the server answered
		/// gets the plain error dialog instead.
		/// </summary>
		private async void DecisionView_TakeToWorkClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Принять в работу");
			var loaderDialogFr = new DecisionLoaderDialogFragment();
			ShowDialogFragment(loaderDialogFr);
			Simple result;
			bool tryAgainAvailable;
			try
			{
				var decision = new UserDecision
				{
					Action = DocumentAction.TakeToWork,
					DocumentId = document.ServerId,
					MemberId = GetActionMemberId(csdrList, DocumentAction.TakeToWork),
				};
				result = await dataManager.DocumentsSynchronization.CsdrMakeDecision(decision, DocumentContext);
				tryAgainAvailable = true;
			}
			catch (Exception e1)
			{
				result = new Simple { Status = false, Exception = e1, Error = e1.Message };
				tryAgainAvailable = false;
			}
			SafeDismiss(loaderDialogFr);

			var responseHandler = GetResponseHandler(result.Action);

			if (result.Status)
			{
				responseHandler?.Invoke();
			}
			else
			{
				if (tryAgainAvailable)
				{
					var alertFr = new DecisionResultDialogFragment();
					alertFr.Configure(null, null, false, (GetText(Resource.String.again), responseHandler));
					alertFr.SetText(result.Error);
					ShowDialogFragment(alertFr);
					return;
				}

				ShowError(result.Error, responseHandler, null);
			}
		}

		private void DecisionView_ApproveCsdrClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Утвердить проект перенаправления");
			CollapseDecisionChooseDialog();

			var decision = new UserDecision
			{
				Action = DocumentAction.Approve,
				DocumentId = document.ServerId,
				MemberId = GetActionMemberId(csdrList, DocumentAction.Approve),
			};

			ApproveCsdr(decision, null).DoNotAwait();
		}

		private void DecisionView_EditCsdrClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Редактировать проект перенаправления");
			CollapseDecisionChooseDialog();

			// The form is built once, from the member holding ApproveWithRevision, including its
			// comment, children and deadline. Later opens reuse it with whatever the user has
			// entered.
			if (editCsdrFr == null)
			{
				var m = GetActionMember(csdrList, DocumentAction.ApproveWithRevision);
				var memberId = m.Id;
				var comment = m.DecisionComment;
				var members = m.Children;
				var deadlineDate = GetMemberDeadlineDate(m);
				editCsdrFr = ForwardCsdrFragment.CreateForEditing(document, memberId, members, comment, deadlineDate);
				editCsdrFr.DocumentContext = DocumentContext;
				editCsdrFr.ActionButtonClicked += (s, a) =>
				{
					var forwardFr = editCsdrFr;
					var decision = forwardFr.GetDecision();
					ApproveCsdr(decision, (forwardFr, makeDecisionDialogTag)).DoNotAwait();
				};
			}

			ShowDialogFragment(editCsdrFr, makeDecisionDialogTag);
		}

		private void DecisionView_AcceptClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Согласовать");
			CollapseDecisionChooseDialog();

			var member = GetActionMember(csdrList, DocumentAction.Agree);
			// A member that requires a signature cannot accept unless signing is set up, and
			// CanAcceptWithEDS has already told the user what is missing.
			if (member.MandatorySign && !CanAcceptWithEDS())
			{
				return;
			}

			if (csdrAcceptFr == null)
			{
				csdrAcceptFr = CsdrAcceptFragment.NewInstance(document, member.Id);
				csdrAcceptFr.ActionButtonClicked += (s, a) =>
				{
					SendAcceptCsdr(csdrAcceptFr.GetDecision(), csdrAcceptFr.GetCompactPresentationMembers(), true).DoNotAwait();
				};
			}

			// The CSDR list is handed over on every open, so a reused form reflects the list from
			// the latest load.
			csdrAcceptFr.SetCsdrList(csdrList);
			ShowDialogFragment(csdrAcceptFr, makeDecisionDialogTag);
		}

		/// <summary>
		/// Sent signed first. The error dialog's without-sign option calls this method again with
		/// signing off and then reopens the accept form.
		/// </summary>
		private async Task SendAcceptCsdr(UserDecision decision, List<CsdrCompactPresentationMemberInput> cpMembers, bool withSign)
		{
			var result = await SendCsdrDecision(decision, cpMembers, withSign);

			if (!result.Status)
			{
				ShowError(result, () => SendAcceptCsdr(decision, cpMembers, false), (csdrAcceptFr, makeDecisionDialogTag));
				return;
			}

			OnDocumentActionTaken();
			ShowResult(Resource.Drawable.state_decision_approved, "Документ согласован", GetResponseHandler(result.Action));
		}

		private void DecisionView_ExecuteClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Исполнить");
			CollapseDecisionChooseDialog();

			if (executeFr == null)
			{
				// The form is tied to the resolution that allows ExecutionMarkCreate, or to none
				// when no such resolution exists.
				executeFr = ExecuteFragment.NewInstance(document, GetActionResolutionServerId(resolutions, DocumentAction.ExecutionMarkCreate));
				executeFr.ActionButtonClicked += (s, a) =>
				{
					SendExecutionMark(executeFr.GetDecision(), true).DoNotAwait();
				};
			}

			ShowDialogFragment(executeFr, makeDecisionDialogTag);
		}

		private void DecisionView_ForwardCsdrClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Перенаправить");
			CollapseDecisionChooseDialog();

			// The member and deadline are looked up on each click, but a cached form keeps the
			// values captured when it was first created.
			var forwardMember = GetActionMember(csdrList, DocumentAction.Forward); 
			var deadlineDate = GetMemberDeadlineDate(forwardMember);

			// On first use the user picks the new executor through search, and only then is the
			// forwarding form created and cached. Later clicks reopen that form directly.
			if (forwardCsdrFr == null)
			{
				var searchFr = ProfileSearchFragment.NewInstance(GetText(Resource.String.select_csdr_executor_title),
					QuickUserList.CsdrMember, null, true, documentContext: DocumentContext);

				searchFr.UserSelected += (s, user) =>
				{
					forwardCsdrFr = ForwardCsdrFragment.CreateForForwarding(document, forwardMember.Id, user, deadlineDate);
					forwardCsdrFr.DocumentContext = DocumentContext;
					forwardCsdrFr.ActionButtonClicked += async (a, c) =>
					{
						var decision = forwardCsdrFr.GetDecision();
						var result = await SendCsdrDecision(decision, null, false);
						var responseHandler = GetResponseHandler(result.Action);

						if (!result.Status)
						{
							ShowError(result.Error, responseHandler, (forwardCsdrFr, makeDecisionDialogTag));
							return;
						}

						OnDocumentActionTaken();
						ShowDocForwardedMessage("Документ перенаправлен", responseHandler);
					};

					ShowDialogFragment(forwardCsdrFr, makeDecisionDialogTag);
				};

				ShowDialogFragment(searchFr, nameof(ProfileSearchFragment));
			}
			else
			{
				ShowDialogFragment(forwardCsdrFr, makeDecisionDialogTag);
			}
		}

		/// <summary>
		/// A project resolution is approved directly. Otherwise it must be the user's own CSDR
		/// resolution: with one project under review it is approved at once, and with several the
		/// user picks one.
		/// </summary>
		private void DecisionView_ApproveResolutionClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Утвердить проект резолюции");
			CollapseDecisionChooseDialog();

			var resolution = GetActionResolution(resolutions, DocumentAction.ResolutionApprove);
			if (resolution == null)
			{
				LogManager.LogInfo(LogTag, $"Resolution for action not found");
				return;
			}

			if (resolution.Type == ResolutionType.PROJECT)
			{
				ApproveResolution(resolution).DoNotAwait();
				return;
			}

			if (!DocUtils.IsMyCsdr(resolution))
			{
				LogManager.LogInfo(LogTag, $"Resolution for action isn't my csdr");
				return;
			}

			var projects = DocUtils.GetCsdrProjectsForMyConsideration(resolutions, resolution.ServerId).ToList();
			switch (projects.Count)
			{
				case 0:
					LogManager.LogInfo(LogTag, $"There are no projects for my consideration");
					break;
				case 1:
					ApproveResolution(projects.First()).DoNotAwait();
					break;
				default:
					var chooseFr = ChooseProjectFragment.NewInstance(projects, "Утвердить");
					chooseFr.Choosed += (s, project) =>
					{
						ApproveResolution(project).DoNotAwait();
					};
					ShowDialogFragment(chooseFr, makeDecisionDialogTag);
					break;
			}
		}

		private void DecisionView_EditResolutionClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Утвердить проект резолюции с доработкой");
			CollapseDecisionChooseDialog();

			var resolution = GetActionResolution(resolutions, DocumentAction.ResolutionApproveWithRevision);
			if (resolution == null)
			{
				LogManager.LogInfo(LogTag, $"Resolution for action not found");
				return;
			}

			if (resolution.Type == ResolutionType.PROJECT)
			{
				ApproveResolutionWithRevision(resolution, "Редактирование\nпроекта");
				return;
			}

			if (!DocUtils.IsMyCsdr(resolution))
			{
				LogManager.LogInfo(LogTag, $"Resolution for action isn't my csdr");
				return;
			}

			var projects = DocUtils.GetCsdrProjectsForMyConsideration(resolutions, resolution.ServerId).ToList();
			switch (projects.Count)
			{
				case 0:
					LogManager.LogInfo(LogTag, $"There are no projects for my consideration");
					break;
				case 1:
					ApproveResolutionWithRevision(projects[0], "Редактирование\nпроекта №1");
					break;
				default:
					var chooseCsdrFr = ChooseProjectFragment.NewInstance(projects, "Продолжить");
					chooseCsdrFr.Choosed += (s, project) =>
					{
						// The title number is the project's 1-based position in the list, so the
						// second project is titled with №2.
						ApproveResolutionWithRevision(project, $"Редактирование\nпроекта №{projects.IndexOf(project) + 1}");
					};
					ShowDialogFragment(chooseCsdrFr, makeDecisionDialogTag);
					break;
			}
		}

		private void DecisionView_ForwardResolutionClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Отписать документ");
			CollapseDecisionChooseDialog();

			// With more than one question for the user, the form opens pre-filled with one order
			// per question. Otherwise the user picks executors first. A cached form is reopened as
			// it was left.
			var resolution = GetActionResolution(resolutions, DocumentAction.ResolutionCreate);
			var myOgQuestions = DocUtils.GetMyOgQuestions(resolution);

			if (forwardResolutionFr == null)
			{
				if (myOgQuestions.Count > 1)
				{
					ForwardResolutionMultipleOg(resolution, myOgQuestions);
				}
				else
				{
					ForwardResolutionSingleOg(resolution, myOgQuestions.FirstOrDefault());
				}
			}
			else
			{
				ShowDialogFragment(forwardResolutionFr, makeDecisionDialogTag);
			}
		}

		private void DecisionView_CreateOrderClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Обсудить в модуле «Задания»");
			CollapseDecisionChooseDialog();

			var fragment = OrderCreationFragment.NewInstance(document, DocumentContext);
			// Saving the order sends it, and a successful send reloads this document.
			fragment.SaveOrder += (_, order) => SendOrder(order).DoNotAwait();

			AddFragment(fragment);
		}

		private void DecisionView_ReturnToInitiatorClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Вернуть инициатору");
			CollapseDecisionChooseDialog();

			var memberId = GetActionMemberId(csdrList, DocumentAction.Refuse);
			if (returnToInitiatorFr == null)
			{
				returnToInitiatorFr = ReturnToInitiatorFragment.NewInstance(document, memberId);
				returnToInitiatorFr.ActionButtonClicked += (s, e) =>
				{
					SendReturnToInitiator(returnToInitiatorFr.GetDecision(), true).DoNotAwait();
				};
			}

			ShowDialogFragment(returnToInitiatorFr, makeDecisionDialogTag);
		}

		private void DecisionView_ForwardProjectsClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Перенаправить проекты резолюций");
			CollapseDecisionChooseDialog();

			var parentResolution = GetActionResolution(resolutions, DocumentAction.ResolutionForward);
			if (parentResolution == null)
			{
				LogManager.LogInfo(LogTag, $"Resolution for action not found");
				return;
			}

			if (!DocUtils.IsMyCsdr(parentResolution))
			{
				LogManager.LogInfo(LogTag, $"Resolution for action isn't my csdr");
				return;
			}

			// Projects are gathered on each click, but a cached form keeps the user, parent and
			// projects it was created with.
			var projects = DocUtils.GetCsdrProjects(resolutions, parentResolution.ServerId).ToList();

			if (forwardProjectsFr == null)
			{
				var searchFr = ProfileSearchFragment.NewInstance(GetText(Resource.String.resolver_search_title), QuickUserList.ResolutionExecutor, null, false,
					documentContext: DocumentContext);

				searchFr.UserSelected += (s, user) =>
				{
					forwardProjectsFr = ForwardProjectsFragment.NewInstance();
					forwardProjectsFr.DocumentContext = DocumentContext;
					forwardProjectsFr.ActionButtonClicked += (a, c) =>
					{
						var forwardFr = a as ForwardProjectsFragment;
						var decision = forwardFr.GetDecision();
						SaveResolution(decision, true, (forwardFr, makeDecisionDialogTag), "Документ перенаправлен").DoNotAwait();
					};
					forwardProjectsFr.SetData(document, user, parentResolution, projects);
					ShowDialogFragment(forwardProjectsFr, makeDecisionDialogTag);
				};

				ShowDialogFragment(searchFr, nameof(ProfileSearchFragment));
			}
			else
			{
				ShowDialogFragment(forwardProjectsFr, makeDecisionDialogTag);
			}
		}

		private void DecisionView_EditDocumentClicked(object sender, EventArgs e)
		{
			ReportActionEvent("Редактировать документ");
			CollapseDecisionChooseDialog();

			var fragment = DocCreationFragment.NewInstance(document);
			// After the document is edited, the folders are notified and the screen moves on as
			// after any other decision.
			fragment.DocCreated += async (_, _) =>
			{
				OnDocumentActionTaken();
				await GoNext();
			};
			MainActivity.AddFragment(fragment);
		}

		#endregion

		#region Decision actions

		/// <summary>
		/// Approving a project creates an APPROVED resolution whose parent is the project, with the
		/// project's author, behalf user, orders and order groups. The project ID is passed both as
		/// ParentId and as the project to approve.
		/// </summary>
		private Task ApproveResolution(Resolution resolution)
		{
			var resolutionInput = new ResolutionInput
			{
				ParentId = resolution.ServerId,
				DocumentId = document.ServerId,
				AuthorId = resolution.Author.ServerId,
				BehalfId = resolution.BehalfUser?.ServerId,
				Type = ResolutionType.APPROVED,
				Orders = resolution.GetResolutionOrderInputs().ToList(),
				OrderGroups = resolution.GetResolutionOrderGroups(),
			};
			return ApproveResolution(resolutionInput, resolutionInput.ParentId, true, null);
		}

		/// <summary>
		/// One edit form is shared by every project. Its title and data are replaced before each
		/// show, so only the form instance is reused.
		/// </summary>
		private void ApproveResolutionWithRevision(Resolution resolution, string customTitle = null)
		{
			if (editResolutionFr == null)
			{
				editResolutionFr = CreateForwardResolutionFr();
			}

			editResolutionFr.SetCustomTitle(customTitle);
			editResolutionFr.SetData(document, resolution.ServerId, resolution.ParentId, resolution.Type, ForwardResolutionFragment.Mode.EditAndApprove);
			ShowDialogFragment(editResolutionFr, makeDecisionDialogTag);
		}

		/// <summary>
		/// On success a ForwardResolutionFragment form has its data cleared so it opens empty next
		/// time. On failure the error dialog can retry the same input unsigned and then reopens the
		/// form.
		/// </summary>
		private async Task ApproveResolution(ResolutionInput resolutionInput, string projectId, bool withSign, (BaseModalFragment, string)? fragmentToShowData)
		{
			var loaderDialogFr = new DecisionLoaderDialogFragment();
			ShowDialogFragment(loaderDialogFr);
			Simple result;

			try
			{
				if (withSign)
				{
					await SignOrThrow(() => dataManager.DocumentsSynchronization.ResolutionSignData(resolutionInput, DocumentContext), resolutionInput);
				}
				else
				{
					RemoveSignature(resolutionInput);
				}

				var res = await dataManager.DocumentsSynchronization.ApproveResolution(resolutionInput, projectId, DocumentContext);
				result = res;
			}
			catch (Exception e)
			{
				result = new Simple { Status = false, Exception = e, Error = e.Message };
			}
			SafeDismiss(loaderDialogFr);

			if (result.Status)
			{
				if (fragmentToShowData?.Item1 is ForwardResolutionFragment fr)
				{
					fr.ClearData();
				}
			}
			else
			{
				ShowError(result, () => ApproveResolution(resolutionInput, projectId, false, fragmentToShowData), fragmentToShowData);
				return;
			}

			OnDocumentActionTaken();
			// The response action is looked up only after the result dialog hides, so a null
			// mapping simply does nothing.
			ShowResult(Resource.Drawable.state_decision_approved, "Резолюция утверждена", () => GetResponseHandler(result.Action)?.Invoke());
		}

		/// <summary>
		/// Works like approval but saves the resolution. Without a message, the response action
		/// runs directly with no dialog.
		/// </summary>
		private async Task SaveResolution(ResolutionInput resolutionInput, bool withSign, (BaseModalFragment, string)? fragmentToShowData, string message)
		{
			var loaderDialogFr = new DecisionLoaderDialogFragment();
			ShowDialogFragment(loaderDialogFr);
			Simple result;

			try
			{
				if (withSign)
				{
					await SignOrThrow(() => dataManager.DocumentsSynchronization.ResolutionSignData(resolutionInput, DocumentContext), resolutionInput);
				}
				else
				{
					RemoveSignature(resolutionInput);
				}
				result = await dataManager.DocumentsSynchronization.SaveResolution(resolutionInput, DocumentContext);
			}
			catch (Exception e)
			{
				result = new Simple { Status = false, Exception = e, Error = e.Message };
			}
			SafeDismiss(loaderDialogFr);

			if (result.Status)
			{
				if (fragmentToShowData?.Item1 is ForwardResolutionFragment fr)
				{
					fr.ClearData();
				}
			}
			else
			{
				ShowError(result, () => SaveResolution(resolutionInput, false, fragmentToShowData, message), fragmentToShowData);
				return;
			}

			OnDocumentActionTaken();
			var responseHandler = GetResponseHandler(result.Action);
			if (string.IsNullOrEmpty(message))
			{
				responseHandler?.Invoke();
			}
			else
			{
				ShowDocForwardedMessage(message, responseHandler);
			}
		}

		/// <summary>
		/// Отправка исполнения
		/// </summary>
		/// <param name="withSign">Нужно ли подписывать отправку</param>
		private async Task SendExecutionMark(ExecutionMarkInput executionMark, bool withSign)
		{
			var loaderDialogFr = new DecisionLoaderDialogFragment();
			ShowDialogFragment(loaderDialogFr);
			Simple result;
			try
			{
				if (withSign)
				{
					await SignOrThrow(() => dataManager.DocumentsSynchronization.GetExecutionMarkSignData(executionMark, DocumentContext), executionMark);
				}
				else
				{
					RemoveSignature(executionMark);
				}
				result = await dataManager.DocumentsSynchronization.SaveExecutionMark(executionMark, DocumentContext);
			}
			catch (Exception e)
			{
				result = new Simple { Status = false, Exception = e, Error = e.Message };
			}
			SafeDismiss(loaderDialogFr);

			var responseHandler = GetResponseHandler(result.Action);
			if (!result.Status)
			{
				ShowError(result, () => SendExecutionMark(executionMark, false), (executeFr, makeDecisionDialogTag));
				return;
			}

			// An interim execution mark does not notify the folders or raise DocumentActionTaken,
			// and its result dialog uses different text.
			if (!executionMark.IsInterim)
			{
				OnDocumentActionTaken();
			}

			ShowResult(Resource.Drawable.state_decision_approved, executionMark.IsInterim ? "Установлено промежуточное исполнение" : "Документ исполнен", responseHandler);
		}

		/// <summary>
		/// A failed send offers an alert whose retry calls this method again, as many times as the
		/// user chooses.
		/// </summary>
		private async Task SendOrder(Order order)
		{
			var success = await OrderSender.Instance.Send(order);
			if (success)
			{
				SetNeedsUpdateData();
			}
			else
			{
				Alert(GetText(Resource.String.create_order_failed_alert_title), GetText(Resource.String.create_order_failed_alert_msg), GetText(Resource.String.try_again), GetText(Resource.String.cancel), () => SendOrder(order).DoNotAwait());
			}
		}

		private async Task SendReturnToInitiator(UserDecision decision, bool withSign)
		{
			var result = await SendCsdrDecision(decision, null, withSign);
			if (!result.Status)
			{
				ShowError(result, () => SendReturnToInitiator(decision, false), (returnToInitiatorFr, makeDecisionDialogTag));
				return;
			}

			OnDocumentActionTaken();
			ShowResult(Resource.Drawable.state_decision_approved_with_revision, "Документ возвращен инициатору", GetResponseHandler(result.Action));
		}

		/// <summary>
		/// A null Dialog means the loader was never shown or is already gone. Any exception from
		/// Dismiss is logged as a warning so that the result handling after it still runs.
		/// </summary>
		private void SafeDismiss(AndroidX.Fragment.App.DialogFragment dialogFragment)
		{
			try
			{
				if (dialogFragment.Dialog == null)
				{
					return;
				}
				dialogFragment.Dismiss();
			}
			catch (Exception ex)
			{
				LogManager.LogWarning(LogTag, ex.ToString());
			}
		}

		/// <summary>
		/// One order with no executors is added per question, and the form shows type controls so
		/// the user can fill them in.
		/// </summary>
		private void ForwardResolutionMultipleOg(Resolution parentResolution, List<OgQuestion> ogQuestions)
		{
			forwardResolutionFr = CreateForwardResolutionFr();
			forwardResolutionFr.HasTypeControls = true;
			forwardResolutionFr.OgQuestions = ogQuestions;

			foreach (var ogQuestion in ogQuestions)
			{
				var order = new ResolutionOrder
				{
					OgQuestion = ogQuestion,
					Executors = new List<ResolutionTo>()
				};
				forwardResolutionFr.AddInitialOrder(order);
			}
			forwardResolutionFr.SetData(document, null, parentResolution?.ServerId, ResolutionType.FORWARD, ForwardResolutionFragment.Mode.Forward);
			ShowDialogFragment(forwardResolutionFr, makeDecisionDialogTag);
		}

		/// <summary>
		/// The search opens with multi-select, its search value seeded with the current user's ID
		/// from the saved QR auth reply. Next builds a single order from all selected users and
		/// opens a new forwarding form with it.
		/// </summary>
		private void ForwardResolutionSingleOg(Resolution parentResolution, OgQuestion ogQuestion)
		{
			string title = GetText(Resource.String.add_executors_title);
			QuickUserList contentLoad = QuickUserList.ResolutionExecutor;
			var authReply = QrAuthReply.Load();
			string lsearch = authReply?.UserId?.ToString();
			var searchFr = ProfileSearchFragment.NewInstance(title, contentLoad, lsearch, false, documentContext: DocumentContext);
			searchFr.CanNextBtnBeVisible = true;
			searchFr.MultiSelect = true;
			searchFr.Title = "Исполнитель";
			searchFr.NextClicked += (s, ea) =>
			{
				var order = new ResolutionOrder
				{
					OgQuestion = ogQuestion,
					Executors = new List<ResolutionTo>()
				};
				foreach (var user in searchFr.GetMultiSelectedUsers())
				{
					order.Executors.Add(new ResolutionTo
					{
						User = user.ToDocumentUser()
					});
				}
				forwardResolutionFr = CreateForwardResolutionFr();
				forwardResolutionFr.HasTypeControls = true;
				forwardResolutionFr.AddInitialOrder(order);
				forwardResolutionFr.SetData(document, null, parentResolution?.ServerId, ResolutionType.FORWARD, ForwardResolutionFragment.Mode.Forward);
				ShowDialogFragment(forwardResolutionFr, makeDecisionDialogTag);
			};
			ShowDialogFragment(searchFr);
		}

		#endregion

		#region IBottomSheetListener impl

		/// <summary>
		/// Any slide offset above zero means the sheet is above its collapsed position, so the body
		/// is made visible while dragging.
		/// </summary>
		public void OnBottomSheetSlide(View bottomSheet, float newState)
		{
			if (bottomSheet is DecisionChooseDialogView dialogView)
			{
				dialogView.SetBodyVisibility(newState > 0f);
			}
		}

		public void OnBottomSheetStateChanged(View bottomSheet, int newState)
		{
		}

		#endregion

		#region Activity helpers

		/// <summary>
		/// Null when the fragment is detached or hosted by another activity type. The helpers below
		/// log a stack trace and skip the call in that case.
		/// </summary>
		private MainActivity MainActivity => Activity as MainActivity;

		private void ShowDialogFragment(AndroidX.Fragment.App.DialogFragment dialogFragment, string tag = "alertDialog")
		{
			if (MainActivity == null)
			{
				var stackTrace = new System.Diagnostics.StackTrace().ToString().TrimStart();
				LogManager.LogWarning(LogTag, $"Unable to show dialog fragment (Activity is null) {stackTrace}");
				return;
			}

			MainActivity.ShowDialogFragment(dialogFragment, tag);
		}

		private void AddFragment(AndroidX.Fragment.App.Fragment frag)
		{
			if (MainActivity == null)
			{
				var stackTrace = new System.Diagnostics.StackTrace().ToString().TrimStart();
				LogManager.LogWarning(LogTag, $"Unable to add fragment (Activity is null) {stackTrace}");
				return;
			}

			MainActivity.AddFragment(frag, null);
		}

		private void Alert(string title, string mes, string positiveBtn, string negativeBtn, Action positiveAction, Action negativeAction = null)
		{
			if (MainActivity == null)
			{
				var stackTrace = new System.Diagnostics.StackTrace().ToString().TrimStart();
				LogManager.LogWarning(LogTag, $"Unable to show alert dialog (Activity is null) {stackTrace}");
				return;
			}

			MainActivity.Alert(title, mes, positiveBtn, negativeBtn, positiveAction, negativeAction, true);
		}

		/// <summary>
		/// Going back reuses the activity's back handling, so it pops exactly what a back press
		/// would.
		/// </summary>
		private void GoBack()
		{
			if (Activity == null)
			{
				var stackTrace = new System.Diagnostics.StackTrace().ToString().TrimStart();
				LogManager.LogWarning(LogTag, $"Unable to back to previous fragment (Activity is null) {stackTrace}");
				return;
			}

			Activity.OnBackPressed();
		}

		private void BackToRootFragment()
		{
			if (MainActivity == null)
			{
				var stackTrace = new System.Diagnostics.StackTrace().ToString().TrimStart();
				LogManager.LogWarning(LogTag, $"Unable to back to root fragment (Activity is null) {stackTrace}");
				return;
			}

			MainActivity.BackToRootFragment();
		}

		#endregion

		#region UI - анимация переключателя текст/pdf

		/// <summary>
		/// Does nothing if a timer already exists, if text mode is active, or if this document is
		/// recorded or the 5-document limit is reached. The timer is one-shot; its Elapsed handler
		/// restarts it.
		/// </summary>
		private void StartTextModeSwitcherAnimationIfNeeded()
		{
			// Уже запущена анимация
			if (textModeSwitcherAnimTimer != null)
			{
				return;
			}
			if (Adapter.IsRecognizedMode)
			{
				return;
			}

			// Лимит показов, не показываем анимацию
			var textModeSwitcherAnimDocIds = Settings.Instance.TextModeAnimationDocIds ?? new System.Collections.ObjectModel.Collection<string>();
			if (textModeSwitcherAnimDocIds.Count >= textModeSwitchesCountingLimit ||
				textModeSwitcherAnimDocIds.Contains(DocumentServerId))
			{
				return;
			}

			textModeSwitcherAnimTimer = new System.Timers.Timer
			{
				Interval = textSegmentAnimStartOffset,
				AutoReset = false
			};
			textModeSwitcherAnimTimer.Elapsed += TextModeSwitcherAnimTimer_Elapsed;
			textModeSwitcherAnimTimer.Start();
		}

		private void StopTextModeSwitcherAnimation()
		{
			if (textModeSwitcherAnimTimer == null)
			{
				return;
			}

			textModeSwitcherAnimTimer.Stop();
			textModeSwitcherAnimTimer.Elapsed -= TextModeSwitcherAnimTimer_Elapsed;
			textModeSwitcherAnimTimer.Dispose();
			textModeSwitcherAnimTimer = null;
		}

		/// <summary>
		/// Elapsed fires on a pool thread, so the work is posted to the UI thread. The check
		/// against the current timer drops callbacks from a timer that was stopped or replaced
		/// after it fired.
		/// </summary>
		private void TextModeSwitcherAnimTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			AndroidUtilities.RunOnUIThread(() =>
			{
				var timer = textModeSwitcherAnimTimer;
				if (timer == null || timer != sender)
				{
					return;
				}
				// The toolbar control is animated only while it is visible. The in-list switcher
				// row is animated through the adapter each time.
				if (modeSwitcherItem.IsVisible)
				{
					modeSwitcherItem.SegmentedControl?.StartLeftSegmentAnimation(textModeSwitcherAnimDuration);
				}
				Adapter.AnimateTextModeSwitcher(RecyclerView, textModeSwitcherAnimDuration);
				// Later runs wait 2200 + 5000 = 7200 ms, one animation plus the pause.
				timer.Interval = textModeSwitcherAnimDuration + textSegmentAnimStartOffset; // sync animations
				timer.Start();
			});
		}

		#endregion

		/// <summary>
		/// Writes arguments and private fields on a new fragment before it is shown. Call
		/// SetDocumentsFr before SetDocument so the list is told which document was last viewed.
		/// Build also repeats that call and marks the data for loading.
		/// </summary>
		public class Builder
		{
			private readonly DocumentItemFragment fr;

			public static Builder Create()
			{
				return new Builder();
			}

			private Builder()
			{
				fr = new DocumentItemFragment();
			}

			public Builder SetDocumentsFr(IDocumentsFragment documentsFr)
			{
				fr.SetDocumentsFr(documentsFr);
				return this;
			}

			public Builder SetDocument(Document document)
			{
				fr.SetDocument(document);
				return this;
			}

			public Builder SetDocument(string documentServerId)
			{
				fr.SetDocument(documentServerId);
				return this;
			}

			public Builder SetFolder(string folderName, bool isPersonalFolder, bool isCreateDocumentFolder)
			{
				fr.SetFolder(folderName, isPersonalFolder, isCreateDocumentFolder);
				return this;
			}

			/// <summary>
			/// Content-only mode hides document actions. It must be set before the fragment creates
			/// its adapter, which copies the value.
			/// </summary>
			public Builder SetIsContentOnlyMode(bool isContentOnlyMode = true)
			{
				fr.isContentOnlyMode = isContentOnlyMode;
				return this;
			}

			public Builder SetSubtitle(string subtitle)
			{
				fr.subtitle = subtitle;
				return this;
			}

			public Builder SetDocumentContext(DocumentContext context)
			{
				fr.SetDocumentContext(context);
				return this;
			}

			public Builder HideLinkedOrders(bool hide = true)
			{
				fr.isLinkedOrdersVisible = !hide;
				return this;
			}

			public Builder HideCreateOrderAction(bool hide = true)
			{
				fr.isCreateOrderActionVisible = !hide;
				return this;
			}

			public Builder SetCustomTitle(string title)
			{
				fr.SetCustomTitle(title);
				return this;
			}

			public Builder ShowDetails(bool show = true)
			{
				fr.SetDetailsVisibility(show);
				return this;
			}

			public Builder SetExecutionTreeOrderId(string executionTreeOrderId)
			{
				fr.SetExecutionTreeOrderId(executionTreeOrderId);
				return this;
			}

			/// <summary>
			/// The last-viewed document is reported again here because SetDocument may have run
			/// before the list was set. The load itself runs once UpdateData is triggered.
			/// </summary>
			public DocumentItemFragment Build()
			{
				fr.SetLastViewedDocumentIfCan();
				fr.SetNeedsUpdateData();
				return fr;
			}
		}
	}
}
