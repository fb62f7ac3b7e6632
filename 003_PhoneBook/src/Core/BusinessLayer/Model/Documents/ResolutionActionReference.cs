using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// An action type the server offers for executors, from the features list.
/// </summary>
public class ResolutionActionReference
{
    [JsonProperty("type")]
    public int Type { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("hasStopDate")]
    public bool HasStopDate { get; set; }

    [JsonProperty("hasReportDate")]
    public bool HasReportDate { get; set; }
}
