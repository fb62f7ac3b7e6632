/*
 * Models the JSON reply of a QR authorization: host, user, device number, token, modules,
 * certificate details and named routes. The whole reply is kept as qrAuthReply.json under the
 * personal storage path. Save overwrites that file, Load reads it back, and Delete erases it. Load
 * returns null both when the file is absent and when reading or parsing fails, so callers must
 * handle a missing reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Utility;
using Utility.Logger;

namespace PhoneBook.Core
{
    public class QrAuthReply
    {
        [JsonProperty("host")]
        public string Host { get; set; }

        [JsonProperty("user_id")]
        public long? UserId { get; set; }

        [JsonProperty("device_number")]
        public int? DeviceNumber { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("modules")]
        public List<Module> Modules { get; set; }

        [JsonProperty("certificates")]
        public List<QrCertInfo> Certs { get; set; }

        [JsonProperty("routes")]
        public List<Route> Routes { get; set; }

        /// <summary>
        /// The first certificate, or null when the list is null or empty.
        /// </summary>
        [JsonIgnore]
        public QrCertInfo Cert => Certs?.FirstOrDefault();

        /// <summary>
        /// Recomputed on each access from the personal path, so Save, Load and Delete all agree on
        /// one location.
        /// </summary>
        [JsonIgnore]
        private static string Filepath => Path.Combine(StorageHelper.GetPersonalPath(), "qrAuthReply.json");

        public void Save()
        {
            // Exceptions from serializing or writing reach the caller, since only Load catches
            // them.
            File.WriteAllText(Filepath, JsonConvert.SerializeObject(this));
        }

        public static QrAuthReply Load()
        {
            try
            {
                // A missing file leads to null without any log entry.
                if (File.Exists(Filepath))
                    return JsonConvert.DeserializeObject<QrAuthReply>(File.ReadAllText(Filepath));
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed, and the method then falls through to return
                // null.
                LogManager.LogError(nameof(QrAuthReply), e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Returns whatever SafeEraseFile reports for this file.
        /// </summary>
        public static bool Delete() => StorageHelper.SafeEraseFile(Filepath);
    }

    /// <summary>
    /// Certificate settings: URLs to generate, get config, revoke, prolong and check, plus a
    /// password, host and key.
    /// </summary>
    public class QrCertInfo
    {
        [JsonProperty("generateUrl")]
        public string GenerateUrl { get; set; }

        [JsonProperty("getConfigUrl")]
        public string ConfigUrl { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("host")]
        public string Host { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("revokeUri")]
        public string RevokeUri { get; set; }

        [JsonProperty("prolongUri")]
        public string ProlongUri { get; set; }

        [JsonProperty("checkUri")]
        public string CheckUri { get; set; }
    }

    /// <summary>
    /// Per-module settings. UserId is a string here, while QrAuthReply.UserId is a nullable long.
    /// </summary>
    public class Module
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        [JsonProperty("host")]
        public string Host { get; set; }

        [JsonProperty("user_id")]
        public string UserId { get; set; }

        [JsonProperty("api")]
        public string Api { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("certificateKey")]
        public string CertificateKey { get; set; }
    }

    /// <summary>
    /// Maps a route key to a path.
    /// </summary>
    public class Route
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }
    }
}
