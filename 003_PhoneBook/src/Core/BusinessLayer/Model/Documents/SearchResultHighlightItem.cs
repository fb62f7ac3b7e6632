using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The words a search matched in one part of a found document; ContentKey names the part (title,
/// short content, author list, ...).
/// </summary>
public class SearchResultHighlightItem
{
    [JsonProperty("contentKey")]
    public string ContentKey { get; set; }

    [JsonProperty("keywords")]
    public List<MatchedKeyword> Keywords { get; set; }
}

public class MatchedKeyword
{
    [JsonProperty("keyword")]
    public string Keyword { get; set; }

    [JsonProperty("itemId")]
    public string ItemId { get; set; }
}
