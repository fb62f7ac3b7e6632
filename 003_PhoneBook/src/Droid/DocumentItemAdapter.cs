/*
 * Keeps an ordered list of row kinds, rebuilt by UpdateItems from the document and the mode flags,
 * and serves each position's kind as its view type; page rows map to page indices by subtracting
 * the position of the first page row. Pages and their images sit in dictionaries keyed by page
 * index. Binding a missing page asks for a batch starting at it, binding a page without an image
 * downloads it, and each finished load notifies its rows so they bind again. Batch results for a
 * document replaced meanwhile are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Orders;
using Utility;
using Utility.Logger;
using Utility.Scalable;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The rows of a document's screen, top to bottom: its data, its approval list (with the
	/// versions to choose from), its resolutions, the orders made on it, its files, the switch
	/// between the pages as they are and their recognized text, and its pages. The pages after the
	/// first batch and their images load as they come into view. A document marked "ДСП" shows only
	/// a notice, and the content-only mode (a linked document) only the files and pages.
	/// </summary>
	public class DocumentItemAdapter : RecyclerView.Adapter
	{
		private const string LogTag = nameof(DocumentItemAdapter);
		/// <summary>
		/// Segment values of the mode switcher: 0 is the pages as images ("PDF"), 1 their
		/// recognized text.
		/// </summary>
		private const int OriginalSegment = 0;
		private const int RecognizedSegment = 1;

		/// <summary>
		/// Cast to int as the RecyclerView view type, so each row kind gets its own holder and
		/// recycling pool.
		/// </summary>
		private enum ItemViewType
		{
			DspDummy,
			MetaData,
			CsdrVersions,
			Csdr,
			Resolutions,
			LinkedOrders,
			Files,
			ModeSwitcher,
			Page
		}

		/// <summary>
		/// How many pages one batch request asks for; passed on to GetDocumentPages.
		/// </summary>
		private readonly int pagesRequestLimit;
		private readonly bool loadPagesOnDemand;
		/// <summary>
		/// Keyed by zero-based index within the document, not by the server's page number; a
		/// missing key means not loaded yet.
		/// </summary>
		private readonly Dictionary<int, DocumentPage> pages = new Dictionary<int, DocumentPage>();
		private readonly Dictionary<int, Bitmap> pageImages = new Dictionary<int, Bitmap>();
		/// <summary>
		/// Loads in flight: a batch by its start index (0 and up), an image by -1 - pageIndex, so
		/// page 0's image is -1 and never collides with a batch starting at 0.
		/// </summary>
		private readonly HashSet<int> loadingPages = new HashSet<int>();
		private readonly List<ItemViewType> items = new List<ItemViewType>();

		private string folderName;
		private FullDocument document;
		private CsdrList csdrList;
		private List<Resolution> resolutions;
		private DocumentOrdersCount ordersCount;
		private string selectedCsdrVersionDocumentId;
		private bool isDsp;
		private bool isMetaDataOpen;
		private bool isCsdrOpen;
		private bool isResolutionsOpen;
		private float recognizedTextScale = 1f;
		private bool isDocTextOnlyMode;

		public DocumentItemAdapter(int pagesRequestLimit, bool loadPagesOnDemand)
		{
			this.pagesRequestLimit = pagesRequestLimit;
			this.loadPagesOnDemand = loadPagesOnDemand;
		}

		public event EventHandler<string> DocVersionChanged;
		public event EventHandler<(int, int)> ScrollRequired;
		public event EventHandler<(int Segment, View)> ModeChanged;
		public event EventHandler<View> TextFormatButtonClick;
		public event EventHandler OrderViewClick;
		public event EventHandler NewPagesLoaded;
		public event EventHandler<Member> CsdrMemberClicked;
		public event EventHandler<LinkedDocumentsType> ShowLinkedDocumentsClicked;
		public event EventHandler<View> MetaDataViewCreated;
		public event EventHandler<LinkedDocument> LinkedDocumentViewClicked;
		public event EventHandler<DocumentFile> FileClicked;
		public event EventHandler<DocumentFile> FileDownloadClicked;

		/// <summary>
		/// A linked document: only its pages are shown.
		/// </summary>
		public bool IsContentOnlyMode { get; set; }

		public DocumentContext DocumentContext { get; set; }

		/// <summary>
		/// The document's data shows open from the start.
		/// </summary>
		public bool ShowDetails
		{
			// Shares the field the data row's open handler writes, so reading it gives the state
			// the user left it in.
			get => isMetaDataOpen;
			set => isMetaDataOpen = value;
		}

		public int SelectedModeSegment { get; private set; } = OriginalSegment;

		public bool IsRecognizedMode => SelectedModeSegment == RecognizedSegment;

		public float RecognizedTextScale
		{
			get => recognizedTextScale;
			set
			{
				// Rows are rebound only in recognized mode, as the page scale is 1 in the other.
				recognizedTextScale = value;
				if (IsRecognizedMode)
					NotifyDataSetChanged();
			}
		}

		/// <summary>
		/// The screen turned sideways: only the pages' recognized text is read.
		/// </summary>
		public bool IsDocTextOnlyMode
		{
			get => isDocTextOnlyMode;
			set
			{
				if (isDocTextOnlyMode == value)
					return;
				isDocTextOnlyMode = value;
				UpdateItems();
			}
		}

		public override int ItemCount => items.Count;

		public void ShowDspDummy(string folderName)
		{
			this.folderName = folderName;
			isDsp = true;
			// Clearing the document makes any batch load in flight see a ServerId that differs and
			// drop its result.
			document = null;
			UpdateItems();
		}

		/// <summary>
		/// The document with its approval list, resolutions and first pages; failed (no access to
		/// the document) keeps what is shown of it.
		/// </summary>
		public void SetData(string folderName, FullDocument document, CsdrList csdrList, List<Resolution> resolutions, Dictionary<int, DocumentPage> loadedPages, bool failed)
		{
			this.folderName = folderName;
			isDsp = false;
			// On failure the old document, list, resolutions and pages stay, but folderName and
			// the DSP flag still change; after ShowDspDummy the document is null, so a failed call
			// leaves no rows at all.
			if (!failed)
			{
				this.document = document;
				this.csdrList = csdrList;
				this.resolutions = resolutions;
				ClearPages();
				if (loadedPages != null)
				{
					// The first batch, keyed by the pages' own numbers: they take the first places.
					int index = 0;
					// Gaps in the keys close up: keys 3, 1 and 7 give pages at indices 0, 1 and 2,
					// in the order 1, 3, 7.
					foreach (var page in loadedPages.OrderBy(x => x.Key).Select(x => x.Value))
						pages[index++] = page;
				}
			}
			UpdateItems();
		}

		public void SetSelectedCsdrVersionDocumentId(string documentId)
		{
			// Only rebinds; the versions row reads the id when bound.
			selectedCsdrVersionDocumentId = documentId;
			NotifyDataSetChanged();
		}

		public void SetOrdersCount(DocumentOrdersCount count)
		{
			ordersCount = count;
			UpdateItems();
		}

		public void SetSelectedModeSegment(int segment)
		{
			// Rows stay as they are; rebinding all lets the switcher, the page scale and the
			// content mode follow the segment.
			SelectedModeSegment = segment;
			NotifyDataSetChanged();
		}

		public bool HasPageContent() => document != null && document.PageCount > 0;

		public int GetModeSwitcherPosition() => items.IndexOf(ItemViewType.ModeSwitcher);

		/// <summary>
		/// Draws the eye to the text side of the switch (shown to the first documents only).
		/// </summary>
		public void AnimateTextModeSwitcher(RecyclerView recyclerView, int duration)
		{
			int position = GetModeSwitcherPosition();
			if (position >= 0 && recyclerView.FindViewHolderForAdapterPosition(position) is DocumentModeSwitcherViewHolder holder)
				holder.ModeSwitcher.StartLeftSegmentAnimation(duration);
		}

		/// <summary>
		/// Drops the page images kept in memory; they load again when shown.
		/// </summary>
		public void ClearCache()
		{
			pageImages.Clear();
		}

		private void ClearPages()
		{
			pages.Clear();
			pageImages.Clear();
			loadingPages.Clear();
		}

		/// <summary>
		/// Rows in fixed order: a document with two CSDR versions, no resolutions, an orders count,
		/// HTML files and 3 pages gives MetaData, CsdrVersions, Csdr, LinkedOrders, Files,
		/// ModeSwitcher and three Page rows, 9 in all with the first page at 6. In text-only mode
		/// the same document gives only the three Page rows, the first at 0.
		/// </summary>
		private void UpdateItems()
		{
			items.Clear();
			if (isDsp)
			{
				items.Add(ItemViewType.DspDummy);
			}
			else if (document != null)
			{
				if (!IsContentOnlyMode && !IsDocTextOnlyMode)
				{
					items.Add(ItemViewType.MetaData);
					if (csdrList != null)
					{
						// Two versions at least; a null list compares as false.
						if (csdrList.Versions?.Count > 1)
							items.Add(ItemViewType.CsdrVersions);
						items.Add(ItemViewType.Csdr);
					}
					if (resolutions?.Any() == true)
						items.Add(ItemViewType.Resolutions);
					if (ordersCount != null)
						items.Add(ItemViewType.LinkedOrders);
				}
				if (!IsDocTextOnlyMode && document.HtmlFiles?.Any() == true)
					items.Add(ItemViewType.Files);
				if (HasPageContent())
				{
					if (!IsDocTextOnlyMode)
						items.Add(ItemViewType.ModeSwitcher);
					// One row per page in the count, loaded or not; the rows load as they bind.
					items.AddRange(Enumerable.Repeat(ItemViewType.Page, document.PageCount));
				}
			}
			// A full reset, as rows may appear or vanish anywhere in the list.
			NotifyDataSetChanged();
		}

		/// <summary>
		/// -1 when there are no page rows.
		/// </summary>
		private int FirstPagePosition => items.IndexOf(ItemViewType.Page);

		public override int GetItemViewType(int position) => (int)items[position];

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var context = parent.Context;
			var inflater = LayoutInflater.From(context);
			switch ((ItemViewType)viewType)
			{
				case ItemViewType.DspDummy:
					return new ImageWithTextViewHolder(inflater.Inflate(Resource.Layout.item_image_with_text, parent, false));
				case ItemViewType.MetaData:
					var metaDataView = new DocumentMetaDataView(context);
					metaDataView.ShowLinkedDocumentsClicked += (s, type) => ShowLinkedDocumentsClicked?.Invoke(this, type);
					var metaDataHolder = new DocumentDataViewHolder<DocumentMetaDataView>(metaDataView);
					MetaDataViewCreated?.Invoke(this, metaDataView);
					return metaDataHolder;
				case ItemViewType.CsdrVersions:
					return new DocumentCsdrVersionsViewHolder((ScalableContainerLayout)inflater.Inflate(Resource.Layout.item_document_csdr_versions, parent, false),
						documentId => DocVersionChanged?.Invoke(this, documentId));
				case ItemViewType.Csdr:
					var csdrView = new CsdrListView(context);
					csdrView.UserClicked += (s, member) => CsdrMemberClicked?.Invoke(this, member);
					return new DocumentDataViewHolder<CsdrListView>(csdrView);
				case ItemViewType.Resolutions:
					var resolutionsView = new ResolutionTreeView(context);
					// The row's position is looked up when the scroll is asked for, so it follows
					// later row changes.
					resolutionsView.SetScrollRequiredHandler(y => ScrollRequired?.Invoke(this, (items.IndexOf(ItemViewType.Resolutions), -y)));
					return new DocumentDataViewHolder<ResolutionTreeView>(resolutionsView);
				case ItemViewType.LinkedOrders:
					var ordersView = new LinkedOrdersView(context);
					ordersView.Click += (s, e) => OrderViewClick?.Invoke(this, EventArgs.Empty);
					return new ScalableViewHolder<LinkedOrdersView>(ordersView);
				case ItemViewType.Files:
					var filesView = new DocumentFilesView(context);
					// These two pass on the files view as sender, where the other events pass the
					// adapter.
					filesView.FileClicked += (s, file) => FileClicked?.Invoke(s, file);
					filesView.FileDownloadClicked += (s, file) => FileDownloadClicked?.Invoke(s, file);
					return new BaseViewHolder<DocumentFilesView>(filesView);
				case ItemViewType.ModeSwitcher:
					var switcherHolder = new DocumentModeSwitcherViewHolder((ScalableContainerLayout)inflater.Inflate(Resource.Layout.item_document_mode_switcher, parent, false));
					switcherHolder.ModeSwitcher.SetAttrs("PDF", "Текст", null, null);
					switcherHolder.ModeSwitcher.ValueChanged += (s, segment) => ModeChanged?.Invoke(this, (segment, switcherHolder.ModeSwitcher.SelectedSegmentView));
					switcherHolder.RightButton.Click += (s, e) => TextFormatButtonClick?.Invoke(this, switcherHolder.RightButton);
					return switcherHolder;
				default:
					return new DocumentPageViewHolder(inflater.Inflate(Resource.Layout.item_doc_page, parent, false));
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			switch (holder)
			{
				case ImageWithTextViewHolder dsp:
					dsp.ImageView.SetImageResource(Resource.Drawable.ic_document_dsp_shield);
					dsp.TitleTextView.Text = "Документ для служебного пользования";
					dsp.SubtitleTextView.Text = string.IsNullOrEmpty(folderName)
						? "Его можно открыть только в веб-версии документооборота"
						: $"Документы папки «{folderName}» с пометкой ДСП можно открыть только в веб-версии документооборота";
					break;
				case DocumentDataViewHolder<DocumentMetaDataView> metaData:
					// Open state goes in with the data and comes back through the handler, so a
					// row rebound after recycling keeps its open or closed state.
					metaData.ItemView.SetData(document, isMetaDataOpen);
					metaData.ItemView.SetCanOpenLinkedDocuments(!IsContentOnlyMode);
					metaData.SetOpenModeChangeHandler(isOpen => isMetaDataOpen = isOpen);
					break;
				case DocumentCsdrVersionsViewHolder versions:
					// With no version chosen, the document's own ServerId marks the selected one.
					versions.SetData(csdrList.Versions, selectedCsdrVersionDocumentId ?? document.ServerId);
					break;
				case DocumentDataViewHolder<CsdrListView> csdr:
					csdr.ItemView.SetData(csdrList, isCsdrOpen);
					csdr.SetOpenModeChangeHandler(isOpen => isCsdrOpen = isOpen);
					break;
				case DocumentDataViewHolder<ResolutionTreeView> resolutionsHolder:
					resolutionsHolder.ItemView.SetData(resolutions, isResolutionsOpen);
					resolutionsHolder.SetOpenModeChangeHandler(isOpen => isResolutionsOpen = isOpen);
					break;
				case ScalableViewHolder<LinkedOrdersView> orders:
					orders.ItemView.SetData(ordersCount);
					break;
				// A size that does not parse as a whole number becomes 0.
				case BaseViewHolder<DocumentFilesView> files:
					// A file is kept on the device under its own name (the HTML made of the source
					// file), which ServerName gives.
					files.ItemView.SetData(document.HtmlFiles.Select(x => new DocumentFile
					{
						Name = x.Name,
						SourceFileName = x.Name,
						MimeType = x.MimeType,
						Size = long.TryParse(x.Size, out var size) ? size : 0,
						Url = x.Url
					}).ToList());
					break;
				case DocumentModeSwitcherViewHolder switcher:
					switcher.ModeSwitcher.SetSelectedSegment(SelectedModeSegment, false);
					switcher.RightButton.SetVisibility(IsRecognizedMode);
					break;
				case DocumentPageViewHolder page:
					// Page index is position minus first page position: position 8 with pages from
					// 6 is page index 2.
					BindPage(page, position - FirstPagePosition);
					break;
			}
		}

		/// <summary>
		/// A page not loaded yet starts the loading of its batch and shows the loader meanwhile.
		/// </summary>
		private void BindPage(DocumentPageViewHolder holder, int pageIndex)
		{
			// Top separator on every page but the first, bottom only on the last.
			holder.SetTopSeparatorVisibility(pageIndex > 0);
			holder.SetBottomSeparatorVisibility(pageIndex == document.PageCount - 1);
			holder.SetScale(IsRecognizedMode ? recognizedTextScale : 1f);
			if (!pages.TryGetValue(pageIndex, out var page))
			{
				// The loader; its flag is passed true only for a page marked failed.
				holder.SetLoadingMode(pageIndex, false);
				if (loadPagesOnDemand)
					LoadPages(pageIndex).DoNotAwait();
				return;
			}
			if (page.IsFailed)
			{
				holder.SetLoadingMode(pageIndex, true);
				return;
			}
			if (!pageImages.TryGetValue(pageIndex, out var image))
			{
				holder.SetLoadingMode(pageIndex, false);
				LoadPageImage(pageIndex, page).DoNotAwait();
				return;
			}
			// The last argument is true in recognized mode and in text-only mode.
			holder.SetContentMode(page, image, IsRecognizedMode || IsDocTextOnlyMode);
		}

		private async Task LoadPages(int fromIndex)
		{
			// A second bind that would start the same batch returns here; batches from different
			// start indices may still overlap.
			if (!loadingPages.Add(fromIndex))
				return;
			// Taken before the await to tell afterwards whether the same document is still held.
			var documentId = document.ServerId;
			try
			{
				var loaded = await DataManager.Instance.DocumentsSynchronization.GetDocumentPages(documentId, pagesRequestLimit, fromIndex, DocumentContext);
				// A null or different document means the data was replaced meanwhile; the loaded
				// pages are dropped.
				if (document?.ServerId != documentId)
					return;
				// Stored after the start: fromIndex 10 with 5 pages loaded fills indices 10 to 14
				// and rebinds the rows from FirstPagePosition + 10.
				for (int i = 0; i < loaded.Count; i++)
					pages[fromIndex + i] = loaded[i];
				NotifyItemRangeChanged(FirstPagePosition + fromIndex, loaded.Count);
				NewPagesLoaded?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				// The page stays missing, so its next bind asks for the batch again.
				LogManager.LogError(LogTag, ex.ToString());
			}
			finally
			{
				// Freed on success and failure alike, so the batch can be asked for again.
				loadingPages.Remove(fromIndex);
			}
		}

		private async Task LoadPageImage(int pageIndex, DocumentPage page)
		{
			// A page without a URL keeps the loader; one whose image is already loading returns
			// here.
			if (string.IsNullOrEmpty(page.Url) || !loadingPages.Add(-1 - pageIndex))
				return;
			try
			{
				pageImages[pageIndex] = await DocumentPageImages.Download(page);
				NotifyItemChanged(FirstPagePosition + pageIndex);
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
			}
			finally
			{
				loadingPages.Remove(-1 - pageIndex);
			}
		}
	}
}
