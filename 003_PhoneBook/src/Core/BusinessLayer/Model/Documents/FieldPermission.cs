/*
 * Carries one field-level permission from JSON: the field it applies to, the permission kind, a
 * boolean value and a description. The constants give field names that FieldName can be compared
 * against.
 */
using Newtonsoft.Json;
using PhoneBook.Domain;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class FieldPermission
    {
        public const string AuthorField = "authorId";
        public const string NumberField = "number";
        public const string BehalfIdField = "behalfId";
        /// <summary>
        /// Dotted names reach into nested data, such as orders.executors.isResp, which walks
        /// orders, then executors, then isResp.
        /// </summary>
        public const string ResponsibleField = "orders.executors.isResp";
        public const string CentralizedControlField = "orders.executors.centralizedControl";
        public const string PlusField = "orders.executors.isPlus";
        public const string OrderNumberField = "orders.number";
        public const string OrderReferenceField = "orders.reference";
        public const string OrderCuratorField = "orders.curator";
        public const string OrderAdditionalSwitch = "orders.addition";

        [JsonProperty("fieldName")]
        public string FieldName { get; set; }
        [JsonProperty("permission")]
        public FieldPermissionEnum Permission { get; set; }
        [JsonProperty("value")]
        public bool Value { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
