using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PhoneBook.Core
{
    /// <summary>
    /// The reply to a sign-in still being confirmed: the certificate step's host to check the
    /// secure connection with, whether the user must enter the web password, and whose sign-in it
    /// is (shown on the password screen).
    /// </summary>
    public class ShortAuthReply
    {
        [JsonProperty("certificates")]
        public List<QrCertInfo> Certs { get; set; }

        [JsonProperty("password_needed")]
        public bool IsPasswordNeeded { get; set; }

        [JsonProperty("org_name")]
        public string OrgName { get; set; }

        [JsonProperty("user_name")]
        public string UserName { get; set; }

        /// <summary>
        /// Only the first certificate is used, as in QrAuthReply.
        /// </summary>
        [JsonIgnore]
        public QrCertInfo Cert => Certs?.FirstOrDefault();
    }
}
