/*
 * Deserialization target that pairs a pass value with a URL, read from the JSON keys pass and url.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core
{
    public class OrdersConfig
    {
        [JsonProperty("pass")]
        public string Pass { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
