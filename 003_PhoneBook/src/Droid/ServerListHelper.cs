using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Utility;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Finds the server a login signs in on: the list file holds the addresses of the server lists
    /// (one a line); each in turn is asked for the login and password, and the first that knows
    /// them tells where to sign in.
    /// </summary>
    public static class ServerListHelper
    {
        public class ServerInfo
        {
            [JsonProperty("proto")]
            public string Proto { get; set; }

            [JsonProperty("host")]
            public string Host { get; set; }

            [JsonProperty("path")]
            public string Path { get; set; }
        }

        /// <summary>
        /// Null when the list is missing or no server knows the login and password.
        /// </summary>
        public static async Task<ServerInfo> GetServerInfo(IHttpClient httpClient, string login, string password, string listFilePath)
        {
            if (!File.Exists(listFilePath))
                return null;

            var addresses = File.ReadAllLines(listFilePath).Select(x => x.Trim()).Where(x => x.Length > 0);
            foreach (var address in addresses)
            {
                var body = new JObject { { "login", login }, { "password", password } };
                using var content = new JsonContent(body);
                using var response = await httpClient.PostAsync(address.TrimEnd('/') + "/servers", content);
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<ServerInfo>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }
    }
}
