using System;
using System.Collections.Generic;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Core.Utility
{
	/// <summary>
	/// The control dates of a recurrent control: every PeriodSize days, weeks, months or years from
	/// the start date; quarterly control falls on the last day of each quarter.
	/// </summary>
	public static class RecurrentControlHelper
	{
		public struct RecurrentControlAttrs
		{
			public RecurrentControlPeriodType PeriodType { get; set; }
			public int PeriodSize { get; set; }
			public int? Iterations { get; set; }
			public DateTime StartDate { get; set; }
			public DateTime? LastDate { get; set; }
		}

		/// <summary>
		/// Up to count dates, no more than Iterations and none after LastDate. startDate is the first
		/// of them (null when there is none); startDateIsThirdNextQuarter tells that the quarter the
		/// start date falls in was too near its end to count, so control starts with the next one.
		/// </summary>
		public static List<DateTime> GetRecurrentControlDates(RecurrentControlAttrs attrs, int count, out DateTime? startDate, out bool startDateIsThirdNextQuarter)
		{
			if (attrs.PeriodType != RecurrentControlPeriodType.Quarter && attrs.PeriodSize <= 0)
				throw new ArgumentException("The period must be at least 1");

			var dates = new List<DateTime>();
			startDateIsThirdNextQuarter = false;
			int limit = attrs.Iterations.HasValue ? Math.Min(count, attrs.Iterations.Value) : count;
			DateTime date = attrs.StartDate.Date;

			if (attrs.PeriodType == RecurrentControlPeriodType.Quarter)
			{
				date = QuarterEnd(date);
				// A quarter that ends within a week of the start gives no time to control it.
				if ((date - attrs.StartDate.Date).TotalDays < 7)
				{
					date = QuarterEnd(date.AddDays(1));
					startDateIsThirdNextQuarter = true;
				}
			}

			for (int i = 0; i < limit; i++)
			{
				if (attrs.LastDate.HasValue && date > attrs.LastDate.Value.Date)
					break;
				dates.Add(date);
				date = Next(date, attrs);
			}

			startDate = dates.Count > 0 ? dates[0] : null;
			return dates;
		}

		private static DateTime Next(DateTime date, RecurrentControlAttrs attrs)
		{
			switch (attrs.PeriodType)
			{
				case RecurrentControlPeriodType.Day:
					return date.AddDays(attrs.PeriodSize);
				case RecurrentControlPeriodType.Week:
					return date.AddDays(7 * attrs.PeriodSize);
				case RecurrentControlPeriodType.Month:
					return date.AddMonths(attrs.PeriodSize);
				case RecurrentControlPeriodType.Quarter:
					return QuarterEnd(date.AddDays(1));
				case RecurrentControlPeriodType.Year:
					return date.AddYears(attrs.PeriodSize);
				default:
					throw new ArgumentException($"Unknown period {attrs.PeriodType}");
			}
		}

		private static DateTime QuarterEnd(DateTime date)
		{
			int lastMonth = ((date.Month - 1) / 3 + 1) * 3;
			return new DateTime(date.Year, lastMonth, DateTime.DaysInMonth(date.Year, lastMonth));
		}
	}
}
