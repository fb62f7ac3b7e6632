using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// A named display hint from the server, e.g. "highlightNameColor" with a colour as its value.
/// </summary>
public class DisplaySetting
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("value")]
    public string Value { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    public DisplaySetting DeepCopy()
    {
        return new DisplaySetting
        {
            Name = Name,
            Value = Value,
            Description = Description
        };
    }
}
