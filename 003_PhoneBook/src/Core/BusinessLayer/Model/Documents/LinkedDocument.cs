using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// A document linked to another one, e.g. an execution document of a resolution.
/// </summary>
public class LinkedDocument
{
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("regDate")]
    public DateTime? RegDate { get; set; }

    [JsonProperty("context")]
    public DocumentContext Context { get; set; }
}
