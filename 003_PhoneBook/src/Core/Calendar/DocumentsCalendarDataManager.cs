using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;

namespace PhoneBook.Core.Calendar
{
    /// <summary>
    /// The numbers of a folder's documents by day for the calendar, loaded from the server a month
    /// at a time. After SetDataIsOutdated the numbers kept are shown until their month is loaded
    /// again. The callback hears of each month loaded.
    /// </summary>
    public class DocumentsCalendarDataManager
    {
        public interface ICallback
        {
            void OnDayNumbersUpdated(DateTime month);
        }

        const string LogTag = "DocumentsCalendarDataManager";
        const string DateFormat = "yyyy-MM-dd";

        readonly Dictionary<DateTime, Dictionary<DateTime, int>> monthDayNumbers = new Dictionary<DateTime, Dictionary<DateTime, int>>();
        readonly HashSet<DateTime> freshMonths = new HashSet<DateTime>();
        readonly HashSet<DateTime> loadingMonths = new HashSet<DateTime>();
        ICallback callback;
        string folderServerId;

        public DocumentsCalendarDataManager(string folderServerId)
        {
            this.folderServerId = folderServerId;
        }

        /// <summary>
        /// Another folder drops the numbers kept for the last one.
        /// </summary>
        public string FolderServerId
        {
            get => folderServerId;
            set
            {
                if (folderServerId == value)
                    return;
                folderServerId = value;
                monthDayNumbers.Clear();
                SetDataIsOutdated();
            }
        }

        public void SetCallback(ICallback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Every month is loaded again when next asked for.
        /// </summary>
        public void SetDataIsOutdated()
        {
            freshMonths.Clear();
            loadingMonths.Clear();
        }

        /// <summary>
        /// Loads the month's numbers unless they are loaded since the last SetDataIsOutdated or being
        /// loaded, or no folder is set.
        /// A failed load is logged and asked for again next time.
        /// </summary>
        public void LoadCalendarDataIfNeeded(DateTime month)
        {
            month = new DateTime(month.Year, month.Month, 1);
            if (string.IsNullOrEmpty(folderServerId) || freshMonths.Contains(month) || !loadingMonths.Add(month))
                return;
            LoadMonth(folderServerId, month).DoNotAwait();
        }

        /// <summary>
        /// Null when the day's month is not loaded; 0 for a day of a loaded month without documents.
        /// </summary>
        public int? GetDayNumber(DateTime day)
        {
            if (!monthDayNumbers.TryGetValue(new DateTime(day.Year, day.Month, 1), out var dayNumbers))
                return null;
            return dayNumbers.TryGetValue(day.Date, out var number) ? number : 0;
        }

        async Task LoadMonth(string folderId, DateTime month)
        {
            try
            {
                var items = await DataManager.Instance.DocumentsSynchronization.DocumentsCountCalendar(folderId,
                    month.ToString(DateFormat), month.AddMonths(1).AddDays(-1).ToString(DateFormat));
                // A load for a folder or a state that has changed meanwhile is dropped.
                if (folderId != folderServerId || !loadingMonths.Remove(month))
                    return;
                var dayNumbers = new Dictionary<DateTime, int>();
                foreach (var item in items ?? new List<BusinessLayer.Model.Documents.CalendarDataItem>())
                    dayNumbers[item.Date.Date] = item.Count;
                monthDayNumbers[month] = dayNumbers;
                freshMonths.Add(month);
                callback?.OnDayNumbersUpdated(month);
            }
            catch (Exception ex)
            {
                if (folderId == folderServerId)
                    loadingMonths.Remove(month);
                LogManager.LogError(LogTag, $"{nameof(LoadMonth)} {month:yyyy-MM}: {ex}");
            }
        }
    }
}
