/*
 * Drives a date field with an expandable CalendarView. Tapping the select-date view toggles
 * IsPickerVisible, which shows the calendar and highlights the date text. Picks on the calendar
 * flow through CalendarView_DateChange into SelectedDate, whose setter refreshes the text, moves
 * the calendar and raises SelectedDateChanged. MinimumDate keeps the calendar's lower bound, and
 * any selection, at or after a floor of 1 January 2000. Reset clears the selection and restores
 * that floor.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Globalization;
using Utility;

namespace PhoneBook.Droid
{
    public class DatePickerViewHolder : BaseCustomViewHolder
    {
        const string LocaleIdentifier = "ru-RU";
        const long MillisecondsPerSecond = 1000;
        /// <summary>
        /// Used with the ru-RU culture below: the day, that culture's abbreviated month name, the
        /// four-digit year, then a literal suffix.
        /// </summary>
        const string DateFormat = "d MMM yyyy г.";

        readonly DateTime MinPossibleDate = new DateTime(2000, 1, 1);
        readonly CultureInfo CultureInfo = CultureInfo.CreateSpecificCulture(LocaleIdentifier);
        DateTime? selectedDate = null;
        readonly TextView titleTextView = null;
        readonly TextView dateTextView = null;
        readonly CalendarView calendarView = null;
        readonly View selectDateView = null;
        Color darkTextColor;
        Color highlightedTextColor;
        DateTime minimumDate;

        bool isPickerVisible;

        public DatePickerViewHolder(View itemView, string title) : base(itemView)
        {
            darkTextColor = GetColor(Resource.Color.black_55);
            highlightedTextColor = GetColor(Resource.Color.accent);

            titleTextView = itemView.FindViewById<TextView>(Resource.Id.title_text_view);
            titleTextView.Text = title;
            titleTextView.SetTextColor(darkTextColor);
            titleTextView.SetTextSize(ComplexUnitType.Sp, 19);
            titleTextView.SetTypeface(Font.Medium, TypefaceStyle.Normal);

            dateTextView = itemView.FindViewById<TextView>(Resource.Id.date_text_view);
            dateTextView.SetTextColor(darkTextColor);
            dateTextView.SetTextSize(ComplexUnitType.Sp, 19);
            dateTextView.SetTypeface(Font.Medium, TypefaceStyle.Normal);

            calendarView = itemView.FindViewById<CalendarView>(Resource.Id.calendar_view);
            calendarView.SetVisibility(false);
            calendarView.DateChange += CalendarView_DateChange;

            selectDateView = itemView.FindViewById(Resource.Id.select_date_view);
            selectDateView.Click += (a, b) => IsPickerVisible = !IsPickerVisible;

            // Runs last because the MinimumDate setter writes to calendarView, which must already
            // be found. It also applies the default floor to the calendar.
            MinimumDate = MinPossibleDate;
        }

        public bool IsPickerVisible
        {
            get
            {
                return isPickerVisible;
            }
            set
            {
                if (isPickerVisible == value)
                    return;

                isPickerVisible = value;

                // Opening with nothing selected adopts the date the calendar currently shows.
                // CalendarView.Date is in milliseconds, so it is divided down to seconds for the
                // Unix conversion; for example, 86400000 ms becomes 86400 s.
                if (isPickerVisible && !SelectedDate.HasValue)
                    SelectedDate = UnixDateTime.UnixTimestampToDateTime(calendarView.Date / MillisecondsPerSecond);

                dateTextView.SetTextColor(isPickerVisible ? highlightedTextColor : darkTextColor);
                calendarView.SetVisibility(isPickerVisible);

                VisibleStateChanged?.Invoke(this, isPickerVisible);
            }
        }

        public DateTime? SelectedDate
        {
            get
            {
                return selectedDate;
            }
            set
            {
                // The equality guard stops repeated writes of the same value from refreshing the
                // views or raising SelectedDateChanged again.
                if (selectedDate == value)
                    return;

                selectedDate = value;
                UpdateDateText();

                // With no selection the calendar is moved to today. The seconds from the
                // conversion are scaled back to milliseconds. Clearing to null raises no event.
                calendarView.Date = (long)(UnixDateTime.DateTimeToUnixTimestamp(selectedDate?.Date ?? DateTime.Today) * 1000.0);

                if (selectedDate.HasValue)
                    SelectedDateChanged?.Invoke(this, selectedDate.Value);
            }
        }

        public DateTime MinimumDate
        {
            get
            {
                return minimumDate;
            }
            set
            {
                // Values before the floor are clamped. An existing selection that falls earlier is
                // moved up to the new minimum, which raises SelectedDateChanged.
                minimumDate = value < MinPossibleDate ? MinPossibleDate : value;

                var selectedDateValue = SelectedDate;
                if (selectedDateValue.HasValue && selectedDateValue < minimumDate)
                    SelectedDate = minimumDate;

                // The minimum is never before 2000, so the second assignment always differs from
                // this zero and the calendar always receives a change.
                calendarView.MinDate = 0;
                calendarView.MinDate = (long)(UnixDateTime.DateTimeToUnixTimestamp(minimumDate) * 1000.0);
            }
        }

        public event EventHandler<bool> VisibleStateChanged;
        public event EventHandler<DateTime> SelectedDateChanged;

        public void Reset()
        {
            // Clearing the selection first means the MinimumDate setter finds nothing to clamp.
            SelectedDate = null;
            MinimumDate = MinPossibleDate;
        }

        void UpdateDateText()
        {
            dateTextView.Text = SelectedDate?.ToString(DateFormat, CultureInfo) ?? string.Empty;
        }

        void CalendarView_DateChange(object sender, CalendarView.DateChangeEventArgs e)
        {
            // CalendarView months are zero-based, so a reported month of 0 becomes January (1).
            SelectedDate = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
        }
    }
}
