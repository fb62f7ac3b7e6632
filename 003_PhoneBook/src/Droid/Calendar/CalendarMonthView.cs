/*
 * Lays out one month as a Monday-first grid: a row of seven weekday labels above six rows of seven
 * CalendarDayView cells, each cell with an optional number label below it. Configure sets the
 * month offset and number mode and calls Update. Update asks the data source, which is held only
 * weakly, for the month, the selected date, availability and per-day numbers, then hides cells
 * outside the month or past its week count. MeasureAndLayout spreads the cells over the given
 * space, never going below the static minimum sizes. Without a live data source the current month
 * shows, nothing is selected, every day is available and clicks do nothing.
 */
using Android;
using Android.App;
using AndroidX.Core.View;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Font = PhoneBook.Droid.Font;

namespace PhoneBook.Droid.Calendar
{
    public class CalendarMonthView : BaseViewGroup
    {
        #region constants

        private const int DaysInWeek = 7;
        private const int WeeksMaxCount = 6;

        #endregion constants

        #region properties

        /// <summary>
        /// Month offset handed to the data source's GetMonthForPosition.
        /// </summary>
        private int position;
        private bool withNumbers;
        /// <summary>
        /// Weak, so the page does not keep the data source alive. When it is unset or collected,
        /// every lookup falls back to its default.
        /// </summary>
        private WeakReference<ICalendarMonthDataSource> dataSourceWeakRef;

        private readonly TextView[] dayOfWeekTVs = new TextView[DaysInWeek];
        /// <summary>
        /// Forty-two cells indexed as week*7+weekday with Monday at 0. dayNumberViews uses the same
        /// index.
        /// </summary>
        private readonly CalendarDayView[] dayViews = new CalendarDayView[DaysInWeek * WeeksMaxCount];
        private readonly TextView[] dayNumberViews = new TextView[DaysInWeek * WeeksMaxCount];

        #endregion properties

        public CalendarMonthView(Context context) : base(context)
        {
        }

