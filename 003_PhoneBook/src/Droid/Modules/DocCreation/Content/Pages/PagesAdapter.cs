/*
 * Feeds a scalable RecyclerView with one fixed title row followed by one row per document page,
 * reading pages from a source that it holds only through a weak reference. Positions map to pages
 * by subtracting the single leading row, both when binding and when page-change notifications are
 * forwarded. Binding picks a loading, failed or content state for each page, and it can ask the
 * source to start loading pages that are not loaded yet. A shared scale factor set through
 * SetScale is pushed into every scalable holder on bind and multiplies the item margins.
 */
using AndroidX.RecyclerView.Widget;
using System;
using Android.Graphics;
using Android.Views;
using Android.App;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility.Logger;
using Utility.Scalable;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Pages
{
    public class PagesAdapter : RecyclerView.Adapter, IItemMarginAdapter, IScalableAdapter
    {
        private const string LogTag = "PagesAdapter";

        private enum ItemViewType
        {
            Title,
            Page
        }

        /// <summary>
        /// Weak, so the adapter does not keep the source alive. Once it is cleared or its target is
        /// collected, the list shows only the title row.
        /// </summary>
        private WeakReference<IPagesSource> pagesSourceWeakRef;

        /// <summary>
        /// Count of fixed rows before the first page. Every conversion between position and page
        /// subtracts or adds it, so page 0 sits at position 1.
        /// </summary>
        private int ItemsCountBeforePages => 1;

        private Android.Content.Context AppContext => Application.Context;

        /// <summary>
        /// Scale applied to holders and margins, where 1.0 means unscaled. It changes only through
        /// SetScale, so the list is rebound each time.
        /// </summary>
        private float generalScale = 1.0f;

        public PagesAdapter()
        {

        }

        private int GetDimension(int id)
        {
            return AppContext.Resources.GetDimensionInt(id);
        }

        /// <summary>
        /// With no live source this is 1, so the title row is still shown.
        /// </summary>
        public override int ItemCount => ItemsCountBeforePages + GetDocumentPagesCount();

        public override int GetItemViewType(int position)
        {
            if (position < ItemsCountBeforePages)
            {
                return (int)ItemViewType.Title;
            }
            else
            {
                return (int)ItemViewType.Page;
            }
        }

        /// <summary>
        /// The title row is built in code with fixed text, and page rows are inflated from a
        /// layout. Any other view type throws.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = parent.Context;
            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Title:
                    {
                        var scalableView = new ScalableStepView(context);
                        scalableView.SetText("Шаг 2.\nПроверьте созданные страницы:");
                        return new ScalableViewHolder<ScalableStepView>(scalableView);
                    }
                case ItemViewType.Page:
                    {
                        return CreatePageViewHolder(context);
                    }
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Only page rows need data, because the title text is set once at creation. Every scalable
        /// holder gets the current scale on each bind, which is how a SetScale call reaches rows
        /// already on screen.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var itemViewType = (ItemViewType)GetItemViewType(position);

            switch (itemViewType)
            {
                case ItemViewType.Page:
                    {
                        var pageIndex = position - ItemsCountBeforePages;
                        SetDataToPageViewHolder(holder, pageIndex);
                        break;
                    }
                default:
                    break;
            }

            if (holder is IScalableViewHolder scalableHolder)
            {
                scalableHolder.SetScale(generalScale);
                scalableHolder.SetViewScaleRequired(true);
            }
        }

        /// <summary>
        /// Margins are chosen per row type in dp, then multiplied by the current scale and rounded
        /// up. At 2 px per dp and scale 1.5, the title's 16dp bottom margin becomes 32px and then
        /// 48px. At scale 0.7, a page's 8dp top margin becomes 16px, then 11.2, rounded up to 12.
        /// </summary>
        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            bool isFirstElement(int position)
            {
                return position == 0;
            }

            var position = viewHolder.AbsoluteAdapterPosition;
            var rect = new Rect();
            var itemViewType = (ItemViewType)GetItemViewType(position);
            switch (itemViewType)
            {
                case ItemViewType.Title:
                    rect.Left = rect.Right = GetDimension(Resource.Dimension.Pages_TitleMargin);
                    rect.Top = ViewUtil.DpToPxInt(8);
                    rect.Bottom = ViewUtil.DpToPxInt(16);
                    break;
                case ItemViewType.Page:
                    {
                        // With one leading row, position 1 is the first page, so only that page
                        // gets a top gap. The isFirstElement check matters only if no rows came
                        // before the pages.
                        if (position == ItemsCountBeforePages && !isFirstElement(position))
                            rect.Top = ViewUtil.DpToPxInt(8);
                    }
                    break;
            }

            rect.Left = (int)Math.Ceiling(rect.Left * generalScale);
            rect.Right = (int)Math.Ceiling(rect.Right * generalScale);
            rect.Top = (int)Math.Ceiling(rect.Top * generalScale);
            rect.Bottom = (int)Math.Ceiling(rect.Bottom * generalScale);
            return rect;
        }

        public bool HandleScale => true;

        /// <summary>
        /// Rebinds the whole list so every holder and margin is recomputed with the new scale.
        /// </summary>
        public void SetScale(float scale)
        {
            generalScale = scale;
            NotifyDataSetChanged();
        }

        public bool SupportsScaling(int position)
        {
            return true;
        }

        public void ScaleEnded()
        {

        }

        /// <summary>
        /// A null source clears the reference. In either case the list is fully refreshed, because
        /// the item count changes.
        /// </summary>
        public void SetPagesSource(IPagesSource pagesSource)
        {
            if (pagesSource == null)
            {
                pagesSourceWeakRef = null;
            }
            else
            {
                pagesSourceWeakRef = new WeakReference<IPagesSource>(pagesSource);
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Converts a page index into an adapter position, so page 3 becomes position 4.
        /// </summary>
        public void OnPageUpdated(int pageIndex)
        {
            NotifyItemChanged(ItemsCountBeforePages + pageIndex);
        }

        /// <summary>
        /// Uses the same offset as OnPageUpdated. The length is the number of pages and is passed
        /// through unchanged.
        /// </summary>
        public void OnPageRangeUpdated(int pageIndex, int length)
        {
            NotifyItemRangeChanged(ItemsCountBeforePages + pageIndex, length);
        }

        /// <summary>
        /// Returns false both when no source was set and when its target has been collected.
        /// </summary>
        private bool TryGetPagesSource(out IPagesSource pagesSource)
        {
            if (pagesSourceWeakRef == null)
            {
                pagesSource = null;
                return false;
            }
            return pagesSourceWeakRef.TryGetTarget(out pagesSource);
        }

        private int GetDocumentPagesCount()
        {
            if (TryGetPagesSource(out var source))
            {
                return source.GetPagesCount();
            }
            return 0;
        }

        private RecyclerView.ViewHolder CreatePageViewHolder(Android.Content.Context context)
        {
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.card_page, null);
            var holder = new DocumentPageViewHolder(view);

            return holder;
        }

        /// <summary>
        /// Does nothing if the holder is not a page holder or the source is gone. Separators are
        /// hidden first because holders are reused and may still show the state of an earlier page.
        /// </summary>
        private void SetDataToPageViewHolder(RecyclerView.ViewHolder holder, int pageIndex)
        {
            if (holder is DocumentPageViewHolder pageViewHolder
                && TryGetPagesSource(out var pagesSource))
            {
                var pageInfo = pagesSource.GetPage(pageIndex);

                pageViewHolder.SetTopSeparatorVisibility(false);
                pageViewHolder.SetBottomSeparatorVisibility(false);

                // When there is no page info yet, the load state decides what is shown. The second
                // SetLoadingMode argument is true only for the failure outcomes.
                if (pageInfo == null)
                {
                    var stateByIndex = pagesSource.GetPageLoadState(pageIndex);
                    switch (stateByIndex)
                    {
                        case DocumentPageLoadState.NotLoaded:
                            // Starts loading from this index and shows loading mode. The row is
                            // rebound when that index is reported through OnPageUpdated or
                            // OnPageRangeUpdated.
                            pagesSource.LoadNextPages(pageIndex);
                            pageViewHolder.SetLoadingMode(pageIndex, false);
                            break;
                        case DocumentPageLoadState.Failed:
                            pageViewHolder.SetLoadingMode(pageIndex, true);
                            break;
                        case DocumentPageLoadState.Loading:
                            pageViewHolder.SetLoadingMode(pageIndex, false);
                            break;
                        case DocumentPageLoadState.Loaded:
                            // A Loaded state without page info is logged and shown the same way as
                            // a failure.
                            LogManager.LogError(LogTag, "This shouldn't be happened, but it happened");
                            pageViewHolder.SetLoadingMode(pageIndex, true);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A failed page shows failure mode and keeps both separators hidden.
                    if (pageInfo.IsFailed)
                    {
                        pageViewHolder.SetLoadingMode(pageIndex, true);
                        return;
                    }

                    var bitmap = pagesSource.GetPageImage(pageIndex);
                    // The info is present but the image is not, so the row stays in loading mode.
                    if (bitmap == null)
                    {
                        pageViewHolder.SetLoadingMode(pageIndex, false);
                    }
                    else
                    {
                        pageViewHolder.SetContentMode(pageInfo, bitmap, false);
                        pageViewHolder.SetTopSeparatorVisibility(true);
                        // Only the last page shows a bottom separator, so with 5 pages only index
                        // 4 shows it. The count is read again from the source at bind time.
                        bool lastVisible = pageIndex == GetDocumentPagesCount() - 1;
                        pageViewHolder.SetBottomSeparatorVisibility(lastVisible);
                    }
                }
            }
        }
    }
}
