using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The request shape of a recurrent control; LastDate is sent as text, with no time zone, like
/// the other dates of a resolution input.
/// </summary>
public class RecurrentControlInput
{
    [JsonProperty("periodType")]
    public RecurrentControlPeriodType PeriodType { get; set; }

    [JsonProperty("periodOffset")]
    public int PeriodOffset { get; set; }

    [JsonProperty("iterations")]
    public int? Iterations { get; set; }

    [JsonProperty("lastDate")]
    public string LastDateStr => LastDate?.ToString("yyyy-MM-dd HH:mm:ss");

    [JsonIgnore]
    public DateTime? LastDate { get; set; }
}
