/*
 * Month view data: position-to-month mapping, selection, clicks, availability and optional per-day
 * numbers.
 */
using System;

namespace PhoneBook.Droid.Calendar;

public interface ICalendarMonthDataSource
{
	DateTime GetMonthForPosition(int position);
	DateTime? GetSelectedDate();
	void OnDayClicked(DateTime day);
	bool IsAvailableDay(DateTime day);
	int? GetNumberForDay(DateTime day);
}
