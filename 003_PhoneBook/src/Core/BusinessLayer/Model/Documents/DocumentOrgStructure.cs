/*
 * Maps an organization-structure entry to the JSON keys id and name; DeepCopy returns a separate
 * instance with the same two values.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

public class DocumentOrgStructure
{
    [JsonProperty("id")]
    public string ServerId { get; set; }
    [JsonProperty("name")]
    public string Name { get; set; }

    public DocumentOrgStructure DeepCopy()
    { 
        return new DocumentOrgStructure
        {
            ServerId = ServerId,
            Name = Name
        };
    }
}
