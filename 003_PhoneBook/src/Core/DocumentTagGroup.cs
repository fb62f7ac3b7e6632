using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core;

/// <summary>
/// A named group of the tags a document can be given.
/// </summary>
public class DocumentTagGroup
{
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("tags")]
    public List<DocumentTag> Tags { get; set; }
}
