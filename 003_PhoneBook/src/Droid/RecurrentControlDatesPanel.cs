/*
 * Shows a heading, a list of title/date rows for recurring control deadlines and a button that
 * collapses or expands the list. SetData turns the date list into Line records, then brings the
 * row views' count, content and visibility and the button up to date, in that order. The expanded
 * flag, toggled by the button, decides whether only the first row or every row is shown. Row views
 * are only ever added, so rows beyond the current line count stay as hidden children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class RecurrentControlDatesPanel : BaseViewGroup
    {
        TextView titleView;
        Button btn;

        /// <summary>
        /// lines holds the data for the current rows. lineViews holds the created row views, and
        /// there can be more of these than lines, with the surplus hidden.
        /// </summary>
        readonly List<Line> lines = new List<Line>();
        readonly List<LineView> lineViews = new List<LineView>();
        bool expanded;

        public RecurrentControlDatesPanel(Context context) : base(context)
        {
        }

        public RecurrentControlDatesPanel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecurrentControlDatesPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public RecurrentControlDatesPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected RecurrentControlDatesPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            titleView = new TextView(Context)
            {
                Text = "Контрольные периоды:"
            };
            titleView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 17);
            titleView.SetTextColor(GetColor(Resource.Color.black));
            AddView(titleView);

            var padH = DpToPxInt(12);
            var padV = DpToPxInt(8);

            btn = new Button(Context)
            {
                Elevation = GetDimension(Resource.Dimension.button_elevation)
            };
            btn.SetMinWidth(0);
            btn.SetMinimumWidth(0);
            btn.SetMinHeight(0);
            btn.SetMinimumHeight(0);
            btn.SetPadding(padH, padV, padH, padV);
            btn.SetAllCaps(false);
            btn.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            btn.SetTextSize(ComplexUnitType.Sp, 14);
            btn.SetTextColor(GetColor(Resource.Color.blue));
            btn.SetBackgroundResource(Resource.Drawable.button_control_control_period);
            btn.Click += Btn_Click;
            AddView(btn);

            UpdateBtn();
        }

        /// <summary>
        /// With needLayout false it measures, and with true it places the children using the sizes
        /// measured before. Hidden rows and a hidden button take no height.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var width = size.Width;
            var measuredHeight = this.PaddingTop;

            if (needLayout)
            {
                titleView.Layout(this.PaddingLeft, measuredHeight);
            }
            else
            {
                titleView.Measure(width - this.PaddingLeft - PaddingRight);
            }
            measuredHeight += titleView.MeasuredHeight + DpToPxInt(6);

            foreach (var lineView in lineViews)
            {
                if (lineView.IsVisible())
                {
                    if (needLayout)
                    {
                        lineView.Layout(this.PaddingLeft, measuredHeight);
                    }
                    else
                    {
                        lineView.Measure(width - this.PaddingLeft - PaddingRight);
                    }
                    measuredHeight += lineView.MeasuredHeight;
                }
            }

            if (btn.IsVisible())
            {
                measuredHeight += DpToPxInt(12);
                if (needLayout)
                {
                    btn.Layout(this.PaddingLeft, measuredHeight);
                }
                else
                {
                    btn.Measure();
                }
                measuredHeight += btn.MeasuredHeight;
            }

            measuredHeight += this.PaddingBottom;

            return new Size(width, measuredHeight);
        }

        /// <summary>
        /// Builds up to five numbered rows, an ellipsis row when the deadlines go on past what is
        /// listed, and a final row. For example, eight dates with no final date and not endless
        /// give rows 1 to 5, "..." and a last row with dates[7], seven in all. Six dates give rows
        /// 1 to 5 and dates[5] as the last row, with no ellipsis. Three endless dates give rows 1
        /// to 3 and "...". The expanded state is kept across calls.
        /// </summary>
        public void SetData(List<DateTime> dates, DateTime? finalDate, bool endlessly)
        {
            lines.Clear();
            const int MAX_CONTROL_DATES = 5; //количество видимых сроков: первые пять и последний
            for (int i = 0; i < dates.Count && i < MAX_CONTROL_DATES; i++)
            {
                var date = dates[i];
                var line = new Line
                {
                    Title = $"{i + 1}-й срок исполнения:",
                    Content = date.ToString("dd.MM.yyyy")
                };
                lines.Add(line);
            }
            if (endlessly || finalDate != null || dates.Count > 6)
            {
                var line = new Line
                {
                    Title = "...",
                };
                lines.Add(line);
            }

            DateTime? lastDate = null;
            if (finalDate != null)
            {
                lastDate = finalDate;
            }
            else if (dates.Count > 5)
            {
                lastDate = dates.Last();
            }
            if (lastDate != null)
            {
                var line = new Line
                {
                    Title = "Последний срок исполнения:",
                    Content = lastDate.Value.ToString("dd.MM.yyyy")
                };
                lines.Add(line);
            }

            UpdateLineViewsCount();
            SetDataToLineViews();
            UpdateLineViewsVisibility();
            UpdateBtn();
        }

        /// <summary>
        /// Empties the rows and collapses the panel. The row views stay as children, now all
        /// hidden, together with the button.
        /// </summary>
        public void Clear()
        {
            lines.Clear();
            expanded = false;

            UpdateLineViewsCount();
            SetDataToLineViews();
            UpdateLineViewsVisibility();
            UpdateBtn();
        }

        /// <summary>
        /// Only adds views when there are more lines than views. Shrinking is handled by
        /// UpdateLineViewsVisibility hiding the extras.
        /// </summary>
        private void UpdateLineViewsCount()
        {
            var delta = lines.Count - lineViews.Count;
            if (delta > 0)
            {
                for (int i = 0; i < delta; i++)
                {
                    var lineView = new LineView(Context);
                    lineViews.Add(lineView);
                    AddView(lineView);
                }
            }
        }
        private void SetDataToLineViews()
        {
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                var lineView = lineViews[i];
                lineView.SetData(line);
            }
        }

        private void UpdateLineViewsVisibility()
        {
            for (int i = 0; i < lineViews.Count; i++)
            {
                // A row is shown only if it has data, and then only the first row unless the panel
                // is expanded.
                lineViews[i].SetVisibility(i < lines.Count && (i == 0 || expanded));
            }
        }

        private void UpdateBtn()
        {
            btn.Text = expanded ? "Свернуть" : "Показать все сроки";
            // The toggle is hidden when there is at most one row, since collapsing would change
            // nothing.
            btn.SetVisibility(lines.Count > 1);
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            expanded = !expanded;
            UpdateLineViewsVisibility();
            UpdateBtn();
        }

        class Line
        {
            public string Title { get; set; }
            public string Content { get; set; }
        }

        class LineView : BaseViewGroup
        {
            TextView titleView, contentView;

            public LineView(Context context) : base(context)
            {
            }

            protected override void Initialize()
            {
                base.Initialize();

                var padV = DpToPxInt(10);
                this.SetPadding(0, padV, 0, padV);

                titleView = new TextView(Context)
                {
                    Ellipsize = TextUtils.TruncateAt.End
                };
                titleView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                titleView.SetTextSize(ComplexUnitType.Sp, 17);
                titleView.SetTextColor(GetColor(Resource.Color.black_gray));
                AddView(titleView);

                contentView = new TextView(Context)
                {
                    Ellipsize = TextUtils.TruncateAt.End
                };
                contentView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                contentView.SetTextSize(ComplexUnitType.Sp, 17);
                contentView.SetSingleLine();
                contentView.SetTextColor(GetColor(Resource.Color.gray));
                AddView(contentView);
            }

            /// <summary>
            /// The title is measured in the width left after the single-line date, a 16 dp gap and
            /// the padding, and is ellipsized to fit. The date is right-aligned. The row is as tall
            /// as the taller of the two plus the vertical padding.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                var width = size.Width;
                var measuredHeight = this.PaddingTop;

                var contentIsVisible = contentView.IsVisible();
                if (needLayout)
                {
                    titleView.Layout(this.PaddingLeft, this.PaddingTop);
                    if (contentIsVisible)
                    {
                        contentView.Layout(width - contentView.MeasuredWidth - this.PaddingRight, measuredHeight);
                    }
                }
                else
                {
                    var w = width - this.PaddingLeft - PaddingRight;
                    if (contentIsVisible)
                    {
                        contentView.Measure();
                        w -= DpToPxInt(16) + contentView.MeasuredWidth;
                    }
                    titleView.Measure(w);
                }

                if (contentIsVisible)
                {
                    measuredHeight += Math.Max(titleView.MeasuredHeight, contentView.MeasuredHeight);
                }
                else
                {
                    measuredHeight += titleView.MeasuredHeight;
                }
                measuredHeight += this.PaddingBottom;

                return new Size(width, measuredHeight);
            }

            public void SetData(Line data)
            {
                titleView.Text = data.Title;
                contentView.Text = data.Content;
                // Rows without content, such as the ellipsis row, hide the date view, so the title
                // gets the full width.
                contentView.SetVisibility(!string.IsNullOrEmpty(contentView.Text));
            }
        }
    }
}
