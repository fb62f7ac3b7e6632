using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// A plain { id name } item of a server directory: a folder, a kind, a theme and the like.
/// </summary>
public class Reference
{
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    public Reference DeepCopy()
    {
        return new Reference
        {
            ServerId = ServerId,
            Name = Name
        };
    }
}
