/*
 * Shows one resolution executor as a row with an arrow icon and a bold short name. An optional due
 * date and optional responsible and control stickers follow the name, and an optional collapsible
 * list of recurrent-control periods can appear beneath the row. SetData fills the views from a
 * ResolutionTo and decides what is visible. MeasureAndLayout then sizes the row in a measure pass
 * and places it in a layout pass that reuses those sizes and the same visibility flags. The nested
 * RecurrentControlPeriodsPanel keeps one TextView per non-current period plus a toggle button that
 * shows or hides them all. The static HighlightedUserId and HighlightColor are shared by every
 * instance and are read during SetData.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid
{
    public class ResolutionExecutorView : BaseViewGroup
    {
        /// <summary>
        /// Shared by all instances. When set, an executor whose User.ServerId matches gets
        /// HighlightColor behind the name, unless that executor has its own NameHighlightSetting.
        /// </summary>
        public static string HighlightedUserId
        {
            get;
            set;
        }

        /// <summary>
        /// Applied only through the HighlightedUserId match in SetData.
        /// </summary>
        public static Android.Graphics.Color HighlightColor
        {
            get;
            set;
        }

        public ResolutionExecutorView(Context context) : base(context)
        {
        }

        public ResolutionExecutorView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ResolutionExecutorView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ResolutionExecutorView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ResolutionExecutorView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Children are created once here; SetData later changes only their text, background
            // and visibility.
            arrowView = new ImageView(Context);
            arrowView.SetImageResource(Resource.Drawable.ic_chevron_right_secondary_blue);
            AddView(arrowView);
            executorTextView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.End
            };
            executorTextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            executorTextView.SetTextSize(ComplexUnitType.Px, GetDimensionInt(Resource.Dimension.text_size_7));
            executorTextView.SetTextColor(GetColor(Resource.Color.black_3));
            executorTextView.SetSingleLine(true);
            AddView(executorTextView);
            dateTextView = new TextView(Context);
            dateTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            dateTextView.SetTextSize(ComplexUnitType.Px, GetDimensionInt(Resource.Dimension.text_size_7));
            dateTextView.SetTextColor(GetColor(Resource.Color.gray_12));
            AddView(dateTextView);
            controlSticker = new TextView(Context);
            StickerHelper.SetControlStickerStyle(controlSticker, false);
            AddView(controlSticker);
            responsibleSticker = new TextView(Context);
            StickerHelper.SetResponsibleStickerStyle(responsibleSticker);
            AddView(responsibleSticker);
            rcPeriodsPanel = new RecurrentControlPeriodsPanel(Context);
            AddView(rcPeriodsPanel);
        }

        /// <summary>
        /// Returns the passed width and, as height, the first row's height plus the periods panel's
        /// measured height when that panel is visible.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            int marginBetweenViews = GetMarginBetweenViews();
            bool hasDate = ViewUtil.IsVisible(dateTextView);
            bool hasControl = ViewUtil.IsVisible(controlSticker);
            bool hasResp = ViewUtil.IsVisible(responsibleSticker);
            if (!needLayout)
            {
                ViewUtil.Measure(arrowView);
                ViewUtil.Measure(executorTextView);
                // The name width starts as the inner width minus the arrow and one margin, and
                // then loses each visible extra's width plus a margin. With width 500, offsets 20
                // each, arrow 30, margin 10 and a date of 100, this gives 500-40-30-10-100-10 =
                // 310.
                int executorTextWidth = width - InnerOffsetHorizontal * 2 - arrowView.MeasuredWidth - marginBetweenViews;
                if (hasDate)
                {
                    ViewUtil.Measure(dateTextView);
                    executorTextWidth = executorTextWidth - dateTextView.MeasuredWidth - marginBetweenViews;
                }
                if (hasResp)
                {
                    ViewUtil.Measure(responsibleSticker);
                    executorTextWidth = executorTextWidth - responsibleSticker.MeasuredWidth - marginBetweenViews;
                }
                if (hasControl)
                {
                    ViewUtil.Measure(controlSticker);
                    executorTextWidth = executorTextWidth - controlSticker.MeasuredWidth - marginBetweenViews;
                }
                // The name keeps its natural width when it fits and is only measured again at the
                // remaining width when it is too long; the date and stickers are never shrunk.
                if (executorTextView.MeasuredWidth > executorTextWidth)
                {
                    ViewUtil.Measure(executorTextView, executorTextWidth, int.MaxValue, true, false);
                }
            }
            // The row height is the tallest of the arrow, the name and the visible extras, and
            // every item below is centred vertically by half the height difference.
            int height = executorTextView.MeasuredHeight;
            if (height < arrowView.MeasuredHeight)
            {
                height = arrowView.MeasuredHeight;
            }
            if (hasDate && height < dateTextView.MeasuredHeight)
            {
                height = dateTextView.MeasuredHeight;
            }
            if (hasResp && height < responsibleSticker.MeasuredHeight)
            {
                height = responsibleSticker.MeasuredHeight;
            }
            if (hasControl && height < controlSticker.MeasuredHeight)
            {
                height = controlSticker.MeasuredHeight;
            }
            if (needLayout)
            {
                // Items go left to right in a fixed order (arrow, name, date, responsible sticker,
                // control sticker), each advancing x by its width plus the margin, so the extras
                // follow directly after the name.
                int x = InnerOffsetHorizontal;
                ViewUtil.Layout(arrowView, x, (height - arrowView.MeasuredHeight) / 2);
                x = x + arrowView.MeasuredWidth + marginBetweenViews;
                ViewUtil.Layout(executorTextView, x, (height - executorTextView.MeasuredHeight) / 2);
                x = x + executorTextView.MeasuredWidth + marginBetweenViews;
                if (hasDate)
                {
                    ViewUtil.Layout(dateTextView, x, (height - dateTextView.MeasuredHeight) / 2);
                    x = x + dateTextView.MeasuredWidth + marginBetweenViews;
                }
                if (hasResp)
                {
                    ViewUtil.Layout(responsibleSticker, x, (height - responsibleSticker.MeasuredHeight) / 2);
                    x = x + responsibleSticker.MeasuredWidth + marginBetweenViews;
                }
                if (hasControl)
                {
                    ViewUtil.Layout(controlSticker, x, (height - controlSticker.MeasuredHeight) / 2);
                    x = x + controlSticker.MeasuredWidth + marginBetweenViews;
                }
            }
            // Holds the running total height: it starts at the row height, serves as the top of
            // the periods panel and then grows by that panel's height.
            int rcPanelWidth = height;
            if (ViewUtil.IsVisible(rcPeriodsPanel))
            {
                // The panel is indented to line up with the name, after the arrow and one margin.
                int x = InnerOffsetHorizontal + arrowView.MeasuredWidth + marginBetweenViews;
                if (needLayout)
                {
                    ViewUtil.Layout(rcPeriodsPanel, x, rcPanelWidth);
                }
                else
                {
                    ViewUtil.Measure(rcPeriodsPanel, width - x - InnerOffsetHorizontal);
                }
                rcPanelWidth += rcPeriodsPanel.MeasuredHeight;
            }
            return new Size(width, rcPanelWidth);
        }

        public void SetData(ResolutionTo executor)
        {
            executorTextView.Text = executor.User.ShortName;
            // The name view is hidden when the short name is null or empty.
            ViewUtil.SetVisibility(executorTextView, !string.IsNullOrEmpty(executorTextView.Text));
            // Перечень периодов
            bool hasRecurrentControlPeriods = executor.RecurrentControl?.Periods?.Any() == true;
            if (hasRecurrentControlPeriods)
            {
                // Current periods are dropped. If every period is current, the filtered list is
                // empty and the panel stays hidden; with one current and one non-current period,
                // the panel shows a single row.
                List<RecurrentControlPeriod> rcPeriods = new List<RecurrentControlPeriod>(executor.RecurrentControl.Periods.Where(x => !x.IsCurrent));
                if (rcPeriods.Any())
                {
                    rcPeriodsPanel.SetData(rcPeriods);
                    ViewUtil.SetVisibility(rcPeriodsPanel, true);
                }
                else
                {
                    ViewUtil.SetVisibility(rcPeriodsPanel, false);
                }
            }
            else
            {
                ViewUtil.SetVisibility(rcPeriodsPanel, false);
            }
            // Дата
            var date = executor.CurrentExecDate;
            if (date != null)
            {
                // The date is formatted with the dd.MM.yyyy pattern after the "до " prefix.
                dateTextView.Text = $"до {date.Value:dd.MM.yyyy}";
                ViewUtil.SetVisibility(dateTextView, true);
            }
            else
            {
                ViewUtil.SetVisibility(dateTextView, false);
            }
            // Фамилия И.О.
            if (executor.NameHighlightSetting != null)
            {
                // An explicit NameHighlightSetting wins: its value is converted from an HTML
                // colour string, with Transparent passed alongside.
                executorTextView.SetBackgroundColor(global::Utility.ColorConverter.GetColorFromHtml(executor.NameHighlightSetting.Value, Android.Graphics.Color.Transparent));
            }
            else if (HighlightedUserId != null && executor.User.ServerId == HighlightedUserId)
            {
                executorTextView.SetBackgroundColor(HighlightColor);
            }
            else
            {
                // Clearing the background removes any highlight left from an earlier SetData call
                // on the same view.
                executorTextView.Background = null;
            }
            // Стикеры
            ViewUtil.SetVisibility(controlSticker, executor.IsCentralizedControl);
            ViewUtil.SetVisibility(responsibleSticker, executor.IsResp);
        }

        private int GetMarginBetweenViews()
        {
            return GetDimensionInt(Resource.Dimension.margin_small_5);
        }

        // Private

        private ImageView arrowView;

        private TextView executorTextView;

        private TextView dateTextView;

        private TextView responsibleSticker;

        private TextView controlSticker;

        private RecurrentControlPeriodsPanel rcPeriodsPanel;

        /// <summary>
        /// Lists the non-current periods under a toggle button. Rows are created or removed to
        /// match the period count, and all rows follow one shared expanded flag.
        /// </summary>
        private class RecurrentControlPeriodsPanel : BaseViewGroup
        {
            public RecurrentControlPeriodsPanel(Context context) : base(context)
            {
            }

            protected override void Initialize()
            {
                base.Initialize();
                btn = new Button(Context)
                {
                    Typeface = Font.Regular,
                    Background = null
                };
                btn.SetMinWidth(0);
                btn.SetMinimumWidth(0);
                btn.SetMinHeight(0);
                btn.SetMinimumHeight(0);
                btn.SetTextSize(ComplexUnitType.Sp, 15);
                btn.SetTextColor(ViewUtil.GetColor(Resource.Color.predefined_blue));
                btn.SetAllCaps(false);
                btn.SetSingleLine();
                ViewUtil.SetPaddingHorizontal(btn, 0);
                ViewUtil.SetPaddingVertical(btn, DpToPxInt(2));
                btn.Click += Btn_Click;
                AddView(btn);
            }

            /// <summary>
            /// Stacks the toggle button and each visible period row down from PaddingTop. The
            /// button is measured at its natural size and the rows at the inner width, so while
            /// collapsed only the button adds height.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                int width = size.Width;
                int y = PaddingTop;
                if (ViewUtil.IsVisible(btn))
                {
                    if (needLayout)
                    {
                        ViewUtil.Layout(btn, PaddingLeft, y);
                    }
                    else
                    {
                        ViewUtil.Measure(btn);
                    }
                    y += btn.MeasuredHeight;
                }
                foreach (TextView tv in itemViews)
                {
                    if (ViewUtil.IsVisible(tv))
                    {
                        if (needLayout)
                        {
                            ViewUtil.Layout(tv, PaddingLeft, y);
                        }
                        else
                        {
                            ViewUtil.Measure(tv, width - PaddingLeft - PaddingRight);
                        }
                        y += tv.MeasuredHeight;
                    }
                }
                y += PaddingBottom;
                return new Size(width, y);
            }

            public void SetData(List<RecurrentControlPeriod> periods)
            {
                // Every new data set starts collapsed, whatever the previous state was.
                expanded = false;
                // The row pool is resized first so that itemViews[i] exists for every index the
                // loop below reads.
                UpdateItemsCount(periods.Count);
                for (int i = 0; i < periods.Count; i++)
                {
                    RecurrentControlPeriod data = periods[i];
                    TextView tv = itemViews[i];
                    SpannableStringBuilder ssb = new SpannableStringBuilder();
                    // Each row reads "Период N: " in one colour followed by ExecDate as dd.MM.yyyy
                    // in another. ExclusiveExclusive keeps each span limited to the text appended
                    // with it.
                    ssb.Append($"Период {data.N}: ", new Android.Text.Style.ForegroundColorSpan(GetColor(Resource.Color.gray_17)), SpanTypes.ExclusiveExclusive);
                    ssb.Append(data.ExecDate.ToString("dd.MM.yyyy"), new Android.Text.Style.ForegroundColorSpan(new Color(244, 44, 69)), SpanTypes.ExclusiveExclusive);
                    tv.TextFormatted = ssb;
                }
                UpdateBtnTitle();
                UpdateItemsVisibility();
            }

            // Private

            private Button btn;

            /// <summary>
            /// Toggled by the button and applied to every row at once.
            /// </summary>
            bool expanded;

            private readonly List<TextView> itemViews = new List<TextView>();

            private void UpdateItemsCount(int count)
            {
                // With 5 rows and a count of 3, delta is -2, so the removal loop runs for i = -2
                // and -1 and drops the last two rows; a count of 7 would instead append two new
                // rows.
                int delta = count - itemViews.Count;
                if (delta > 0)
                {
                    for (int i = 0; i < delta; i++)
                    {
                        TextView tv = new TextView(Context)
                        {
                            Ellipsize = TextUtils.TruncateAt.End
                        };
                        tv.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                        tv.SetTextSize(ComplexUnitType.Sp, 15);
                        ViewUtil.SetPaddingVertical(tv, DpToPxInt(2));
                        itemViews.Add(tv);
                        AddView(tv);
                    }
                }
                else if (delta < 0)
                {
                    for (int i = delta; i < 0; i++)
                    {
                        // The last row is always the one removed, so the remaining rows keep their
                        // index order.
                        TextView tv = itemViews[itemViews.Count - 1];
                        itemViews.Remove(tv);
                        RemoveView(tv);
                    }
                }
            }

            private void UpdateItemsVisibility()
            {
                foreach (TextView tv in itemViews)
                {
                    ViewUtil.SetVisibility(tv, expanded);
                }
            }

            private void UpdateBtnTitle()
            {
                btn.Text = expanded ? "Скрыть периоды" : "Показать периоды";
            }

            private void Btn_Click(object sender, System.EventArgs e)
            {
                // A toggle only flips visibility and the button title; the row texts set by
                // SetData stay as they were.
                expanded = !expanded;
                UpdateBtnTitle();
                UpdateItemsVisibility();
            }
        }
    }
}
