/*
 * Counter values read from JSON: the number of unread documents, the number of unread orders and a
 * badge number.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class Counters
    {
        [JsonProperty("allUnreadDocuments")]
        public int AllUnreadDocuments { get; set; }

        [JsonProperty("allUnreadOrders")]
        public int AllUnreadOrders { get; set; }

        [JsonProperty("badge")]
        public int Badge { get; set; }
    }
}
