using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The context a document is opened in: on behalf of a user who transferred rights, of a
/// substituted user, or of a linked organization. It goes to the server as ContextInput and is
/// passed between screens as its JSON string.
/// </summary>
public class DocumentContext
{
    /// <summary>
    /// Short names of the users who transferred rights, by their id.
    /// </summary>
    public static readonly Dictionary<string, string> TransferRightsUsers = new Dictionary<string, string>();

    [JsonProperty("transferRightsUserId")]
    public string TransferRightsUserId { get; set; }

    [JsonProperty("substitutionUserId")]
    public string SubstitutionUserId { get; set; }

    [JsonProperty("linkedOrganizationId")]
    public string LinkedOrganizationId { get; set; }

    /// <summary>
    /// Folders of the transfer of rights; kept beside the context string, never sent.
    /// </summary>
    [JsonIgnore]
    public List<Reference> TransferRightsFolders { get; set; }

    [JsonIgnore]
    public bool IsTransferOfRights => !string.IsNullOrEmpty(TransferRightsUserId);

    /// <summary>
    /// Null or empty text gives null.
    /// </summary>
    public static DocumentContext FromString(string value)
    {
        if (string.IsNullOrEmpty(value))
            return null;
        return JsonConvert.DeserializeObject<DocumentContext>(value);
    }

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
