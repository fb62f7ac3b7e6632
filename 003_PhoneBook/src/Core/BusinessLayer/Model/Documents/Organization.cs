using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The organization a document user belongs to, as the server sends it ({ id name }).
/// </summary>
public class Organization
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    public Organization DeepCopy()
    {
        return new Organization
        {
            Id = Id,
            Name = Name
        };
    }
}
