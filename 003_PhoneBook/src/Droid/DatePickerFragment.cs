/*
 * Wraps a CalendarView in a choose sheet for picking one optional date. Callers set the title, the
 * selected date and the min/max limits, and the date setters call UpdateContentView.
 * ConfigureContentView passes those values and a start date to the calendar. Dates picked in the
 * calendar are copied back and re-raised as SelectedDateChanged while the events are subscribed.
 */
using System;

using Android.Graphics;
using Android.Views;

using PhoneBook.Droid.Calendar;

namespace PhoneBook.Droid
{
	public class DatePickerFragment : BaseChooseFragment<CalendarView>
	{
		private string title;
		private DateTime? selectedDate;
		private DateTime? minDate;
		private DateTime? maxDate;

		#region - Properties -

		public override string HeaderText => title;

		# endregion

		#region - Events -

		public event EventHandler<DateTime?> SelectedDateChanged;

		#endregion

		#region - Methods -

		#region - Overrides -

		protected override CalendarView CreateContentView()
		{
			var view = new CalendarView(Context);
			view.SetBackgroundColor(Color.Transparent);
			// A view not yet added has no layout params to copy: the calendar fills the width.
			view.LayoutParameters = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
			{
				BottomMargin = (int)ViewUtil.DpToPx(40),
			};

			return view;
		}

		protected override void ConfigureContentView(CalendarView contentView)
		{
			var calendarStartDate = GetCalendarStartDate();
			
			contentView.Configure(calendarStartDate, minDate, maxDate, false);
			contentView.SetSelectedDate(selectedDate);
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();

			ContentView.SelectedDateChanged += HandleSelectedDateChanged;
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			ContentView.SelectedDateChanged -= HandleSelectedDateChanged;
		}

		#endregion

		#region - Public methods -

		public void SetTitle(string title)
		{
			this.title = title;

			UpdateTitle();
		}
		
		public void SetSelectedDate(DateTime? selectedDate)
		{
			this.selectedDate = selectedDate;

			UpdateContentView();
		}
		
		public void SetLimits(DateTime? minDate, DateTime? maxDate)
		{
			this.minDate = minDate;
			this.maxDate = maxDate;

			UpdateContentView();
		}

		# endregion

		/// <summary>
		/// The calendar opens on the selected date as it is, even outside the limits; without a
		/// selection it opens on today, clamped into the limits. Example: with no selection and
		/// minDate five days ahead, it opens on minDate; if minDate is after maxDate, maxDate wins
		/// because it is checked last.
		/// </summary>
		private DateTime GetCalendarStartDate()
		{
			DateTime calendarStartDate;

			if(selectedDate != null)
			{
				calendarStartDate = selectedDate.Value;
			}
			else
			{
				calendarStartDate = DateTime.Today;

				if(minDate != null && minDate.Value > calendarStartDate)
				{
					calendarStartDate = minDate.Value;
				}

				if(maxDate != null && maxDate.Value < calendarStartDate)
				{
					calendarStartDate = maxDate.Value;
				}
			}

			return calendarStartDate;
		}

		/// <summary>
		/// Copies the calendar's value into selectedDate, so the next ConfigureContentView selects
		/// it again.
		/// </summary>
		private void HandleSelectedDateChanged(object sender, EventArgs e)
		{
			selectedDate = ContentView.SelectedDate;

			SelectedDateChanged?.Invoke(this, selectedDate);
		}

		#endregion
	}
}
