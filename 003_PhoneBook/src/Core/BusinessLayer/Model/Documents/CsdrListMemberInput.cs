using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// A member of an approval list block as it is sent back when the list is saved.
/// </summary>
public class CsdrListMemberInput
{
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("isCompactPresentation")]
    public bool? IsCompactPresentation { get; set; }

    [JsonProperty("isAssign")]
    public int IsAssignInt { get; set; }

    [JsonProperty("isAssignEds")]
    public bool IsAssignEds { get; set; }

    [JsonProperty("isInternal")]
    public int IsInternalInt { get; set; }

    [JsonProperty("deadline")]
    public string Deadline { get; set; }

    [JsonProperty("trusteeForUserId")]
    public string TrusteeForUserId { get; set; }
}
