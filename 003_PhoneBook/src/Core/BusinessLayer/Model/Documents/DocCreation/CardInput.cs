/*
 * Forms the request body for a document card. Fields are grouped by value type into lists of
 * name/value pairs, and each group is written under its own JSON key. Each ShouldSerialize method
 * follows the Json.NET naming convention: when it returns false, its property is left out of the
 * output. A null or empty group is therefore omitted rather than sent as null or an empty array.
 * The helper types give the shapes of values inside the pairs: a user reference and a link to
 * another document.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation
{
    public class CardInput
    {
        [JsonProperty("documentId")]
        public string DocumentId { get; set; }
        [JsonProperty("category")]
        public DocumentCategory Category { get; set; }
        [JsonProperty("stringFields")]
        public List<TypeInput<string>> StringFields { get; set; }
        /// <summary>
        /// An empty list is dropped just like an unset one; the same test guards every group below.
        /// </summary>
        public bool ShouldSerializeStringFields()
        {
            return StringFields != null && StringFields.Any();
        }

        [JsonProperty("booleanFields")]
        public List<TypeInput<bool?>> BooleanFields { get; set; }
        public bool ShouldSerializeBooleanFields()
        {
            return BooleanFields != null && BooleanFields.Any();
        }

        [JsonProperty("listOfIdFields")]
        public List<TypeInput<List<string>>> ListOfIdFields { get; set; }
        public bool ShouldSerializeListOfIdFields()
        {
            return ListOfIdFields != null && ListOfIdFields.Any();
        }

        [JsonProperty("listOfPersonFields")]
        public List<TypeInput<List<PersonValueInput>>> ListOfPersonFields { get; set; }
        public bool ShouldSerializeListOfPersonFields()
        {
            return ListOfPersonFields != null && ListOfPersonFields.Any();
        }

        [JsonProperty("listOfDocumentFields")]
        public List<TypeInput<List<DocumentLinkInput>>> ListOfDocumentFields { get; set; }
        public bool ShouldSerializeListOfDocumentFields()
        {
            return ListOfDocumentFields != null && ListOfDocumentFields.Any();
        }

        [JsonProperty("intFields")]
        public List<TypeInput<int>> IntFields { get; set; }
        public bool ShouldSerializeIntFields()
        {
            return IntFields != null && IntFields.Any();
        }

        [JsonProperty("idFields")]
        public List<TypeInput<string>> IdFields { get; set; }
        public bool ShouldSerializeIdFields()
        {
            return IdFields != null && IdFields.Any();
        }

        [JsonProperty("personFields")]
        public List<TypeInput<PersonValueInput>> PersonFields { get; set; }
        public bool ShouldSerializePersonFields()
        {
            return PersonFields != null && PersonFields.Any();
        }
    }

    /// <summary>
    /// The type argument alone sets the JSON form of value. It can be a string, a number, a
    /// nullable bool, a single object, or an array of ids or objects.
    /// </summary>
    public class TypeInput<T>
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("value")]
        public T Value { get; set; }
    }

    public class PersonValueInput
    {
        [JsonProperty("user")]
        public string User { get; set; }
    }

    public class DocumentLinkInput
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("number")]
        public string Number { get; set; }
        /// <summary>
        /// Year is an int, so under default serializer settings an unset year is written as 0
        /// rather than left out.
        /// </summary>
        [JsonProperty("year")]
        public int Year { get; set; }
        [JsonProperty("orgId")]
        public string OrgId { get; set; }
    }
}
