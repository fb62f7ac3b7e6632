using Newtonsoft.Json;

namespace PhoneBook.Core;

/// <summary>
/// A tag on a document with the colours it is shown in, e.g. "#FFFFFF" on "#2196F3".
/// </summary>
public class DocumentTag
{
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("color")]
    public string Color { get; set; }

    [JsonProperty("backgroundColor")]
    public string BackgroundColor { get; set; }
}
