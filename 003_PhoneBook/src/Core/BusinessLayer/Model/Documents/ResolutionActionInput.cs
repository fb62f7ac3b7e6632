/*
 * Action sent for an executor: an integer type and an optional stop date, sent as text in the form
 * yyyy-MM-dd HH:mm:ss, or as null when no date is set.
 */
using System;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ResolutionActionInput
    {
        [JsonProperty("type")]
        public int Type { get; set; }

        [JsonProperty("stopDate")]
        public string StopDateStr => StopDate?.ToString("yyyy-MM-dd HH:mm:ss");

        [JsonIgnore]
        public DateTime? StopDate { get; set; }
    }
}
