/*
 * Wraps one row made of a title and two DatePickerViewHolder pickers. Each picker's
 * SelectedDateChanged is passed on as this holder's StartDateChanged or EndDateChanged. StartDate
 * and EndDate read and write the pickers' SelectedDate directly, so the row keeps no dates of its
 * own.
 */
using System;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A titled period: a start date picker above an end date picker. Each picker reports its
    /// own chosen date; nothing ties the end to the start.
    /// </summary>
    public class DatePeriodPickerViewHolder : BaseCustomViewHolder
    {
        private readonly TextView titleTextView;
        private readonly DatePickerViewHolder startDatePickerViewHolder;
        private readonly DatePickerViewHolder endDatePickerViewHolder;

        public DatePeriodPickerViewHolder(View itemView) : base(itemView)
        {
            titleTextView = itemView.FindViewById<TextView>(Resource.Id.period_title_view);

            startDatePickerViewHolder = new DatePickerViewHolder(itemView.FindViewById(Resource.Id.start_date_picker), Context.GetText(Resource.String.date_period_start));
            // The lambda replaces the inner picker with this holder as sender, so subscribers see
            // the period row. Nothing is raised while no one has subscribed.
            startDatePickerViewHolder.SelectedDateChanged += (_, date) => StartDateChanged?.Invoke(this, date);

            endDatePickerViewHolder = new DatePickerViewHolder(itemView.FindViewById(Resource.Id.end_date_picker), Context.GetText(Resource.String.date_period_end));
            endDatePickerViewHolder.SelectedDateChanged += (_, date) => EndDateChanged?.Invoke(this, date);
        }

        public DateTime? StartDate
        {
            get => startDatePickerViewHolder.SelectedDate;
            // Setting a date goes straight to the start picker; whether that also raises
            // StartDateChanged depends on DatePickerViewHolder.
            set => startDatePickerViewHolder.SelectedDate = value;
        }

        public DateTime? EndDate
        {
            get => endDatePickerViewHolder.SelectedDate;
            set => endDatePickerViewHolder.SelectedDate = value;
        }

        /// <summary>
        /// Raised for a chosen date only; clearing the date raises nothing.
        /// </summary>
        public event EventHandler<DateTime?> StartDateChanged;
        public event EventHandler<DateTime?> EndDateChanged;

        public void SetTitle(string title)
        {
            titleTextView.Text = title;
        }

        public void SetViewBackgroundResource(int resId)
        {
            // The background applies to the whole item view given to the constructor, not only to
            // the pickers.
            ItemView.SetBackgroundResource(resId);
        }

        public void Reset()
        {
            // Each picker clears itself through its own Reset; the title text is left unchanged.
            startDatePickerViewHolder.Reset();
            endDatePickerViewHolder.Reset();
        }
    }
}
