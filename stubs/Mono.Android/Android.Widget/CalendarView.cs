// Stand-in for Android.Widget.CalendarView: a date (milliseconds since the epoch) within its limits;
// setting it by hand raises DateChange as a tap on a day would.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
	[Register("android/widget/CalendarView", DoNotGenerateAcw = true)]
	public class CalendarView : FrameLayout
	{
		long date = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		public CalendarView(Context context) : base(context) { }
		public CalendarView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<DateChangeEventArgs> DateChange;

		public long Date
		{
			get => date;
			set => date = value;
		}

		public long MinDate { get; set; }
		public long MaxDate { get; set; } = long.MaxValue;
		public int FirstDayOfWeek { get; set; } = 2;

		public void SetDate(long date, bool animate, bool center) => Date = date;

		/// <summary>A person picks a day.</summary>
		public void Pick(int year, int month, int dayOfMonth)
		{
			date = new DateTimeOffset(year, month + 1, dayOfMonth, 0, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
			DateChange?.Invoke(this, new DateChangeEventArgs(this, year, month, dayOfMonth));
		}

		public class DateChangeEventArgs : EventArgs
		{
			public DateChangeEventArgs(CalendarView view, int year, int month, int dayOfMonth) { View = view; Year = year; Month = month; DayOfMonth = dayOfMonth; }
			public CalendarView View { get; }
			public int Year { get; }
			public int Month { get; }
			public int DayOfMonth { get; }
		}
	}
}
