/*
 * Phone type row in phone_type: a title and whether numbers of this type can be called, with JSON
 * keys matching the columns.
 */
using Newtonsoft.Json;
using SQLite;

namespace PhoneBook.Core
{
    [Table("phone_type")]
    public class PhoneType : global::Utility.ServerObject
    {
        [Column("title"), JsonProperty("title")]
        public string Title { get; set; }

        [Column("is_available_for_call"), JsonProperty("is_available_for_call")]
        public bool IsAvailableForCall { get; set; }
    }
}
