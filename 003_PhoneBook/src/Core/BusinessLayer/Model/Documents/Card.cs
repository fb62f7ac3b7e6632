using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation;
using System;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// The card of a new document: coloured sections of fields. A field comes from the server as
    /// Field and is rebuilt as the subclass of its Type, whose Value holds the field's value.
    /// </summary>
    public class Card
    {
        [JsonProperty("sections")]
        public List<CardSection> Sections { get; set; }
    }

    public class CardSection
    {
        /// <summary>
        /// An HTML colour string.
        /// </summary>
        [JsonProperty("color")]
        public string Color { get; set; }

        [JsonProperty("fields")]
        public List<Field> Fields { get; set; }

        [JsonIgnore]
        public bool IsSingleField => Fields.Count == 1;
    }

    public class Field
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public FieldType Type { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("required")]
        public bool IsRequired { get; set; }

        [JsonProperty("editable")]
        public bool Editable { get; set; }
    }

    public class TextField : Field
    {
        [JsonProperty("textValue")]
        public string Value { get; set; }

        /// <summary>
        /// Set when the autofiller gave the value; a manual edit clears it.
        /// </summary>
        [JsonIgnore]
        public bool IsAuto { get; set; }

        /// <summary>
        /// Where the autofiller found the value on the pages.
        /// </summary>
        [JsonIgnore]
        public List<AutoFillerSlice> Highlights { get; set; }
    }

    /// <summary>
    /// A person of a card field. SuggestedName, IsAuto, AutoUsers and Highlights come from the
    /// autofiller.
    /// </summary>
    public class PersonValue
    {
        [JsonProperty("user")]
        public DocumentUser User { get; set; }

        [JsonIgnore]
        public string SuggestedName { get; set; }

        [JsonIgnore]
        public bool IsAuto { get; set; }

        [JsonIgnore]
        public List<DocumentUser> AutoUsers { get; set; } = new List<DocumentUser>();

        [JsonIgnore]
        public List<AutoFillerSlice> Highlights { get; set; }
    }

    public class PersonField : Field
    {
        [JsonProperty("personValue")]
        public PersonValue Value { get; set; }

        [JsonIgnore]
        public bool IsAuto => Value?.IsAuto ?? false;

        /// <summary>
        /// The "prepared by" field: the one who prepared the document, picked from all users,
        /// not only those a document can be sent to.
        /// </summary>
        [JsonIgnore]
        public bool IsPreparedByField => Name == "preparedBy";
    }

    public class ListOfPersonField : Field
    {
        [JsonProperty("listOfPersonValue")]
        public List<PersonValue> Value { get; set; }

        [JsonProperty("addTitle")]
        public string AddTitle { get; set; }

        [JsonIgnore]
        public bool HasValue => Value != null && Value.Count > 0;

        public bool IsAuto(int index) => Value[index]?.IsAuto ?? false;
    }

    public class DateField : Field
    {
        [JsonProperty("dateValue")]
        public DateTime? Value { get; set; }
    }

    /// <summary>
    /// Value is the id of the chosen Reference.
    /// </summary>
    public class SelectField : Field
    {
        [JsonProperty("selectValue")]
        public string Value { get; set; }

        [JsonProperty("reference")]
        public List<Reference> Reference { get; set; }

        [JsonIgnore]
        public bool HasValue => !string.IsNullOrEmpty(Value);
    }

    public class CheckBoxField : Field
    {
        [JsonProperty("checkBoxValue")]
        public bool? Value { get; set; }
    }

    public class ListOfDocumentField : Field
    {
        [JsonProperty("listOfDocument")]
        public List<LinkedDocument> Value { get; set; }
    }

    public class ListOfDocumentTagField : Field
    {
        [JsonProperty("listOfDocumentTag")]
        public List<DocumentTag> Value { get; set; }

        [JsonProperty("groups")]
        public List<DocumentTagGroup> Groups { get; set; }
    }
}
