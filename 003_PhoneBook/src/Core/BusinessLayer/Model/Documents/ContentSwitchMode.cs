/*
 * Content modes written as TEXT and PDF in JSON; Unknown is 0 and has no string.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    [JsonConverter(typeof(DefaultUnknownStringEnumConverter), 0)]
    public enum ContentSwitchMode
    {
        Unknown = 0,

        [EnumMember(Value="TEXT")]
        Text = 1,

        [EnumMember(Value = "PDF")]
        Pdf = 2
    }
}
