/*
 * Builds Russian date and duration texts: a timestamp shown as today, yesterday or day and month
 * with the time, a due-date warning for an order, and a compact day/hour/minute/second duration.
 */
using System;
using System.Globalization;
using PhoneBook.Core.Orders;
using Utility;

namespace PhoneBook.Core
{
	public static class DateHelper
	{
		public static string GetDateText(string prefixText, DateTime date)
		{
			var result = string.IsNullOrEmpty(prefixText) ? string.Empty : $"{prefixText} ";

			var now = DateTime.Now.Date;
			var yesterday = now.AddDays(-1);

			var isCurrentYear = date.Year == now.Year;

			if (date.Date == now)
			{
				result += "сегодня";
			}
			else if (date.Date == yesterday)
			{
				result += "вчера";
			}
			else
			{
				// The year is left out for dates in the current year; the time is appended in
				// every case.
				result += date.ToString(isCurrentYear ? "d MMMM" : "d MMMM yyyy", new CultureInfo("ru-RU"));
			}

			result += date.ToString(" в HH:mm", new CultureInfo("ru-RU"));
			return result;
		}

		public static string DaysLeftTextUntil(Order order)
		{
			if (!order.DueDate.HasValue)
			{
				return null;
			}

			var dueDate = order.DueDate.Value;
			var now = DateTime.Today;

			var daysLeft = (dueDate.Date - now).Days;

			// An order marked at least one whole day after its due date counts as overdue even if
			// it is finished.
			var isOverdueMarked = order.MarkDate.HasValue && (order.MarkDate.Value - dueDate).Days > 0;

			if ((daysLeft < 0 && !order.IsFinished) | isOverdueMarked)
			{
				return "Просрочено";
			}

			if (order.IsFinished)
			{
				return string.Empty;
			}

			// Only 0 to 3 days ahead get a text; empty due dates and later dates give an empty
			// string.
			if (dueDate.IsEmpty() || daysLeft < 0 || daysLeft > 3)
			{
				return string.Empty;
			}

			switch (daysLeft)
			{
				case 0:
					return "Сегодня";
				case 1:
					return $"Остался 1 день";
				case 2:
				case 3:
					return $"Осталось {daysLeft} дня";
			}

			return string.Empty;
		}

		public static string GetDurationInString(this TimeSpan duration)
		{
			var durationText = string.Empty;

			var flag = false;

			if (duration.Days > 0)
			{
				durationText += $"{duration.Days} д";
				flag = true;
			}
			// Once a larger unit is shown, zero middle units are still printed if a later unit is
			// non-zero; e.g. 1 day and 5 seconds gives "1 д 0 ч 0 м 5 с". Without days the text
			// starts with a space, and a zero span gives an empty string.
			if (duration.Hours > 0 || (flag && (duration.Minutes > 0 || duration.Seconds > 0)))
			{
				durationText += $" {duration.Hours} ч";
				flag = true;
			}
			if (duration.Minutes > 0 || (flag && duration.Seconds > 0))
			{
				durationText += $" {duration.Minutes} м";
			}
			if (duration.Seconds > 0)
			{
				durationText += $" {duration.Seconds} с";
			}

			return durationText;
		}
	}
}