        public CalendarMonthView(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        #region access

        /// <summary>
        /// These read resources on every access, so each use inside the layout loops fetches them
        /// again.
        /// </summary>
        private static int DayPaddingHorizontal => Application.Context.Resources.GetDimensionInt(Resource.Dimension.calendar_day_padding_horizontal);
        private static int DayPaddingVertical => Application.Context.Resources.GetDimensionInt(Resource.Dimension.calendar_day_padding_vertical);
        private static int DayMinGapHorizontal => Application.Context.Resources.GetDimensionInt(Resource.Dimension.calendar_day_min_gap_horizontal);
        private static int DayMinGapVertical => Application.Context.Resources.GetDimensionInt(Resource.Dimension.calendar_day_min_gap_vertical);
        private static int DayOfWeekTvH => Application.Context.Resources.GetDimensionInt(Resource.Dimension._20dp);
        private static int DayOfWeekTvMarginTop => Application.Context.Resources.GetDimensionInt(Resource.Dimension._8dp);
        private static int DayOfWeekTvMarginBottom => Application.Context.Resources.GetDimensionInt(Resource.Dimension._12dp);
        /// <summary>
        /// Height of the weekday header band, including its margins.
        /// </summary>
        private static int DayOfWeekTotalH => DayOfWeekTvMarginTop + DayOfWeekTvH + DayOfWeekTvMarginBottom;
        private static int DayNumberTextSize => Application.Context.Resources.GetDimensionInt(Resource.Dimension._9ssp);

        #endregion access

        protected override void Initialize()
        {
            base.Initialize();

            // Labels run Monday to Sunday, matching the column order produced by
            // GetFirstMondayBackward.
            var week = new string[] { "Пн", "Вт", "Ср", "Чт", "Пт", "Сб", "Вс" };
            for (int i = 0; i < dayOfWeekTVs.Length; i++)
            {
                TextView tv = new TextView(Context)
                {
                    Text = week[i],
                    TextAlignment = Android.Views.TextAlignment.Center,
                };

                dayOfWeekTVs[i] = tv;
                tv.SetAllCaps(true);
                tv.SetTypeface(Font.Medium, Android.Graphics.TypefaceStyle.Normal);
                tv.SetTextSize(Android.Util.ComplexUnitType.Px, GetDimension(Resource.Dimension._7sp));
                tv.SetTextColor(GetColor(Resource.Color.mine_shaft, 0.3f));
                AddView(tv);
            }

            for (int i = 0; i < dayViews.Length; i++)
            {
                var tv = new CalendarDayView(Context)
                {
                    Clickable = true,
                };
                dayViews[i] = tv;
                // The handler stays attached for the view's lifetime and forwards clicks only
                // while the data source is alive.
                tv.Click += HandleDayClicked;
                AddView(tv);
            }

            for (int i = 0; i < dayNumberViews.Length; i++)
            {
                TextView tv = new TextView(Context)
                {
                    TextAlignment = Android.Views.TextAlignment.Center,
                };
                dayNumberViews[i] = tv;
                tv.SetTextColor(GetColor(Resource.Color.black_60));
                tv.SetTypeface(Font.Medium, Android.Graphics.TypefaceStyle.Normal);
                tv.SetTextSize(Android.Util.ComplexUnitType.Px, DayNumberTextSize);
                tv.SetIncludeFontPadding(false);
                AddView(tv);
            }
        }

        /// <summary>
        /// Called first with needLayout false to measure, then with true to place. Placement reads
        /// the MeasuredWidth and MeasuredHeight left by the earlier pass.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            int height = size.Height;

            int minWidth = GetMinWidth(this.withNumbers) + PaddingLeft + PaddingRight;
            if (width < minWidth)
                width = minWidth;

            int minHeight = GetMinHeight(this.withNumbers) + PaddingTop + PaddingBottom;
            if (height < minHeight)
                height = minHeight;

            var dayViewSize = GetDayPreferredSize();

            int dayWidth = dayViewSize.Width;
            int dayHeight = dayViewSize.Height;

            int dayNumberHeight = this.withNumbers ? GetDayNumberHeight() : 0;
            int weeksCount = this.GetWeeksCount();
            // Width left after padding and six gaps, split over seven columns and rounded up. For
            // example, 700 px wide with no padding and 10 px gaps gives ceil(640/7) = 92.
            int layoutDayWidth = (int)Math.Ceiling((width - PaddingLeft - DayMinGapHorizontal * 6 - PaddingRight) / (double)DaysInWeek);
            // Height is split over only the visible weeks, so a five-week month gets taller rows
            // than a six-week one. The header, the gaps and the number rows are taken out first.
            int layoutDayHeight = (int)Math.Ceiling((height - PaddingTop - DayOfWeekTotalH - DayMinGapVertical * (weeksCount - 1) - (dayNumberHeight * weeksCount) - PaddingBottom) / (double)weeksCount);

            // A column or row is never smaller than the day view plus its padding on both sides.
            layoutDayWidth = Math.Max(layoutDayWidth, dayWidth + DayPaddingHorizontal * 2);
            layoutDayHeight = Math.Max(layoutDayHeight, dayHeight + DayPaddingVertical * 2);

            for (int i = 0; i < DaysInWeek; i++)
            {
                TextView tv = dayOfWeekTVs[i];
                if (needLayout)
                {
                    int ltx = PaddingLeft + (layoutDayWidth + DayMinGapHorizontal) * i + (layoutDayWidth - tv.MeasuredWidth) / 2;
                    int lty = PaddingTop + DayOfWeekTvMarginTop + (DayOfWeekTvH - tv.MeasuredHeight) / 2;
                    ViewUtil.Layout(tv, ltx, lty);
                }
                else
                {
                    ViewUtil.Measure(tv);
                }
            }

            for (int w = 0; w < WeeksMaxCount; w++)
            {
                // Top of the day view in week w: rows stack with their number row and gap, and the
                // fixed-size day view is centered vertically in the row height.
                int ty = PaddingTop + (DayOfWeekTotalH) + (layoutDayHeight + dayNumberHeight + DayMinGapVertical) * w + (layoutDayHeight - dayHeight) / 2;
                for (int i = 0; i < DaysInWeek; i++)
                {
                    int dayViewPosition = w * DaysInWeek + i;
                    CalendarDayView dayView = dayViews[dayViewPosition];
                    TextView dayNumberView = dayNumberViews[dayViewPosition];

                    if (needLayout)
                    {
                        // Centers the fixed-size day view within its column.
                        int tx = PaddingLeft + (layoutDayWidth + DayMinGapHorizontal) * i + (layoutDayWidth - dayWidth) / 2;
                        ViewUtil.Layout(dayView, x: tx, y: ty);
                    }
                    else
                    {
                        // Day views always get their preferred size, not the column size; the
                        // column only sets the spacing.
                        ViewUtil.SetMeasuredSize(dayView, dayWidth, dayHeight);
                    }

                    // Labels hidden by Update are skipped in both passes.
                    if (ViewUtil.IsVisible(dayNumberView))
                    {
                        if (needLayout)
                        {
                            // Uses dayView.Left and Width from the Layout call just above, so the
                            // day view must be placed first in each iteration.
                            int tx = dayView.Left + ((dayView.Width - dayNumberView.MeasuredWidth) / 2);
                            ViewUtil.Layout(dayNumberView, x: tx, y: dayView.Bottom); // overflow day view
                        }
                        else
                        {
                            ViewUtil.Measure(dayNumberView);
                        }
                    }
                }
            }

            return new Size(width, height);
        }

