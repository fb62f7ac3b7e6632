using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The action an executor is given; Type is one of the server's action types (see
/// FeaturesList.ResolutionActions).
/// </summary>
public class ResolutionAction
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("type")]
    public int Type { get; set; }

    [JsonProperty("stopDate")]
    public DateTime? StopDate { get; set; }

    public ResolutionAction DeepCopy()
    {
        return new ResolutionAction
        {
            Id = Id,
            Type = Type,
            StopDate = StopDate
        };
    }

    public ResolutionActionInput ToInput()
    {
        return new ResolutionActionInput
        {
            Type = Type,
            StopDate = StopDate
        };
    }
}
