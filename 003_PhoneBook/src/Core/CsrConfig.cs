/*
 * Defines the JSON reply models, read with Newtonsoft attributes: CsrConfigReply holds the object
 * under the "config" key, and CsrConfig maps six string fields, each bound to the JSON key of the
 * same name, with EmailAddress bound to "emailAddress".
 */
using Newtonsoft.Json;

namespace PhoneBook.Core
{
    public class CsrConfigReply
    {
        [JsonProperty("config")]
        public CsrConfig Config { get; set; }
    }

    public class CsrConfig
    {
        [JsonProperty("C")]
        public string C { get; set; }

        [JsonProperty("ST")]
        public string ST { get; set; }
        
        [JsonProperty("L")]
        public string L { get; set; }
        
        [JsonProperty("O")]
        public string O { get; set; }
        
        [JsonProperty("CN")]
        public string CN { get; set; }
        
        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }
    }
}
