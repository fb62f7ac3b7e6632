/*
 * Drives a RecyclerView for a document-folders screen from a computed sequence of row kinds: a
 * title row always comes first, then nothing while loading, a single error row, or a counters row
 * followed by one row per folder. Item count, view types and folder lookup are all found by
 * re-enumerating that sequence from the current loader, error and data state. SetData, ShowLoader,
 * HideLoader and the error-view methods change that state and then call NotifyDataSetChanged so
 * the list rebuilds. Click events from the view holders are raised again as the adapter's own
 * events, and the error row's height comes from the RecyclerView held in
 * RecyclerViewWeakReference.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.CalendarRegister;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Notifications;
using PhoneBook.Core.ModelsManagers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PhoneBook.Droid
{
    public class DocumentFoldersAdapter : RecyclerView.Adapter
    {
        public event EventHandler SecureConnectionClicked;
        public event EventHandler SearchButtonClicked;
        public event EventHandler<Folder> ItemClicked;
        public event EventHandler AllDocumentsClicked;
        public event EventHandler NewDocumentsClicked;

        /// <summary>
        /// While true, only the title row is listed, and this takes precedence over the error view
        /// and the data.
        /// </summary>
        public bool IsLoaderShown { get; private set; }
        /// <summary>
        /// The caller sets this; if it is null or its target has been collected, the error row
        /// falls back to filling its parent.
        /// </summary>
        public WeakReference<RecyclerView> RecyclerViewWeakReference { get; set; }

        private List<Folder> data;
        private int allDocumentsCounter;
        private int newDocumentsCounter;

        /// <summary>
        /// When set and the loader is hidden, the counters and folder rows are dropped even if data
        /// is non-empty.
        /// </summary>
        private bool isErrorViewViewShown;
        private int errorViewImageResource;
        private string errorViewTitle;
        private string errorViewMessage;

        public DocumentFoldersAdapter()
        {
            this.data = new List<Folder>();
        }

        /// <summary>
        /// The integer values of these members are the view-type ids passed from GetItemViewType to
        /// OnCreateViewHolder.
        /// </summary>
        private enum ItemViewType
        {
            Title,
            Counters,
            Folder,
            ErrorView
        }

        public override int ItemCount
        {
            get
            {
                // Three folders with no loader or error give Title, Counters and three Folder
                // rows, so 5; while loading the count is 1, and with the error view it is 2.
                return GetItemTypes().Count();
            }
        }

        public override int GetItemViewType(int position)
        {
            // The whole sequence is rebuilt on each call, and a position past its end throws
            // IndexOutOfRangeException.
            return (int)GetItemTypes().ToArray()[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = parent.Context;

            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Title:
                    var titleVH = new DocumentFoldersTitleViewHolder(LayoutInflater.From(context).Inflate(Resource.Layout.item_documents_folder_title, parent, false));
                    // Forwarding is wired once per created holder, not on each bind, and the
                    // adapter is passed as the sender.
                    titleVH.SecureConnectionClicked += (a, b) => this.SecureConnectionClicked?.Invoke(this, EventArgs.Empty);
                    titleVH.SearchButtonClicked += (a, b) => this.SearchButtonClicked?.Invoke(this, EventArgs.Empty);
                    return titleVH;
                case ItemViewType.Counters:
                    var counterVH = new DocumentCountersItemViewHolder(LayoutInflater.From(context).Inflate(Resource.Layout.item_documents_folder_counters, parent, false));
                    counterVH.AllDocumentsClicked += (a, b) => this.AllDocumentsClicked?.Invoke(this, EventArgs.Empty);
                    counterVH.NewDocumentsClicked += (a, b) => this.NewDocumentsClicked?.Invoke(this, EventArgs.Empty);
                    return counterVH;
                case ItemViewType.ErrorView:
                    var errorVH = new ImageWithTextViewHolder(LayoutInflater.From(context).Inflate(Resource.Layout.item_image_with_text, parent, false));
                    ViewUtil.SetVisibility(errorVH.ItemView, true);
                    return errorVH;
                case ItemViewType.Folder:
                    return new DocumentFolderViewHolder(LayoutInflater.From(context).Inflate(Resource.Layout.item_documents_folder, parent, false), item =>
                    {
                        this.ItemClicked?.Invoke(this, item);
                    });
            }

            // Only reached for a view type that is not one of the four enum members.
            throw new NotSupportedException();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var itemType = (ItemViewType)GetItemViewType(position);

            switch (itemType)
            {
                case ItemViewType.Title:
                    var titleHolder = holder as DocumentFoldersTitleViewHolder;
                    // The title row is rebound on every refresh, so its loader state follows
                    // IsLoaderShown.
                    titleHolder.UpdateUI();
                    if (IsLoaderShown)
                        titleHolder.ShowLoader();
                    else
                        titleHolder.HideLoader();
                    break;
                case ItemViewType.Counters:
                    (holder as DocumentCountersItemViewHolder).SetCounters(this.allDocumentsCounter, this.newDocumentsCounter);
                    break;
                case ItemViewType.ErrorView:
                    var errorViewHolder = holder as ImageWithTextViewHolder;
                    errorViewHolder.ImageView.SetImageResource(this.errorViewImageResource);
                    errorViewHolder.TitleTextView.Text = this.errorViewTitle;
                    TextViewCompat.SetTextAppearance(errorViewHolder.TitleTextView, Resource.Style.PB_Toolbar_Title);
                    errorViewHolder.SubtitleTextView.Text = this.errorViewMessage;
                    ViewUtil.SetVisibility(errorViewHolder.SubtitleTextView, true);

                    // The heights of the children before this row are summed and subtracted from
                    // the list height, so the error row fills the remaining space; for example a
                    // 1000 px list with a 200 px title row gives an 800 px error row.
                    if (TryGetSource(out var recyclerView))
                    {
                        var addHeight = 0;
                        for (int i = 0; i < position; i++)
                        {
                            var child = recyclerView.GetChildAt(i);
                            addHeight += child.MeasuredHeight;
                        }
                        var height = recyclerView.MeasuredHeight - addHeight;
                        errorViewHolder.ItemView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, height);
                    }
                    else
                    {
                        // Without the list to measure, the row asks to match its parent's height.
                        errorViewHolder.ItemView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    }

                    break;
                case ItemViewType.Folder:
                    (holder as DocumentFolderViewHolder).SetData(GetItem(position));
                    break;
                default:
                    break;
            }
        }

        public void SetData(List<Folder> data, int allDocumentsCounter, int newDocumentsCounter)
        {
            // The caller's list is kept by reference, and the row count follows its current Count
            // on each enumeration.
            this.data = data;
            this.allDocumentsCounter = allDocumentsCounter;
            this.newDocumentsCounter = newDocumentsCounter;
            this.NotifyDataSetChanged();
        }

        public void ShowLoader()
        {
            this.IsLoaderShown = true;
            this.NotifyDataSetChanged();
        }

        public void HideLoader()
        {
            this.IsLoaderShown = false;
            this.NotifyDataSetChanged();
        }

        public void UpdateTitle()
        {
            var titlePosition = GetItemTypes().ToList().IndexOf(ItemViewType.Title);
            if (titlePosition < 0)
                return;
            // Only the title row is refreshed, with a payload, instead of rebuilding the whole
            // list.
            this.NotifyItemChanged(titlePosition, bool.FalseString);
        }

        public void ShowErrorViewIfNeeded()
        {
            // This can only turn the error view on, and only when there are no folders; an
            // existing error view is left as it is when data exists.
            if (!this.data.Any())
            {
                ShowHideErrorView(true);
            }
        }

        public void HideErrorView()
        {
            ShowHideErrorView(false);
        }

        /// <summary>
        /// No refresh is triggered here, so these values appear on the next bind; configure them
        /// before showing the error view.
        /// </summary>
        public void ConfigureErrorView(int imageResource, string title, string message)
        {
            this.errorViewImageResource = imageResource;
            this.errorViewTitle = title;
            this.errorViewMessage = message;
        }

        public bool IsErrorViewShown()
        {
            return this.isErrorViewViewShown;
        }

        private Folder GetItem(int position)
        {
            // Folders start after Title and Counters, so at index 2, and position 4 maps to
            // data[2]; this is only called for Folder rows, where that index exists.
            int folderStartPosition = this.GetItemTypes().ToList().IndexOf(ItemViewType.Folder);
            if (position < folderStartPosition)
                return null;

            var folderPosition = position - folderStartPosition;
            return this.data[folderPosition];
        }

        /// <summary>
        /// The order of the yields is the layout rule: the title always comes first, the loader
        /// ends the list at one row, and the error view ends it at two rows.
        /// </summary>
        private IEnumerable<ItemViewType> GetItemTypes()
        {
            yield return ItemViewType.Title;

            if(this.IsLoaderShown)
            {
                yield break;
            }

            if (this.isErrorViewViewShown)
            {
                yield return ItemViewType.ErrorView;
                yield break;
            }

            yield return ItemViewType.Counters;

            for (int i = 0; i < this.data.Count; i++)
            {
                yield return ItemViewType.Folder;
            }
        }

        private bool TryGetSource(out RecyclerView recyclerView)
        {
            if (this.RecyclerViewWeakReference is null)
            {
                recyclerView = null;
                return false;
            }

            // Returns false when the list has been garbage-collected.
            return this.RecyclerViewWeakReference.TryGetTarget(out recyclerView);
        }

        private void ShowHideErrorView(bool show)
        {
            // Showing or hiding the error row changes the row count and types, so the whole list
            // is refreshed.
            this.isErrorViewViewShown = show;
            this.NotifyDataSetChanged();
        }
    }
}
