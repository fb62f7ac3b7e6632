using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The order of another resolution that an order refers to, with that resolution's number and
/// date.
/// </summary>
public class ResolutionOrderReference
{
    [JsonProperty("order")]
    public ResolutionOrder Order { get; set; }

    [JsonProperty("resolutionNumber")]
    public string ResolutionNumber { get; set; }

    [JsonProperty("resolutionDate")]
    public DateTime? ResolutionDate { get; set; }

    public ResolutionOrderReference DeepCopy()
    {
        return new ResolutionOrderReference
        {
            Order = Order?.DeepCopy(),
            ResolutionNumber = ResolutionNumber,
            ResolutionDate = ResolutionDate
        };
    }
}
