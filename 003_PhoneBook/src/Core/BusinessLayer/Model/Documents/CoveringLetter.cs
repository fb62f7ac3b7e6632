/*
 * Maps a covering letter's JSON to the user who signs it.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

public class CoveringLetter
{
    [JsonProperty("signUser")]
    public DocumentUser SignUser { get; set; }
}