        /// <summary>
        /// Both values are stored before Update, because Update and the next layout read them.
        /// </summary>
        public void Configure(int position, bool withNumbers)
        {
            this.position = position;
            this.withNumbers = withNumbers;
            Update();
        }

        public void Update()
        {
            // The Monday on or before the month's reference date. Cell k shows this date plus k
            // days.
            var dateRangeInMonth = GetBeginDate();
            var curMonth = GetCurrentMonth();
            var selectedDate = GetSelectedDate();
            int weeksCount = GetWeeksCount();

            for (int i = 0; i < WeeksMaxCount; i++)
            {
                // Rows past the month's week count stay hidden, even though their cells still get
                // dates.
                bool weekVisible = i < weeksCount;

                for (int j = 0; j < DaysInWeek; j++)
                {
                    int position = i * 7 + j;
                    var dayView = dayViews[position];
                    var dayNumberView = dayNumberViews[position];
                    DateTime date = dateRangeInMonth.AddDays(position).Date;

                    // Compares date parts; a null selection matches no cell.
                    bool isSelected = selectedDate?.Date == date;
                    dayView.SetData(date, selected: isSelected);

                    bool available = IsAvailableDate(date);
                    // Unavailable days are dimmed and disabled.
                    dayView.Alpha = available ? 1 : 0.2f;
                    dayView.Enabled = available;

                    // Only the Month is compared, so leading and trailing days from neighboring
                    // months are hidden.
                    bool dayViewVisible = date.Month == curMonth.Month && weekVisible;
                    ViewUtil.SetVisibility(dayView, dayViewVisible);

                    int? dayNumber = null;
                    if (dayViewVisible && withNumbers)
                    {
                        if (TryGetDataSource(out var source))
                        {
                            dayNumber = source.GetNumberForDay(date);
                        }
                    }
                    // Empty text means no number, and the next line hides the label in that case.
                    dayNumberView.Text = dayNumber?.ToString() ?? string.Empty;
                    ViewUtil.SetVisibility(dayNumberView, !string.IsNullOrEmpty(dayNumberView.Text));
                }
            }
        }

        public void SetDataSource(ICalendarMonthDataSource dataSource)
        {
            this.dataSourceWeakRef = dataSource == null ? null : new WeakReference<ICalendarMonthDataSource>(dataSource);
        }

        #region static

        /// <summary>
        /// Seven columns of day width plus padding on both sides, plus six gaps.
        /// </summary>
        public static int GetMinWidth(bool withNumbers)
        {
            int dayWidth = GetDayPreferredSize().Width;
            return ((dayWidth + DayPaddingHorizontal * 2) * DaysInWeek) + (DayMinGapHorizontal * (DaysInWeek - 1));
        }

