using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// A user who transferred rights to the current one, with the counters of his documents and the
/// context to open them in.
/// </summary>
public class TransferRightsUser
{
    [JsonProperty("user")]
    public DocumentUser User { get; set; }

    [JsonProperty("counters")]
    public TransferRightsCounters Counters { get; set; }

    [JsonProperty("context")]
    public DocumentContext Context { get; set; }
}

public class TransferRightsCounters
{
    [JsonProperty("all")]
    public int All { get; set; }

    [JsonProperty("new")]
    public int New { get; set; }
}
