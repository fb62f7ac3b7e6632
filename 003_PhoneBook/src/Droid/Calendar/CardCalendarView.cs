/*
 * Wraps a CalendarView in a rounded card and exposes its state, selection event and configuration
 * methods unchanged by forwarding each one to the inner view. The inner view is created in
 * Initialize and fills the card during measuring and layout.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using System;

namespace PhoneBook.Droid.Calendar {
    public class CardCalendarView : Widgets.BaseCardView
    {
        private CalendarView calendarView;

        public CardCalendarView(Context context) : base(context)
        { }

        public CardCalendarView(Context context, IAttributeSet attrs) : base(context, attrs)
        { }

        public CardCalendarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        { }
        protected CardCalendarView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        { }
        public DateTime StartMonth => calendarView.StartMonth;
        public DateTime? SelectedDate => calendarView.SelectedDate;
        public DateTime? MinDate => calendarView.MinDate;
        public DateTime? MaxDate => calendarView.MaxDate;
        public DateTime CurrentMonth => calendarView.CurrentMonth;

        /// <summary>
        /// Handlers are attached directly to the inner calendar, so the sender they receive is that
        /// CalendarView, not the card.
        /// </summary>
        public event EventHandler SelectedDateChanged
        {
            add
            {
                calendarView.SelectedDateChanged += value;
            }

            remove
            {
                calendarView.SelectedDateChanged -= value;
            }
        }

        /// <summary>
        /// The corner radius comes from the shared card radius dimension.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Radius 
            Radius = GetDimension(Resource.Dimension.defaultCardRadius);

            // add calendar view
            this.calendarView = new CalendarView(Context);

            AddView(this.calendarView);
        }

        /// <summary>
        /// The inner calendar is measured at the full available size and placed at the card's
        /// origin. The card then reports the calendar's measured size as its own.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            if (needLayout)
            {
                ViewUtil.Layout(calendarView, 0, 0);
            }
            else
            {
                ViewUtil.SetMeasuredSize(calendarView, size.Width, size.Height);
            }

            return new Size(calendarView.MeasuredWidth, calendarView.MeasuredHeight);
        }


        public bool SetSelectedDate(DateTime? date)
        {
            return calendarView.SetSelectedDate(date);
        }

        /// <summary>
        /// Bounds checks and exceptions come from CalendarView.Configure.
        /// </summary>
        public void Configure(DateTime startDate, DateTime? minDate = null, DateTime? maxDate = null, bool withNumber = false)
        {
            calendarView.Configure(startDate, minDate, maxDate, withNumber);
        }

        public void SetDelegate(ICalendarDelegate @delegate)
        {
            calendarView.SetDelegate(@delegate);
        }

        public void Redraw()
        {
            calendarView.Redraw();
        }

        public void NotifyDayNumbersUpdated(DateTime month)
        {
            calendarView.NotifyDayNumbersUpdated(month);
        }
    }
}