        /// <summary>
        /// Always reserves six weeks, so the minimum fits the longest month layout. Number rows are
        /// added only when withNumbers is true.
        /// </summary>
        public static int GetMinHeight(bool withNumbers)
        {
            var dayViewSize = GetDayPreferredSize();
            int dayHeight = dayViewSize.Height;
            int dayNumberHeight = withNumbers ? GetDayNumberHeight() : 0;
            return DayOfWeekTotalH + (((dayHeight + DayPaddingVertical * 2) + dayNumberHeight) * WeeksMaxCount) + (DayMinGapVertical * (WeeksMaxCount - 1));
        }

        #endregion static

        #region private

        private DateTime GetBeginDate()
        {
            var date = GetCurrentMonth();
            return GetFirstMondayBackward(date);
        }

        /// <summary>
        /// Without a data source, this is the first of today's month.
        /// </summary>
        private DateTime GetCurrentMonth()
        {
            if (TryGetDataSource(out var source))
                return source.GetMonthForPosition(position);
            return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }

        private DateTime? GetSelectedDate()
        {
            if (TryGetDataSource(out var source))
                return source.GetSelectedDate();
            return null;
        }

        /// <summary>
        /// Returns true when there is no data source, so every day is enabled by default.
        /// </summary>
        private bool IsAvailableDate(DateTime date)
        {
            return !TryGetDataSource(out var source) || source.IsAvailableDay(date);
        }

        /// <summary>
        /// Days in the month plus the blank cells before the reference date's weekday, rounded up
        /// to whole weeks. A 31-day month whose reference date is a Sunday (index 7) needs 31+6 =
        /// 37 cells, which is 6 weeks; a 28-day month starting on a Monday needs exactly 4.
        /// </summary>
        private int GetWeeksCount()
        {
            var date = GetCurrentMonth();
            int count = DateTime.DaysInMonth(date.Year, date.Month) + GetDayIndexOfWeek(date.DayOfWeek) - 1;
            int weeks = (count / 7) + ((count % 7) > 0 ? 1 : 0);
            return weeks;
        }

        private bool TryGetDataSource(out ICalendarMonthDataSource source)
        {
            if (dataSourceWeakRef == null)
            {
                source = null;
                return false;
            }
            // Also returns false when the target has been collected.
            return dataSourceWeakRef.TryGetTarget(out source);
        }

        #endregion private

        #region static private

        /// <summary>
        /// Maps DayOfWeek to Monday=1 through Sunday=7, since DayOfWeek gives Sunday as 0.
        /// </summary>
        private static int GetDayIndexOfWeek(DayOfWeek dayOfWeek) => (int)dayOfWeek == 0 ? 7 : (int)dayOfWeek;

        /// <summary>
        /// Steps back by the day index minus one: a Wednesday (3) moves back 2 days, a Sunday (7)
        /// moves back 6, and a Monday returns itself.
        /// </summary>
        private static DateTime GetFirstMondayBackward(DateTime date)
        {
            int currentDayIndex = CalendarMonthView.GetDayIndexOfWeek(date.DayOfWeek);
            var weekStartDate = date.AddDays(-currentDayIndex + 1);
            return weekStartDate;
        }

        private static Size GetDayPreferredSize()
        {
            return CalendarDayView.GetPreferredSize();
        }

        /// <summary>
        /// The row height is the number text size in pixels; those labels have font padding turned
        /// off.
        /// </summary>
        private static int GetDayNumberHeight()
        {
            return DayNumberTextSize;
        }

        /// <summary>
        /// sender is the clicked CalendarDayView, whose Date was set by the last Update.
        /// </summary>
        private void HandleDayClicked(object sender, EventArgs e)
        {
            if (sender is CalendarDayView view && TryGetDataSource(out var source))
            {
                source.OnDayClicked(view.Date);
            }
        }

        #endregion static private
    }
}
