/*
 * Maps a question of a citizen appeal from JSON, including the directory references for its kind,
 * cause of discontent, type, object and theme. DeepCopy gives an editable copy that shares no
 * Reference objects with the source.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// A question of a citizen appeal; an order of a resolution can answer one.
/// </summary>
public class OgQuestion
{
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("kind")]
    public Reference Kind { get; set; }

    [JsonProperty("category")]
    public string Category { get; set; }

    [JsonProperty("causeOfDiscontent")]
    public Reference CauseOfDiscontent { get; set; }

    [JsonProperty("typeOfKind")]
    public Reference TypeOfKind { get; set; }

    [JsonProperty("ogObjectRef")]
    public Reference OgObjectRef { get; set; }

    [JsonProperty("theme")]
    public Reference Theme { get; set; }

    [JsonProperty("annotation")]
    public string Annotation { get; set; }

    /// <summary>
    /// TypeReplication is nullable, so a question without a replication type stays null instead of
    /// taking the enum's first value.
    /// </summary>
    [JsonProperty("typeReplication")]
    public TypeReplicationEnum? TypeReplication { get; set; }

    /// <summary>
    /// Each Reference is copied through its own DeepCopy, so changing the copy's references leaves
    /// the original untouched. Null references stay null.
    /// </summary>
    public OgQuestion DeepCopy()
    {
        return new OgQuestion
        {
            ServerId = ServerId,
            Number = Number,
            Kind = Kind?.DeepCopy(),
            Category = Category,
            CauseOfDiscontent = CauseOfDiscontent?.DeepCopy(),
            TypeOfKind = TypeOfKind?.DeepCopy(),
            OgObjectRef = OgObjectRef?.DeepCopy(),
            Theme = Theme?.DeepCopy(),
            Annotation = Annotation,
            TypeReplication = TypeReplication
        };
    }
}
