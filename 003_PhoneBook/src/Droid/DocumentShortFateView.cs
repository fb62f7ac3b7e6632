/*
 * Draws a compact one-row summary of a document's execution chain: the first node, an optional
 * dotted ellipsis for the nodes in between, and the last node. Each node is a coloured round icon
 * with the author name below it and an optional execution date. SetData reads the document's
 * execution tree summary, decides which of the three children are visible, and pushes a mode,
 * title and date into each ItemView; the nested views then size and paint themselves from those
 * values. MeasureAndLayout measures children when needLayout is false and places them when it is
 * true, reusing the sizes from the measuring call, so measuring must come first. Connector lines
 * and dots are all drawn at half the 32 dp icon height, so they line up across the row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Core = PhoneBook.Core.BusinessLayer.Model.Documents;
using Organizer = PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;

namespace PhoneBook.Droid
{
    public class DocumentShortFateView : BaseViewGroup
    {
        /// <summary>
        /// Shared with the nested views: it is the ItemView circle diameter and the
        /// EllipsisItemView height, so the ellipsis dots sit at the same height as each icon's
        /// centre.
        /// </summary>
        private static readonly int iconWidthHeight = ViewUtil.DpToPxInt(32);
        private static readonly int iconMargin = ViewUtil.DpToPxInt(4);
        /// <summary>
        /// Thickness of every connector line in both nested views; each line starts half this value
        /// above its y, so it is centred on that y.
        /// </summary>
        private static readonly int lineThickness = ViewUtil.DpToPxInt(1.5f);

        private ItemView leftItemView;
        private EllipsisItemView ellipsisItemView;
        private ItemView rightItemView;

        public DocumentShortFateView(Context context) : base(context) { }
        public DocumentShortFateView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DocumentShortFateView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected DocumentShortFateView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();
            this.SetPaddingVertical(DpToPxInt(8));

            // Both item views get a left arrow line. Only the left one can get a right line (see
            // SetData), so the right item is joined to what precedes it by its own arrow.
            leftItemView = new ItemView(Context) { HasLeftArrow = true };
            AddView(leftItemView);

            ellipsisItemView = new EllipsisItemView(Context);
            AddView(ellipsisItemView);

            rightItemView = new ItemView(Context) { HasLeftArrow = true };
            AddView(rightItemView);
        }

        /// <summary>
        /// Children go left to right in the order GetItemViews yields them, starting at PaddingLeft
        /// with no gaps and no centring. Width is always the offered width; height is top and
        /// bottom padding plus the tallest visible child.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int measuredWidth = size.Width; //This View takes all available width.
            int y = PaddingTop; //Start layout from the top padding.
            int x = PaddingLeft; //Start layout from the left padding.

            int maxH = 0; //Max height of all items.
            foreach (var itemView in GetItemViews())
            {
                // Gone children are neither measured nor placed and add nothing to x, so the next
                // visible child moves into their place.
                if (itemView.IsVisible())
                {
                    // The layout branch uses MeasuredWidth and MeasuredHeight from the previous
                    // measuring call.
                    if (needLayout)
                        itemView.Layout(x, y);
                    else
                        itemView.Measure();

                    x += itemView.MeasuredWidth;
                    if (maxH < itemView.MeasuredHeight)
                        maxH = itemView.MeasuredHeight;
                }
            }

            // Example: with 8 dp padding and children 68 dp and 40 dp tall, the returned height is
            // 8 + 68 + 8 = 84 dp.
            y += maxH; //Move down by max height.
            y += PaddingBottom; //Outdent from the bottom and count it in measured height.

            return new Size(measuredWidth, y);
        }

        /// <summary>
        /// The document and its ExecutionTreeSummary must not be null. FirstNode and LastNode may
        /// each be null, which hides that item view. Every call sets the visibility of all three
        /// children again, so a reused view shows nothing left over from an earlier document.
        /// </summary>
        public void SetData(Core.BusinessLayer.Model.Documents.Document document)
        {
            var execTreeSumm = document.ExecutionTreeSummary;
            bool hasLeftItem = execTreeSumm.FirstNode != null;
            bool hasRightItem = execTreeSumm.LastNode != null;

            ellipsisItemView.SetVisibility(execTreeSumm.HasMoreItem);

            // True only when OrganizerControl exists and its state is On. A null control counts as
            // off, so every date gets the neutral colour in SetExecDate.
            bool onControl = document.OrganizerControl?.State == Organizer.ControlState.On;

            if (hasLeftItem)
            {
                // The left item draws its right connector only when a last node exists, so a
                // single-node chain shows no dangling line.
                leftItemView.HasRightLine = hasRightItem;
                SetDataToView(execTreeSumm.FirstNode, leftItemView, onControl);
                leftItemView.MakeVisible();
            }
            else leftItemView.MakeGone();

            if (hasRightItem)
            {
                SetDataToView(execTreeSumm.LastNode, rightItemView, onControl);
                rightItemView.MakeVisible();
            }
            else rightItemView.MakeGone();
        }

        private void SetDataToView(Organizer.ExecutionNode node, ItemView itemView, bool onControl)
        {
            // Only Execution nodes show an outcome: finished ones get Check and unfinished ones
            // get Problem. Every other execution type is shown as Resolution.
            switch (node.ExecutionType)
            {
                case Organizer.ExecutionType.Execution:
                    itemView.ItemMode = node.IsFinished ? ItemMode.Check : ItemMode.Problem;
                    break;
                default:
                    itemView.ItemMode = ItemMode.Resolution;
                    break;
            }
            // A node without an author leaves the title null.
            itemView.Title = node.Author?.ShortName;
            itemView.SetExecDate(node.ExecDate, onControl, node.IsCentralizedControl);
        }

        /// <summary>
        /// The order is left, ellipsis, right, and MeasureAndLayout places the children in exactly
        /// this order.
        /// </summary>
        private IEnumerable<View> GetItemViews()
        {
            yield return leftItemView;
            yield return ellipsisItemView;
            yield return rightItemView;
        }

        /// <summary>
        /// A dotted separator: three dots near the middle with a short line on each side, drawn at
        /// half the item icon height.
        /// </summary>
        private class EllipsisItemView : View
        {
            private static readonly int numberOfDots = 3;
            private static readonly int numberOfGapsBetweenDots = numberOfDots - 1;
            private static readonly int dotWidthHeight = ViewUtil.DpToPxInt(4);
            private static readonly int gapBetweenDots = ViewUtil.DpToPxInt(4);
            private static readonly int lineMinW = ViewUtil.DpToPxInt(4);
            private static readonly int lineMargin = ViewUtil.DpToPxInt(6);

            public EllipsisItemView(Context context) : base(context) { }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            {
                int measuredWidth = GetDefaultSize(0, widthMeasureSpec);
                // The minimum width is two 4 dp lines, two 6 dp margins, three 4 dp dots and two 4
                // dp gaps: 8 + 12 + 12 + 8 = 40 dp. GetDefaultSize with 0 returns the spec size
                // for AT_MOST and EXACTLY and 0 for UNSPECIFIED, so the width is the larger of 40
                // dp and that size.
                int w = lineMinW * 2 + lineMargin * 2 + dotWidthHeight * numberOfDots + gapBetweenDots * numberOfGapsBetweenDots;
                if (w < measuredWidth)
                    w = measuredWidth;
                // The height is the icon diameter only, with no room for the name and date rows
                // that the item views add.
                SetMeasuredDimension(w, iconWidthHeight);
            }

            protected override void OnDraw(Canvas canvas)
            {
                base.OnDraw(canvas);

                using var paint = new Paint(PaintFlags.AntiAlias)
                {
                    Color = ViewUtil.GetColor(Resource.Color.layoutDocumentsFateDontEnterIcon)
                };
                paint.SetStyle(Paint.Style.Fill);

                // The three dots and their two gaps take 3 × 4 + 2 × 4 = 20 dp. This value
                // positions the dots and also sizes the side lines.
                int dotsW = dotWidthHeight * numberOfDots + gapBetweenDots * numberOfGapsBetweenDots;
                int dotX = (Width - dotsW) / 2;
                int dotY = iconWidthHeight / 2;
                for (int i = 0; i < numberOfDots; i++)
                {
                    int r = dotWidthHeight / 2;
                    canvas.DrawCircle(dotX, dotY, r, paint);
                    // Each step advances by one dot width plus one gap, which is 8 dp.
                    dotX += dotWidthHeight + gapBetweenDots;
                }

                // Each side line gets half of what is left after the dots and both margins. At the
                // minimum 40 dp width this is (40 − 20 − 12) / 2 = 4 dp. The right line starts at
                // Width − lineW, so it ends at the right edge.
                int lineW = (Width - dotsW - lineMargin * 2) / 2;
                DrawLine(canvas, paint, 0, dotY, lineW);
                DrawLine(canvas, paint, Width - lineW, dotY, lineW);
            }

            /// <summary>
            /// Fills a bar lineWidth long and lineThickness high, starting at x and centred on y.
            /// </summary>
            private void DrawLine(Canvas canvas, Paint paint, int x, int y, int lineWidth)
            {
                var rect = new Rect()
                {
                    Left = x,
                    Top = y - lineThickness / 2,

                };
                rect.Right = rect.Left + lineWidth;
                rect.Bottom = rect.Top + lineThickness;
                canvas.DrawRect(rect, paint);
            }
        }

        /// <summary>
        /// One chain node: a coloured circle with a mode icon, optional connector lines beside it,
        /// and below it the author name and an optional date with a control sticker.
        /// </summary>
        private class ItemView : BaseViewGroup
        {
            /// <summary>
            /// Length of each connector line. The item reserves this length on both sides of the
            /// icon, whether or not the lines are drawn.
            /// </summary>
            private readonly int lineWidth = ViewUtil.DpToPxInt(30);

            public bool HasLeftArrow { get; set; }
            public bool HasRightLine { get; set; }
            public ItemMode ItemMode { get; set; }
            public string Title { get => userNameView.Text; set => userNameView.Text = value; }

            private TextView userNameView, execDateView, controlStickerView;

            public ItemView(Context context) : base(context) { }

            protected override void Initialize()
            {
                base.Initialize();
                // A ViewGroup skips OnDraw by default; without this call the circle, icon and
                // lines would not be painted.
                SetWillNotDraw(false);

                userNameView = new TextView(Context)
                {
                    TextAlignment = TextAlignment.Center,
                    Ellipsize = TextUtils.TruncateAt.End
                };
                userNameView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                userNameView.SetTextSize(ComplexUnitType.Sp, 13);
                userNameView.SetSingleLine();
                userNameView.SetIncludeFontPadding(false); // to fix space
                AddView(userNameView);

                execDateView = new TextView(Context);
                execDateView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                execDateView.SetTextSize(ComplexUnitType.Sp, 13);
                execDateView.SetSingleLine();
                execDateView.SetIncludeFontPadding(false); // to fix space
                execDateView.SetVisibility(false);
                AddView(execDateView);

                controlStickerView = new TextView(Context);
                StickerHelper.SetControlStickerStyle(controlStickerView, false);
                AddView(controlStickerView);
            }

            /// <summary>
            /// The width is fixed at 30 + 4 + 32 + 4 + 30 = 100 dp. The height stacks the 32 dp
            /// icon, a 4 dp gap, the name row and, when a date is shown, a 2 dp gap and the date
            /// row.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                //Measured size does not depend on the size parameter.
                int measuredWidth = lineWidth + iconMargin + iconWidthHeight + iconMargin + lineWidth;
                int measuredHeight = 0;

                measuredHeight += iconWidthHeight + DpToPxInt(4);

                //Layout userNameView.
                if (needLayout)
                    userNameView.Layout((measuredWidth - userNameView.MeasuredWidth) / 2, measuredHeight);
                else
                {
                    userNameView.Measure();
                    // A name wider than the 100 dp item is measured again with the item width
                    // passed, to keep it within the item. The view is also set to a single line
                    // that ellipsizes at the end.
                    if (userNameView.MeasuredWidth > measuredWidth)
                        userNameView.Measure(measuredWidth);
                }
                measuredHeight += userNameView.MeasuredHeight;

                //Layout execDateView and controlSticker.
                if (execDateView.IsVisible())
                {
                    measuredHeight += DpToPxInt(2);

                    // The sticker is measured and placed only while it is visible; SetExecDate
                    // decides its visibility.
                    bool controlStickerIsNeeded = controlStickerView.IsVisible();

                    if (needLayout)
                    {
                        int spacing = DpToPxInt(4);
                        // The date and the sticker are centred as one group by shifting left by
                        // half of the spacing plus the sticker width. Example: width 100, date 60,
                        // sticker 20, spacing 4 gives x = 20 − 12 = 8, so the date spans 8–68 and
                        // the sticker starts at 72.
                        int x = (measuredWidth - execDateView.MeasuredWidth) / 2;
                        if (controlStickerIsNeeded)
                            x -= (spacing + controlStickerView.MeasuredWidth) / 2;
                        execDateView.Layout(x, measuredHeight);
                        x += execDateView.MeasuredWidth + spacing;

                        if (controlStickerIsNeeded)
                        {
                            // Centres the sticker vertically on the date row.
                            int y = measuredHeight + (execDateView.MeasuredHeight - controlStickerView.MeasuredHeight) / 2;
                            controlStickerView.Layout(x, y);
                        }
                    }
                    else
                    {
                        execDateView.Measure();
                        if (controlStickerIsNeeded)
                            controlStickerView.Measure();
                    }
                    measuredHeight += execDateView.MeasuredHeight;
                }

                return new Size(measuredWidth, measuredHeight);
            }

            protected override void OnDraw(Canvas canvas)
            {
                base.OnDraw(canvas);

                // Each of the three enum values maps to a colour; the throw only fires for a value
                // outside the enum.
                int color = ItemMode switch
                {
                    ItemMode.Check => Resource.Color.layoutDocumentsFateOkIconBackground,
                    ItemMode.Problem => Resource.Color.layoutDocumentsFatePrevIconBackground,
                    ItemMode.Resolution => Resource.Color.layoutOrganizerDocumentIconBackground,
                    _ => throw new NotImplementedException(),
                };
                using var paint = new Paint(PaintFlags.AntiAlias) { Color = GetColor(color) };
                paint.SetStyle(Paint.Style.Fill);

                int y = 0;
                int r = iconWidthHeight / 2;
                // The circle is one icon diameter wide, at the top and horizontally centred. With
                // the 100 dp width it spans 34–66 dp, leaving the 4 dp margin next to each 30 dp
                // line.
                canvas.DrawCircle(Width / 2, y + r, r, paint);

                int iconID = ItemMode switch
                {
                    ItemMode.Check => Resource.Drawable.ic_fate_ok,
                    ItemMode.Problem => Resource.Drawable.ic_fate_excess,
                    ItemMode.Resolution => Resource.Drawable.ic_abortion_not_considered,
                    _ => throw new NotImplementedException(),
                };
                // The drawable is loaded on every draw and centred inside the circle at its
                // intrinsic size.
                var checkIcon = Context.Resources.GetDrawable(iconID, null);

                int iconW = checkIcon.IntrinsicWidth;
                int iconH = checkIcon.IntrinsicHeight;
                int left = (Width - iconW) / 2;
                int top = y + (iconWidthHeight - iconH) / 2;
                int right = left + iconW;
                int bottom = top + iconH;
                checkIcon.SetBounds(left, top, right, bottom);
                checkIcon.Draw(canvas);

                // The lines use the same colour as the ellipsis dots.
                paint.Color = GetColor(Resource.Color.layoutDocumentsFateDontEnterIcon);

                // The left line runs from 0 to 30 dp and ends in the arrowhead; the right line
                // fills the last 30 dp. Both lines sit at the height of the circle's centre.
                if (HasLeftArrow)
                    DrawLine(canvas, paint, 0, y + r, true);

                if (HasRightLine)
                    DrawLine(canvas, paint, Width - lineWidth, y + r, false);

                y += iconWidthHeight;
            }

            /// <summary>
            /// (Re)Set exec date next to item.
            /// </summary>
            /// Date to show.
            /// <param name="date"></param>
            /// If date is null, hide exec date.
            /// <param name="onControl"></param>
            public void SetExecDate(DateTime? date, bool onControl, bool onCentralizedControl)
            {
                // The colour depends only on the calendar day. It is tertiary when control is off
                // or the day is after today, error for today, and warning for earlier days.
                // Example: a date from yesterday gets warning when on control and tertiary when
                // not.
                if (date is DateTime realDate)
                {
                    int colorID;
                    DateTime dateDayPart = realDate.Date;
                    DateTime today = DateTime.Today;
                    if (!onControl || dateDayPart > today)
                        colorID = Resource.Color.textColorTertiary;
                    else if (dateDayPart == today)
                        colorID = Resource.Color.textColorError;
                    else
                        colorID = Resource.Color.textColorWarning;

                    execDateView.Text = realDate.ToString("dd.MM.yyyy");
                    execDateView.SetTextColor(GetColor(colorID));
                    execDateView.SetVisibility(true);

                    // The control sticker can only appear together with a date.
                    controlStickerView.SetVisibility(onCentralizedControl);
                }
                else
                {
                    // With no date, the text is cleared and both views are hidden, so the next
                    // measuring call drops the date row from the height.
                    execDateView.Text = string.Empty;
                    execDateView.SetVisibility(false);
                    controlStickerView.SetVisibility(false);
                }
            }

            /// <summary>
            /// Draws a bar lineWidth long from x, centred on y. With an arrowhead the bar is 1 dp
            /// shorter, and the arrowhead's right edge lands on x + lineWidth, centred on y.
            /// </summary>
            private void DrawLine(Canvas canvas, Paint paint, int x, int y, bool withArrowhead)
            {
                Drawable arrowhead = null;
                if (withArrowhead)
                    arrowhead = Resources.GetDrawable(Resource.Drawable.ic_arrow_for_line, null);

                var rect = new Rect()
                {
                    Left = x,
                    Top = y - lineThickness / 2,

                };
                rect.Right = rect.Left + lineWidth;
                rect.Bottom = rect.Top + lineThickness;
                if (arrowhead != null)
                    rect.Right -= DpToPxInt(1);

                canvas.DrawRect(rect, paint);
                if (arrowhead != null)
                {
                    int arrowheadW = arrowhead.IntrinsicWidth;
                    int arrowheadH = arrowhead.IntrinsicHeight;
                    int ax = x + lineWidth - arrowheadW;
                    int ay = y - arrowheadH / 2;
                    int aRight = ax + arrowheadW;
                    int aBottom = ay + arrowheadH;
                    arrowhead.SetBounds(ax, ay, aRight, aBottom);
                    arrowhead.Draw(canvas);
                }
            }
        }

        /// <summary>
        /// Set in SetDataToView; in OnDraw it selects both the circle colour and the icon.
        /// </summary>
        private enum ItemMode { Check, Problem, Resolution }
    }
}
