/*
 * JSON shapes for signing: SignData holds a key, a data string and an isHash flag, and
 * DigitalSignInput adds the sign string on top of them.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class DigitalSignInput: SignData
    {
        [JsonProperty("sign")]
        public string Sign { get; set; }
    }

    public class SignData
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("isHash")]
        public bool IsHash { get; set; }
    }
}
