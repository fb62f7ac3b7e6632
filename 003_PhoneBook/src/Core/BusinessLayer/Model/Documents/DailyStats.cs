/*
 * Maps one day's document counts from JSON. A missing Date deserializes to DateTime.MinValue, and
 * a missing count deserializes to zero.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// The organizer's document counts of one day.
    /// </summary>
    public class DailyStats
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("onControlOrderCount")]
        public int OnControlOrderCount { get; set; }

        [JsonProperty("offControlOrderCount")]
        public int OffControlOrderCount { get; set; }

        [JsonProperty("deadlineDocumentCount")]
        public int DeadlineDocumentCount { get; set; }
    }
}
