/*
 * Calendar callbacks: an optional number per day and month-shown notice.
 */
using System;

namespace PhoneBook.Droid.Calendar;

public interface ICalendarDelegate
{
	int? GetDayNumber(DateTime day);
	void OnMonthShown(DateTime month);
}
