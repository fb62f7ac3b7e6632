using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// The number of a folder's documents on one day of the calendar.
    /// </summary>
    public class CalendarDataItem
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }
    }
}
