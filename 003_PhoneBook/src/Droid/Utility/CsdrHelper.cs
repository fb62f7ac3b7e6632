/*
 * Extension methods that turn a document member's review status into a status icon and into a
 * styled deadline text. The deadline text is chosen by status. It is either a calendar deadline
 * compared with a reference day or a plain count of days. The date form builds one
 * SpannableStringBuilder with colored pieces for the fixed end-of-day time and for the overdue or
 * remaining days line.
 */
using System;
using Android.Text;
using Android.Text.Style;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;
using static Android.Text.SpanTypes;

namespace PhoneBook.Droid.Utility
{
    public static class CsdrHelper
    {
        /// <summary>
        /// Returns a drawable resource id. Two pairs of statuses share an icon, and any status not
        /// listed yields null, so callers must handle having no icon.
        /// </summary>
        public static int? GetStatusIcon(this Core.BusinessLayer.Model.Documents.Member member)
        {
            switch (member.Status)
            {
                case CsdrMemberStatus.OnSigning:
                    return Resource.Drawable.ic_csdr_status_on_signing;

                case CsdrMemberStatus.Agreed:
                    return Resource.Drawable.ic_csdr_status_agreed;

                case CsdrMemberStatus.Disagreed:
                    return Resource.Drawable.ic_csdr_status_disagreed;

                case CsdrMemberStatus.Redirected:
                    return Resource.Drawable.ic_csdr_status_redirected;

                case CsdrMemberStatus.Interrupted:
                case CsdrMemberStatus.Excluded:
                    return Resource.Drawable.ic_csdr_status_excluded;

                case CsdrMemberStatus.None:
                case CsdrMemberStatus.AwaitingAcceptanceForWork:
                    return Resource.Drawable.ic_csdr_status_waiting;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null when the field needed for the member's status is missing.
        /// </summary>
        public static ISpannable GetCsdrDeadlineDetailedText(this Core.BusinessLayer.Model.Documents.Member csdrMember)
        {
            DateTime? deadlineDate = csdrMember.DeadlineDate;
            int? deadlineDay = csdrMember.DeadlineDay;
            DateTime? decisionDate = csdrMember.DecisionDate;

            bool isDate = deadlineDate.HasValue;
            bool isDay = deadlineDay.HasValue;

            switch (csdrMember.Status)
            {
                // Members still signing are measured against today. Without a deadline date
                // nothing is shown, even if a day count exists.
                case CsdrMemberStatus.OnSigning:
                    return isDate ? GetDeadlineString(deadlineDate.Value.Date, DateTime.Today) : null;

                // Members who have not yet taken the item into work only see the allotted number
                // of days, never a date.
                case CsdrMemberStatus.None:
                case CsdrMemberStatus.AwaitingAcceptanceForWork:
                    return isDay ? GetDeadlineString(deadlineDay.Value) : null;

                default:
                    // For all other statuses the reference day is the decision day when one is
                    // recorded, so a late decision shows how late it was. The date form wins over
                    // the day count.
                    if (isDate)
                    {
                        return GetDeadlineString(deadlineDate.Value.Date, decisionDate?.Date ?? DateTime.Today);
                    }
                    else if (isDay)
                    {
                        return GetDeadlineString(deadlineDay.Value);
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Both dates are expected with no time part, so their difference is a whole number of
        /// days.
        /// </summary>
        static ISpannable GetDeadlineString(DateTime date, DateTime relativeDate)
        {
            var deadlineBuilder = new SpannableStringBuilder();

            // The today label is tested against the real current day, not against relativeDate. It
            // can therefore still be followed by an overdue or remaining line when the reference
            // is a decision day.
            if (date == DateTime.Today)
            {
                deadlineBuilder.Append("Сегодня");
            }
            else
            {
                deadlineBuilder.Append($"до {date:dd.MM.yyyy}");
                var time = new SpannableString(" 23:59:59");
                time.SetSpan(new ForegroundColorSpan(ViewUtil.GetColor(Resource.Color.accent_yellow)), 0, time.Length(), SpanTypes.ExclusiveExclusive);
                deadlineBuilder.Append(time);
            }

            // Example: a deadline on the 10th with a reference of the 12th gives 2 overdue days in
            // red. A deadline on the 15th with a reference of the 12th gives 3 remaining days in
            // green. Equal days add no second line.
            if (date < relativeDate)
            {
                int overdueDays = (int)(relativeDate - date).TotalDays;
                // The count is followed by one of three noun forms, picked by GetWordForm from the
                // number.
                var dateString = new SpannableString($"\nпросрочено {overdueDays} {overdueDays.GetWordForm("день", "дня", "дней")}");
                dateString.SetSpan(new ForegroundColorSpan(ViewUtil.GetColor(Resource.Color.red)), 0, dateString.Length(), SpanTypes.ExclusiveExclusive);
                deadlineBuilder.Append(dateString);
            }
            else if (date > relativeDate)
            {
                int remainedDays = (int)(date - relativeDate).TotalDays;
                var dateString = new SpannableString($"\nосталось {remainedDays} {remainedDays.GetWordForm("день", "дня", "дней")}");
                dateString.SetSpan(new ForegroundColorSpan(ViewUtil.GetColor(Resource.Color.green)), 0, dateString.Length(), SpanTypes.ExclusiveExclusive);
                deadlineBuilder.Append(dateString);
            }

            return deadlineBuilder;
        }

        static ISpannable GetDeadlineString(int day)
        {
            return new SpannableString($"{day} {day.GetWordForm("день", "дня", "дней")}");
        }
    }
}
