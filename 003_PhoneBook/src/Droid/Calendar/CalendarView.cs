/*
 * Shows one month at a time in a horizontally paged calendar, with a header holding the month
 * title, a Today button and previous/next arrows. Each page index equals the adapter's middle item
 * plus the number of months from StartMonth, so CalcPosition and GetMonthForPosition convert
 * between months and pages in both directions. Configure must run before paging or selection,
 * because it sets StartMonth and passes the min/max page offsets to the adapter. The adapter reads
 * month, selection, availability and day numbers back through ICalendarMonthDataSource. Selection
 * changes refresh the affected pages and raise SelectedDateChanged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.ViewPager.Widget;
using AndroidX.RecyclerView.Widget;

using DateTime = System.DateTime;

namespace PhoneBook.Droid.Calendar {
    /// <summary>
    /// A two-pass view: MeasureAndLayout sizes the header and pager when needLayout is false, then
    /// positions them when it is true.
    /// </summary>
    public class CalendarView : BaseViewGroup, ICalendarMonthDataSource, ViewPager.IOnPageChangeListener
    {
        private const string CurrentMonthDateFormat = "MMMM yyyy";

        private Button monthButton, todayButton;
        private ImageButton prevMonthButton, nextMonthButton;

        private ViewPager viewPager;
        private CalendarMonthAdapter adapter;

        // start of current month
        public DateTime StartMonth { get; private set; }
        /// <summary>
        /// Kept as a date with no time part, and null when nothing is selected.
        /// </summary>
        public DateTime? SelectedDate { get; private set; }

        /// <summary>
        /// A null bound means no limit, because lifted DateTime comparisons with null are always
        /// false.
        /// </summary>
        public DateTime? MinDate { get; private set; }
        public DateTime? MaxDate { get; private set; }

        /// <summary>
        /// Converts the pager's current page back to a month. For example, three pages past the
        /// middle item gives StartMonth plus three months.
        /// </summary>
        public DateTime CurrentMonth => StartMonth.AddMonths(viewPager.CurrentItem - adapter.MiddleItem);

        public event EventHandler SelectedDateChanged;

        /// <summary>
        /// Held weakly so the calendar does not keep its delegate alive. Once the delegate is
        /// collected, day numbers become null and month-shown callbacks stop.
        /// </summary>
        private System.WeakReference<ICalendarDelegate> delegateWeakRef;

        public CalendarView(Context context) : base(context)
        { }

        public CalendarView(Context context, IAttributeSet attrs) : base(context, attrs)
        { }

        public CalendarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        { }

        public CalendarView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected CalendarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        { }

        protected override void Initialize()
        {
            base.Initialize();

            // The adapter must exist before the SetPadding call below, because the override
            // forwards padding to it.
            adapter = new CalendarMonthAdapter(this);
            viewPager = new ViewPager(Context) { 
                Adapter = adapter
            };

            // set current item to middle
            viewPager.SetCurrentItem(adapter.MiddleItem, false);
            viewPager.AddOnPageChangeListener(this);

            AddView(viewPager);

            // Month button
            monthButton = CreateButton();
            // The month title is display only and is styled as primary text rather than as an
            // accent action.
            monthButton.Clickable = false;
            monthButton.SetTextColor(GetColor(Resource.Color.textColorPrimary));

            AddView(monthButton);

            // Today button
            todayButton = CreateButton();
            todayButton.Text = Context.GetText(Resource.String.today);
            todayButton.SetTextColor(GetColorStateList(Resource.Color.defaultAccentTextColor));
            todayButton.Click += TodayButton_Click;

            AddView(todayButton);

            // Previous month button
            prevMonthButton = CreateImageButton(Resource.Drawable.ic_chevron_left);
            prevMonthButton.Click += PrevMonthButton_Click;

            AddView(prevMonthButton);

            // Next month button
            nextMonthButton = CreateImageButton(Resource.Drawable.ic_chevron_right);
            nextMonthButton.Click += NextMonthButton_Click;

            AddView(nextMonthButton);



            var paddingLeftRight = GetDimensionInt(Resource.Dimension.calendarHorizontalPadding);
            var paddingRight = GetDimensionInt(Resource.Dimension.calendarHorizontalPaddingRight);
            var paddingTop = GetDimensionInt(Resource.Dimension.calendarVerticalPaddingTop);
            var paddingBottom = GetDimensionInt(Resource.Dimension.calendarVerticalPaddingBottom);

            // The left value is used for both the left padding and the adapter's item padding. The
            // right side has its own dimension.
            SetPadding(paddingLeftRight, paddingTop, paddingRight, paddingBottom);

            // Default setup with the current month, no bounds and day numbers enabled.
            Configure(DateTime.Today, null, null, true);
        }

        /// <summary>
        /// Height is built up top to bottom: top padding, then vertical spacing, header row,
        /// vertical spacing, pager height and bottom padding.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var width = size.Width;
            var height = PaddingTop;

            var itemPadding = GetDimensionInt(Resource.Dimension.calendarButtonPadding);
            var prevPointSpacing = GetDimensionInt(Resource.Dimension.calendarPreviousTodayPadding);
            var textPadding = GetDimensionInt(Resource.Dimension.calendarButtonTextPadding);

            var paddingVertical = GetDimensionInt(Resource.Dimension.calendarVerticalPadding);

            // top padding
            height += paddingVertical;

            // Measure pass. The arrows keep their natural width, and the month title and Today
            // button shrink to fit the space left of them.
            if (!needLayout)
            {
                ViewUtil.Measure(prevMonthButton);
                ViewUtil.Measure(nextMonthButton);

                var btnWidth = prevMonthButton.MeasuredWidth + itemPadding + nextMonthButton.MeasuredWidth + PaddingRight;

                ViewUtil.Measure(monthButton);

                // Width left for the title after the left padding, the gap before the arrows and
                // the arrow block. For example, a width of 400 with 16 left padding, 8 gap and 120
                // of arrows leaves 256.
                var maxTextW = width - PaddingLeft - prevPointSpacing - btnWidth;

                if (monthButton.MeasuredWidth > maxTextW)
                {
                    // resize month button
                    ViewUtil.Measure(monthButton, maxTextW);
                }

                if (ViewUtil.IsVisible(todayButton))
                {
                    ViewUtil.Measure(todayButton);

                    // The Today button only gets what the title leaves over, minus the gap between
                    // the two texts.
                    var spaceForTodayBtn = maxTextW - monthButton.MeasuredWidth - textPadding;

                    // resize today button
                    if (todayButton.MeasuredWidth > spaceForTodayBtn)
                        ViewUtil.Measure(todayButton, spaceForTodayBtn);
                }
            }

            // The header row is as tall as the month title, and each other header view is centred
            // vertically within that height.
            var headerH = monthButton.MeasuredHeight;

            if (needLayout)
            {
                // Layout pass. The arrows are placed from the right edge leftwards, while the
                // title and Today button are placed from the left padding rightwards.
                int x = width - PaddingRight;

                x -= nextMonthButton.MeasuredWidth;
                ViewUtil.Layout(nextMonthButton, x, height + (headerH - nextMonthButton.MeasuredHeight) / 2);

                x -= itemPadding + prevMonthButton.MeasuredWidth;
                ViewUtil.Layout(prevMonthButton, x, height + (headerH - prevMonthButton.MeasuredHeight) / 2);

                x -= prevPointSpacing;

                var monthLeft = PaddingLeft;
                ViewUtil.Layout(monthButton, monthLeft, height + (headerH - monthButton.MeasuredHeight) / 2);

                monthLeft += monthButton.MeasuredWidth;

                if (ViewUtil.IsVisible(todayButton))
                {
                    monthLeft += textPadding;

                    ViewUtil.Layout(todayButton, monthLeft, height + (headerH - todayButton.MeasuredHeight) / 2);

                    monthLeft += todayButton.MeasuredWidth;
                }
            }

            height += headerH + paddingVertical;

            if (needLayout)
            {
                ViewUtil.Layout(viewPager, 0, height);
            }
            else
            {
                // The pager is sized to the full width and to the adapter's minimum item height.
                // Its measured height then feeds the total below.
                ViewUtil.SetMeasuredSize(viewPager, width, adapter.GetItemMinHeight());
            }

            height += viewPager.MeasuredHeight + PaddingBottom;

            return new Size(width, height);
        }

        /// <summary>
        /// Horizontal padding is copied to every month page with zero vertical padding, so day
        /// grids line up with the header's left edge.
        /// </summary>
        public override void SetPadding(int left, int top, int right, int bottom)
        {
            adapter.SetItemPadding(left, 0, right, 0);

            base.SetPadding(left, top, right, bottom);
        }

        /// <summary>
        /// Public selection scrolls without animation and does not raise SelectedDateChanged.
        /// </summary>
        public bool SetSelectedDate(DateTime? date)
        {
            return SetSelectedDate(date, false, false);
        }

        /// <summary>
        /// Rejects reversed bounds and start dates outside them. It then stores StartMonth before
        /// computing positions, because CalcPosition measures from it.
        /// </summary>
        public void Configure(DateTime startDate, DateTime? minDate = null, DateTime? maxDate = null, bool withNumbers = false)
        {
            // maxDate cannot be less than minDate
            if (maxDate != null && minDate != null && maxDate.Value < minDate.Value)
                throw new ArgumentException("maxDate cannot be less than minDate");

            // Only the month of startDate matters for paging, so it is reduced to day 1.
            var startMonth = new DateTime(startDate.Year, startDate.Month, 1);

            // check if startDate is not less than minDate
            if (startDate.AddMonths(1).AddDays(-1) < minDate || startDate > maxDate)
            {
                throw new ArgumentException("Invalid value for startDate");
            }

            StartMonth = startMonth;

            MinDate = minDate?.Date;
            MaxDate = maxDate?.Date;

            var minPosition = minDate == null ? (int?)null : CalcPosition(minDate.Value);
            var maxPosition = maxDate == null ? (int?)null : CalcPosition(maxDate.Value);

            // Bounds are handed to the adapter as month offsets from StartMonth, with 0 as the
            // start month itself.
            adapter.Configure(minPosition, 0, maxPosition, withNumbers);

            // check if SelectedDate is between minDate and maxDate
            if (SelectedDate != null && (SelectedDate < MinDate || SelectedDate > MaxDate))
            {
                SelectedDate = null;

                OnSelectedDateChanged();
            }

            // set current item for view
            var position = SelectedDate == null ? 0 : CalcPosition(SelectedDate.Value);
            // The pager opens on the selected date's month when there is one, otherwise on
            // StartMonth.
            viewPager.SetCurrentItem(adapter.MiddleItem + position, false);

            UpdateHeader();
        }

        public void SetDelegate(ICalendarDelegate @delegate)
        {
            if (@delegate == null)
            {
                this.delegateWeakRef = null;
            }
            else
            {
                this.delegateWeakRef = new System.WeakReference<ICalendarDelegate>(@delegate);
            }

            // Pages are rebuilt so day numbers are fetched again from the new delegate, or dropped
            // when it is null.
            Redraw();
        }

        public void Redraw()
        {
            adapter.NotifyDataSetChanged();
        }

        // for update number
        public void NotifyDayNumbersUpdated(DateTime month)
        {
            // Months have nothing to refresh when day numbers are off.
            if (!adapter.WithNumbers)
                return;

            var pos = adapter.MiddleItem + CalcPosition(month);
            adapter.NotifyItemChanged(pos);
        }

        private void UpdateHeader()
        {
            void updateAlpha(ImageButton button)
            {
                // Disabled arrows are dimmed to half opacity.
                button.Alpha = button.Enabled ? 1.0f : 0.5f;
            }

            var monthText = CurrentMonth.ToString(CurrentMonthDateFormat);
            monthButton.Text = monthText;

            var position = viewPager.CurrentItem;

            // The arrows are enabled only while there is a page before or after the current one
            // within the adapter's MinItem..MaxItem range.
            prevMonthButton.Enabled = position > adapter.MinItem;
            nextMonthButton.Enabled = position < adapter.MaxItem;

            updateAlpha(prevMonthButton);
            updateAlpha(nextMonthButton);

            var todayPosition = adapter.MiddleItem + CalcPosition(DateTime.Today);

            // Today is disabled when its month lies outside the allowed page range.
            todayButton.Enabled = (todayPosition >= adapter.MinItem && todayPosition <= adapter.MaxItem);
        }

        private int CalcPosition(DateTime date)
        {
            return CalcPosition(date.Month, date.Year);
        }

        /// <summary>
        /// Month offset from StartMonth. For example, StartMonth in month 11 of year Y and a date
        /// in month 2 of year Y+1 give (1)*12 + 2 - 11 = 3.
        /// </summary>
        private int CalcPosition(int month, int year)
        {
            return (year - StartMonth.Year) * 12 + month - StartMonth.Month;
        }

        /// <summary>
        /// Returns false when nothing changes or when the date is outside the bounds. Passing null
        /// clears the selection unless it is already null.
        /// </summary>
        private bool SetSelectedDate(DateTime? date, bool animated, bool raiseEvent)
        {
            // check min/max date
            var _date = date?.Date;

            // A null date never fails the bound checks, because null comparisons are false.
            if (_date == SelectedDate || (_date < MinDate || _date > MaxDate))
                return false;

            var oldSelectedDate = SelectedDate;
            SelectedDate = date?.Date;

            // Both the old and the new month pages are refreshed so the highlight moves. They may
            // be the same page.
            if (oldSelectedDate != null)
            {
                var oldIndex = adapter.MiddleItem + CalcPosition(oldSelectedDate.Value);

                adapter.NotifyItemChanged(oldIndex);
            }

            if (SelectedDate != null)
            {
                var newIndex = adapter.MiddleItem + CalcPosition(SelectedDate.Value);

                adapter.NotifyItemChanged(newIndex);

                // The pager follows the new selection to its month.
                viewPager.SetCurrentItem(newIndex, animated);
            }

            if (raiseEvent)
            {
                OnSelectedDateChanged();
            }

            return true;
        }

        private Button CreateButton()
        {
            var btn = new Button(Context)
            {
                Ellipsize = TextUtils.TruncateAt.End,
                TextAlignment = TextAlignment.TextStart,
            };

            // Minimum sizes and padding are zeroed so the header measures to the bare text and can
            // be shrunk in the measure pass.
            btn.SetSingleLine();
            btn.SetMinWidth(0);
            btn.SetMinimumWidth(0);

            btn.SetMinHeight(0);
            btn.SetMinimumHeight(0);

            btn.SetPadding(0, 0, 0, 0);

            btn.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            btn.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.calendarMonthButtonText));
            // A transparent background removes the default button chrome.
            btn.SetBackgroundResource(Android.Resource.Color.Transparent);
            btn.SetAllCaps(false);
            btn.SetIncludeFontPadding(false);

            return btn;
        }

        /// <summary>
        /// The icon padding enlarges the touch area around each chevron.
        /// </summary>
        private ImageButton CreateImageButton(int imageId)
        {
            var padding = GetDimensionInt(Resource.Dimension.calendarIconPadding);
            var button = new ImageButton(Context);
            button.SetMinimumWidth(0);
            button.SetMinimumHeight(0);
            button.SetPadding(padding, padding, padding, padding);
            button.SetBackgroundResource(Android.Resource.Color.Transparent);
            button.SetImageResource(imageId);

            return button;
        }

        /// <summary>
        /// Returns false both when no delegate is set and when the weakly held one has been
        /// collected.
        /// </summary>
        private bool TryGetDelegate(out ICalendarDelegate target)
        {
            if (this.delegateWeakRef == null)
            {
                target = null;
                return false;
            }
            else
            {
                return this.delegateWeakRef.TryGetTarget(out target);
            }
        }

        /// <summary>
        /// Position here is an offset from StartMonth, not a pager index.
        /// </summary>
        private DateTime GetMonthForPosition(int position)
        {
            return StartMonth.AddMonths(position);
        }


        #region Implementation of ICalendarMonthDataSource

        DateTime ICalendarMonthDataSource.GetMonthForPosition(int position)
        {
            return GetMonthForPosition(position);
        }

        DateTime? ICalendarMonthDataSource.GetSelectedDate()
        {
            return SelectedDate;
        }

        void ICalendarMonthDataSource.OnDayClicked(DateTime day)
        {
            // Taps on a day go through the same checks as programmatic selection, but they do
            // raise SelectedDateChanged.
            SetSelectedDate(day, false, true);
        }

        bool ICalendarMonthDataSource.IsAvailableDay(DateTime day)
        {
            // check min/max date
            if (day < MinDate || day > MaxDate)
                return false;

            return true;
        }

        int? ICalendarMonthDataSource.GetNumberForDay(DateTime date)
        {
            if (TryGetDelegate(out var @delegate))
            {
                return @delegate.GetDayNumber(date);
            }

            return null;
        }

        #endregion


        #region Implementation of ViewPager.IOnPageChangeListener

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        { }

        /// <summary>
        /// Pager indices are turned into month offsets before the delegate is told which month is
        /// now visible.
        /// </summary>
        public void OnPageSelected(int position)
        {
            if (TryGetDelegate(out var @delegate))
            {
                // position = 0 -> StartMonth
                var dt = GetMonthForPosition(position - adapter.MiddleItem);

                @delegate.OnMonthShown(dt);
            }

            // update header
            UpdateHeader();
        }

        public void OnPageScrollStateChanged(int state)
        { }

        #endregion


        #region Events

        private void OnSelectedDateChanged()
        {
            SelectedDateChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// First tries to select today, which also scrolls with animation. If today is already
        /// selected or out of bounds, it falls back to just scrolling to today's month when that
        /// page is in range.
        /// </summary>
        private void TodayButton_Click(object sender, EventArgs e)
        {
            var today = DateTime.Today;

            if (SetSelectedDate(today, true, true))
            {
                return;
            }

            var todayPosition = adapter.MiddleItem + CalcPosition(today);

            if (todayPosition < adapter.MinItem || todayPosition > adapter.MaxItem)
            {
                // disabled
                return;
            }

            viewPager.SetCurrentItem(todayPosition, true);
        }

        /// <summary>
        /// Steps one page back with animation. Page 0 is treated as the end.
        /// </summary>
        private void PrevMonthButton_Click(object sender, EventArgs e)
        {
            var position = viewPager.CurrentItem;

            if (position == 0)
            {
                // disabled
                return;
            }

            viewPager.SetCurrentItem(position - 1, true);
        }

        /// <summary>
        /// Steps one page forward with animation. The adapter's last item is treated as the end.
        /// </summary>
        private void NextMonthButton_Click(object sender, EventArgs e)
        {
            var position = viewPager.CurrentItem;

            if (position == adapter.Count - 1)
            {
                // disabled
                return;
            }

            viewPager.SetCurrentItem(position + 1, true);
        }

        #endregion
    }
}
