/*
 * Covers its area with four shaded views that frame a highlighted rectangle, and stacks one card
 * per AutoFillerSlice below it. Each card shows the matching crop of a page image with its spans
 * tinted. SetRects supplies the highlighted and visible rectangles and SetData supplies the
 * slices. Each slice is paired by index with a reused ItemView and filled from an IPagesSource,
 * whose page state selects the spinner, image or error display. OnPageUpdated and
 * OnPageRangeUpdated refill the cards on changed pages. The pages source and the listener are both
 * held through weak references; scrolls are forwarded to the listener, and a single tap asks it to
 * hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation;
using PhoneBook.Droid.Modules.DocCreation.Content.Pages;
using PhoneBook.Droid.Widgets;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
    public class FieldHighlightsPanel : BaseViewGroup, GestureDetector.IOnGestureListener
    {
        #region Inner types

        /// <summary>
        /// Card with three mutually exclusive states: loading spinner, cropped image and error
        /// text. MeasureAndLayout sizes the card from whichever state is visible, checking them in
        /// that order.
        /// </summary>
        private class ItemView : BaseCardView
        {
            private ProgressBar? progressBar;
            private ContainerImV? contentView;
            private TextView? errorView;

            public ItemView(Context context)
                : base(context)
            {
            }

            protected override void Initialize()
            {
                base.Initialize();

                CardBackgroundColor = ViewUtil.GetColorStateList(Resource.Color.cardview_background);

                progressBar = new ProgressBar(Context)
                {
                    Indeterminate = true,
                    IndeterminateTintList = GetColorStateList(Resource.Color.circular_indicator),
                    IndeterminateTintMode = PorterDuff.Mode.SrcAtop
                };
                AddView(progressBar);

                contentView = new ContainerImV(Context);
                AddView(contentView);

                errorView = UIFactory.CreateFieldError(Context);
                errorView.TextAlignment = TextAlignment.Center;
                errorView.Text = "Не удалось получить данные";
                AddView(errorView);

                // Cards start in the loading state until SetDataToItemView picks another one.
                SetLoadingMode();
            }

            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                var width = size.Width;
                var height = 0;
                if (ViewUtil.IsVisible(progressBar))
                {
                    // Spinner state: a square spinner sized from a dimension resource, centred
                    // horizontally, with the field's vertical padding above and below.
                    height = UIDimensions.Field.PaddingVertical;
                    if (needLayout)
                    {
                        ViewUtil.Layout(progressBar, (width - progressBar!.MeasuredWidth) / 2, height);
                    }
                    else
                    {
                        var progressBarHW = GetDimensionInt(Resource.Dimension.flash_button_size_small);
                        ViewUtil.SetMeasuredSize(progressBar, progressBarHW, progressBarHW);
                    }
                    height += progressBar.MeasuredHeight + UIDimensions.Field.PaddingVertical;
                }
                else if (ViewUtil.IsVisible(contentView))
                {
                    if (needLayout)
                    {
                        // Image state: the image fills the card width, and the card takes the
                        // image's computed height with no padding.
                        ViewUtil.Layout(contentView, 0, 0);
                    }
                    else
                    {
                        ViewUtil.Measure(contentView, width);
                    }
                    height = contentView!.MeasuredHeight;
                }
                else if (ViewUtil.IsVisible(errorView))
                {
                    height = UIDimensions.Field.PaddingVertical;
                    if (needLayout)
                    {
                        ViewUtil.Layout(errorView, UIDimensions.Field.PaddingHorizontal, height);
                    }
                    else
                    {
                        // The error text is inset by the horizontal padding on both sides and has
                        // vertical padding above and below.
                        ViewUtil.Measure(errorView!, width - UIDimensions.Field.PaddingHorizontal * 2);
                    }
                    height += errorView!.MeasuredHeight + UIDimensions.Field.PaddingVertical;
                }
                return new Size(width, height);
            }

            public void SetLoadingMode()
            {
                ViewUtil.MakeVisible(progressBar);
                ViewUtil.MakeGone(contentView);
                ViewUtil.MakeGone(errorView);
            }

            public void SetContentMode(AutoFillerSlice item, Bitmap bitmap)
            {
                ViewUtil.MakeGone(progressBar);
                contentView!.SetData(item, bitmap);
                ViewUtil.MakeVisible(contentView);
                ViewUtil.MakeGone(errorView);
            }

            public void SetErrorMode()
            {
                ViewUtil.MakeGone(progressBar);
                ViewUtil.MakeGone(contentView);
                ViewUtil.MakeVisible(errorView);
            }
        }

        /// <summary>
        /// Draws one slice of a page bitmap, stretched to the view's width. The slice's Left, Top,
        /// Width and Height are fractions of the bitmap, since OnDraw multiplies them by its pixel
        /// size.
        /// </summary>
        private class ContainerImV : View
        {
            private AutoFillerSlice? item;
            private Bitmap? bitmap;

            private readonly Paint canvasPaint = new Paint(PaintFlags.AntiAlias)
            {
                Dither = false
            };

            /// <summary>
            /// Darken blending keeps the darker of the tint and the underlying pixel, so dark text
            /// inside a span stays dark under the highlight.
            /// </summary>
            private readonly Paint spanPaint = new Paint(PaintFlags.AntiAlias)
            {
                Color = ViewUtil.GetColor(Resource.Color.text_select_background, default(float?)),
                BlendMode = BlendMode.Darken
            };

            public ContainerImV(Context context) : base(context)
            {
            }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            {
                // Width comes from the parent's measure spec, or 0 if it is unspecified. Height
                // keeps the slice's aspect ratio and is 0 without data.
                var width = GetDefaultSize(0, widthMeasureSpec);
                var height = 0;

                if (item != null && bitmap != null)
                {
                    var factor1 = (float)width / (float)bitmap.Width;
                    // Crop height scaled by view width over crop width. E.g. width 1000, bitmap
                    // 2000x3000, slice Width 0.5 and Height 0.1: factor1 is 0.5 and height is
                    // ceil(3000 * 0.5 / 0.5 * 0.1) = 300, matching a 1000x300 crop drawn at scale
                    // 1.
                    height = (int)Math.Ceiling(bitmap.Height * factor1 / item.Width * item.Height);
                }

                SetMeasuredDimension(width, height);
            }

            protected override void OnDraw(Canvas? canvas)
            {
                base.OnDraw(canvas);

                if (item != null && bitmap != null)
                {
                    var w = bitmap.Width;
                    var h = bitmap.Height;
                    var left1 = w * item.Left;
                    var top1 = h * item.Top;
                    var width1 = w * item.Width;
                    var height1 = h * item.Height;

                    // Source crop in bitmap pixels, rounded outward so that partly covered edge
                    // pixels are included.
                    var fromRect = new Rect
                    {
                        Left = (int)Math.Floor(left1),
                        Top = (int)Math.Floor(top1),
                        Right = (int)Math.Ceiling(left1 + width1),
                        Bottom = (int)Math.Ceiling(top1 + height1)
                    };

                    var w2 = canvas!.Width;
                    var h2 = canvas!.Height;

                    // The crop is stretched over the whole canvas, whose shape matches the aspect
                    // ratio OnMeasure computed.
                    var toRect = new Rect
                    {
                        Left = 0,
                        Top = 0,
                        Right = w2,
                        Bottom = h2
                    };

                    canvas!.DrawBitmap(bitmap, fromRect, toRect, canvasPaint);

                    // Span values are read as page fractions: scaling by view width over slice
                    // fraction maps them to view pixels, after offsetting them by the slice
                    // origin.
                    var factor2 = w2 / item.Width;
                    // factor3 is the bitmap-to-view pixel scale, so h3 turns a vertical page
                    // fraction into view pixels. E.g. bitmap 2000x3000, slice Left 0.25, Top 0.4,
                    // Width 0.5 and canvas width 1000 give factor2 2000, factor3 1 and h3 3000. A
                    // span at Left 0.3, Top 0.42 then lands at x 100, y 60.
                    var factor3 = w2 / width1;
                    var h3 = h * factor3;

                    foreach (var span in item.Spans)
                    {
                        var left2 = factor2 * (span.Left - item.Left);
                        var top2 = h3 * (span.Top - item.Top);
                        var width2 = factor2 * span.Width;
                        var height2 = h3 * span.Height;

                        var spanRect = new Rect
                        {
                            Left = (int)Math.Floor(left2),
                            Top = (int)Math.Floor(top2),
                            Right = (int)Math.Ceiling(left2 + width2),
                            Bottom = (int)Math.Ceiling(top2 + height2)
                        };

                        canvas!.DrawRect(spanRect, spanPaint);
                    }
                }
            }

            public void SetData(AutoFillerSlice? item, Bitmap? bitmap)
            {
                this.item = item;
                this.bitmap = bitmap;
                // Invalidate redraws the pixels, and RequestLayout recomputes the height, which
                // depends on the new slice and bitmap.
                Invalidate();
                RequestLayout();
            }
        }

        /// <summary>
        /// OnScroll receives the gesture distances rounded up to whole pixels, and its result
        /// becomes the gesture's return value. OnHide is called on a single tap.
        /// </summary>
        public interface IListener
        {
            bool OnScroll(int dx, int dy);
            void OnHide();
        }

        #endregion

        /// <summary>
        /// Shaded views framing highlightedRect. The left and right views run the full height, and
        /// the top and bottom views fill the gap between them above and below the rectangle.
        /// </summary>
        private View? leftView;
        private View? topView;
        private View? rightView;
        private View? bottomView;

        /// <summary>
        /// data and itemViews stay index-aligned, so card i always shows slice i;
        /// OnPageRangeUpdated relies on this.
        /// </summary>
        private readonly List<AutoFillerSlice> data = new List<AutoFillerSlice>();
        private readonly List<ItemView> itemViews = new List<ItemView>();

        private WeakReference<IPagesSource>? pagesSourceWeakRef;

        private GestureDetector? gestureDetector;

        /// <summary>
        /// Both rectangles are used directly as child positions, so they are in this panel's
        /// coordinates. An empty Rect gives the left, top and bottom views zero width, and the
        /// right view then covers the whole panel.
        /// </summary>
        private Rect highlightedRect = new Rect();
        private Rect visibleRect = new Rect();

        public int FieldPosition { get; private set; }
        public int? InnerIndex { get; private set; }

        private WeakReference<IListener>? listenerWeakRef;

        public FieldHighlightsPanel(Context context) : base(context)
        {
        }

        public FieldHighlightsPanel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FieldHighlightsPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        [RequiresApi(Value = 21)]
        public FieldHighlightsPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
            context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FieldHighlightsPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,
            transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            Clickable = true;
            Focusable = true;

            // The shaded views are added before any card, so cards added later are drawn above
            // them.
            leftView = CreateDummyView();
            AddView(leftView);

            topView = CreateDummyView();
            AddView(topView);

            rightView = CreateDummyView();
            AddView(rightView);

            bottomView = CreateDummyView();
            AddView(bottomView);

            gestureDetector = new GestureDetector(Context, this);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            if (needLayout)
            {
                ViewUtil.Layout(leftView, 0, 0);
                ViewUtil.Layout(topView, highlightedRect.Left, 0);
                ViewUtil.Layout(rightView, highlightedRect.Right, 0);
                ViewUtil.Layout(bottomView, highlightedRect.Left, highlightedRect.Bottom);
            }
            else
            {
                // Math.Max(0, ...) keeps sizes non-negative when the rectangle extends past the
                // panel's edges.
                ViewUtil.SetMeasuredSize(leftView, Math.Max(0, highlightedRect.Left), Math.Max(0, size.Height));
                ViewUtil.SetMeasuredSize(
                    topView,
                    Math.Max(0, highlightedRect.Right - highlightedRect.Left),
                    Math.Max(0, highlightedRect.Top));
                ViewUtil.SetMeasuredSize(
                    rightView,
                    Math.Max(0, size.Width - highlightedRect.Right),
                    Math.Max(0, size.Height));
                ViewUtil.SetMeasuredSize(
                    bottomView,
                    Math.Max(0, highlightedRect.Right - highlightedRect.Left),
                    Math.Max(0, size.Height - highlightedRect.Bottom));
            }

            var currentY = highlightedRect.Bottom;
            var useMeasure = !needLayout;
            var padding = UIDimensions.Section.MarginHorizontal;
            var margin = DpToPxInt(8);

            // Stack height is one margin before each card plus one after the last, so n cards give
            // (n + 1) margins plus their heights. The layout pass reuses the heights from the
            // measure pass.
            var totalHeight = 0;
            foreach (var item in itemViews)
            {
                totalHeight += margin;

                if (useMeasure)
                {
                    var width = size.Width - padding * 2;
                    ViewUtil.Measure(item, width);
                }

                totalHeight += item.MeasuredHeight;
            }
            totalHeight += margin;

            if (needLayout)
            {
                // Cards start just below the highlight but are pulled up so the stack ends at
                // visibleRect.Bottom. E.g. highlight bottom 800, visible bottom 1200, two 300 px
                // cards and a 24 px margin give a total of 672. The start is then min(800, 528) =
                // 528, so the cards overlap the highlight.
                currentY = Math.Min(currentY,
                    visibleRect.Bottom - totalHeight);

                foreach (var item in itemViews)
                {
                    currentY += margin;
                    ViewUtil.Layout(item, padding, currentY);
                    currentY += item.MeasuredHeight;
                }
            }

            // The panel always takes the full size it is offered.
            return size;
        }

        public override bool OnTouchEvent(MotionEvent? e)
        {
            // Every touch goes to the gesture detector. Because OnDown returns true, Down is
            // reported as consumed and the rest of the gesture keeps arriving here.
            return gestureDetector!.OnTouchEvent(e!);
        }

        #region API

        public void SetPagesSource(IPagesSource? pagesSource)
        {
            if (pagesSource == null)
            {
                pagesSourceWeakRef = null;
                return;
            }

            // A weak reference, so the panel does not keep the source alive. Once the source is
            // collected, SetDataToItemView stops updating cards.
            pagesSourceWeakRef = new WeakReference<IPagesSource>(pagesSource);
        }

        /// <summary>
        /// Replaces all slices and reuses existing cards, adding or removing only the difference.
        /// It then fills each card from the pages source; newly added cards start in the loading
        /// state.
        /// </summary>
        public void SetData(int fieldPosition, int? innerIndex, IEnumerable<AutoFillerSlice> data)
        {
            FieldPosition = fieldPosition;
            InnerIndex = innerIndex;

            this.data.Clear();
            this.data.AddRange(data);

            UpdateNumberOfItemViews(this.data.Count);

            for (var i = 0; i < this.data.Count; i++)
            {
                var item = this.data[i];
                var itemView = itemViews[i];
                SetDataToItemView(item, itemView);
            }
        }

        public void SetRects(Rect? highlightedRect, Rect? visibleRect)
        {
            // A null argument becomes an empty rectangle, whose rendering is described at the
            // fields.
            this.highlightedRect = highlightedRect ?? new Rect();
            this.visibleRect = visibleRect ?? new Rect();
            RequestLayout();
        }

        public void SetListener(IListener? listener)
        {
            if (listener == null)
            {
                listenerWeakRef = null;
                return;
            }

            listenerWeakRef = new WeakReference<IListener>(listener);
        }

        /// <summary>
        /// Removes every card but keeps the four shaded views; it requests no relayout itself.
        /// </summary>
        public void Clear()
        {
            FieldPosition = 0;
            InnerIndex = null;

            highlightedRect = new Rect();
            visibleRect = new Rect();

            data.Clear();

            UpdateNumberOfItemViews(0);
        }

        public void OnPageUpdated(int pageIndex)
        {
            // Every slice on the page is refreshed.
            OnPageRangeUpdated(pageIndex, 1);
        }

        public void OnPageRangeUpdated(int pageIndex, int length)
        {
            for (var i = 0; i < data.Count; i++)
            {
                var pageData = data[i];

                // Half-open page range: pageIndex 3 with length 2 refreshes slices on pages 3 and
                // 4 only.
                if (pageData.Page >= pageIndex && pageData.Page < pageIndex + length)
                {
                    var itemView = itemViews[i];
                    SetDataToItemView(pageData, itemView);
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Plain view with a colour background; it draws nothing else.
        /// </summary>
        private View CreateDummyView()
        {
            var view = new View(Context);
            view.SetBackgroundResource(Resource.Color.background_gallery_shadow);
            return view;
        }

        private bool TryGetPagesSource(out IPagesSource? pagesSource)
        {
            if (pagesSourceWeakRef == null)
            {
                pagesSource = null;
                return false;
            }

            return pagesSourceWeakRef.TryGetTarget(out pagesSource);
        }

        private void UpdateNumberOfItemViews(int number)
        {
            // A positive diff means surplus cards, which are removed from the end. A negative diff
            // means a shortfall, e.g. 2 cards for 5 slices gives -3 and three additions.
            var diff = itemViews.Count - number;

            if (diff < 0)
            {
                for (var i = diff; i < 0; i++)
                {
                    AddItemView();
                }
            }
            else if (diff > 0)
            {
                for (var i = 0; i < diff; i++)
                {
                    RemoveItem(itemViews.Last());
                }
            }
        }

        private void AddItemView()
        {
            var view = new ItemView(Context)
            {
                Clickable = true,
                Focusable = true
            };
            itemViews.Add(view);
            AddView(view);
        }

        private void RemoveItem(ItemView? itemView)
        {
            itemViews.Remove(itemView!);
            RemoveView(itemView);
        }

        private void SetDataToItemView(AutoFillerSlice item, ItemView itemView)
        {
            // Without a live pages source the card keeps whatever state it had.
            if (TryGetPagesSource(out var pagesSource))
            {
                var page = item.Page;

                var pageData = pagesSource!.GetPage(item.Page);

                if (pageData == null)
                {
                    // Page not available yet: NotLoaded starts loading and shows the spinner,
                    // Loading asks again but keeps the card's current state, and any other state
                    // shows the error.
                    switch (pagesSource!.GetPageLoadState(page))
                    {
                        case DocumentPageLoadState.NotLoaded:
                            pagesSource!.LoadNextPages(page);
                            itemView.SetLoadingMode();
                            break;
                        case DocumentPageLoadState.Loading:
                            pagesSource!.LoadNextPages(page);
                            break;
                        default:
                            itemView.SetErrorMode();
                            break;
                    }
                }
                else if (pageData!.IsFailed)
                {
                    itemView.SetErrorMode();
                }
                else
                {
                    // The page entry exists but its image may not. In that case the card waits in
                    // the spinner state until a later page update refills it.
                    var bitmap = pagesSource.GetPageImage(page);
                    if (bitmap == null)
                    {
                        itemView.SetLoadingMode();
                    }
                    else
                    {
                        itemView.SetContentMode(item, bitmap);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when no listener was set or when it has been collected.
        /// </summary>
        private bool TryGetListener(out IListener? onScrollListener)
        {
            if (listenerWeakRef == null)
            {
                onScrollListener = null;
                return false;
            }

            return listenerWeakRef.TryGetTarget(out onScrollListener);
        }

        #endregion

        #region GestureDetector.IOnGestureListener

        bool GestureDetector.IOnGestureListener.OnDown(MotionEvent e)
        {
            // Returning true here lets the detector go on to report the later scroll and tap
            // callbacks.
            return true;
        }

        bool GestureDetector.IOnGestureListener.OnFling(MotionEvent? e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return false;
        }

        void GestureDetector.IOnGestureListener.OnLongPress(MotionEvent e)
        {
        }

        bool GestureDetector.IOnGestureListener.OnScroll(MotionEvent? e1, MotionEvent e2, float distanceX, float distanceY)
        {
            if (TryGetListener(out var listener))
            {
                // Distances are previous minus current position, rounded up, so 2.3 becomes 3 and
                // -2.7 becomes -2. The listener's result decides whether the move is consumed.
                return listener!.OnScroll(
                    (int)Math.Ceiling(distanceX),
                    (int)Math.Ceiling(distanceY));
            }
            return false;
        }

        void GestureDetector.IOnGestureListener.OnShowPress(MotionEvent e)
        {
        }

        bool GestureDetector.IOnGestureListener.OnSingleTapUp(MotionEvent e)
        {
            // With no listener set or alive, the tap is not consumed.
            if (TryGetListener(out var listener))
            {
                listener!.OnHide();
                return true;
            }
            return false;
        }

        #endregion
    }
}
