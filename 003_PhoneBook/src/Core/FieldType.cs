/*
 * Form field kinds, each given its JSON string by an EnumMember attribute; the LIST_OF_ strings
 * name list forms of persons, documents and document tags.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace PhoneBook.Core
{
    [JsonConverter(typeof(DefaultUnknownStringEnumConverter), 0)]
    public enum FieldType
    {
        /// <summary>
        /// Unknown is implicitly 0 and has no EnumMember string, matching the 0 passed to the
        /// converter attribute.
        /// </summary>
        Unknown,
        [EnumMember(Value = "TEXT")]
        Text,
        [EnumMember(Value = "PERSON")]
        Person,
        [EnumMember(Value = "LIST_OF_PERSON")]
        ListOfPerson,
        [EnumMember(Value = "DATE")]
        Date,
        [EnumMember(Value = "SELECT")]
        Select,
        [EnumMember(Value = "CHECKBOX")]
        CheckBox,
        [EnumMember(Value = "LIST_OF_DOCUMENT")]
        ListOfDocument,
        [EnumMember(Value = "LIST_OF_DOCUMENT_TAG")]
        ListOfDocumentTag,
    }
}
