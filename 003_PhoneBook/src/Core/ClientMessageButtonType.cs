/*
 * Button kinds for client messages, given lowercase JSON strings by EnumMember; Unknown is
 * implicitly 0, has no string and is the default value.
 */
namespace PhoneBook.Core
{
    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [JsonConverter(typeof(DefaultUnknownStringEnumConverter), 0)]
    public enum ClientMessageButtonType
    {
        Unknown,
        [EnumMember(Value = "neutral")] Neutral,
        [EnumMember(Value = "destructive")] Destructive,
        [EnumMember(Value = "negative")] Negative,
        [EnumMember(Value = "positive")] Positive
    }
}
