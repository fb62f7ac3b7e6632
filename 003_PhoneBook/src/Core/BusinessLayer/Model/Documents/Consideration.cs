/*
 * Document consideration stages, written in JSON as upper-case strings such as AFTER_REVIEW;
 * numbering is explicit, and Unknown is 0 with no string.
 */
namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    [Newtonsoft.Json.JsonConverter(typeof(DefaultUnknownStringEnumConverter), 0)]
    public enum Consideration
    {
        Unknown = 0,

        [System.Runtime.Serialization.EnumMember(Value = "AFTER_CSDR")]
        AfterCsdr = 1,
        [System.Runtime.Serialization.EnumMember(Value = "AFTER_REVIEW")]
        AfterReview = 2,
        [System.Runtime.Serialization.EnumMember(Value = "AFTER_SIGNING")]
        AfterSigning = 3,
        [System.Runtime.Serialization.EnumMember(Value = "NEW")]
        New = 4,
    }
}
