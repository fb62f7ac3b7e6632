/*
 * Defines the JSON payloads for department and subscriber sync responses, and an abstract sync
 * client base that holds the HTTP client, base address and API prefix. The constructor sets the
 * base URL first and the prefix second. Every SetBaseUrl call replaces the HTTP client, so a Host
 * header override has to be applied afterwards, which is what the two-argument overload does.
 * AttachBinary uploads a file as multipart form data through the inherited
 * SynchronizationActionAsync.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace PhoneBook.Core.Private {
    public class DepartmentSyncData: object {
        [Newtonsoft.Json.JsonProperty("flush")]
        [SQLite.DefaultNumber(PhoneBook.Core.FlushState.None)]
        public PhoneBook.Core.FlushState FlushState { get; set; }
        [Newtonsoft.Json.JsonProperty("sync_key")]
        public string SyncKey { get; set; }
        [Newtonsoft.Json.JsonProperty("deleted_ids")]
        public System.Collections.Generic.List<string> DeletedIds { get; set; }
        [Newtonsoft.Json.JsonProperty("departments")]
        public System.Collections.Generic.List<PhoneBook.Core.Department> Departments { get; set; }
        public DepartmentSyncData() : base() {
        }
    }
}

namespace PhoneBook.Core.Private {
    public class SubscriberSyncData: object {
        [Newtonsoft.Json.JsonProperty("more")]
        public bool More { get; set; }
        [Newtonsoft.Json.JsonProperty("sync_key")]
        public string SyncKey { get; set; }
        [Newtonsoft.Json.JsonProperty("deleted_ids")]
        public System.Collections.Generic.List<string> DeletedIds { get; set; }
        [Newtonsoft.Json.JsonProperty("subscribers")]
        public System.Collections.Generic.List<PhoneBook.Core.SubscriberWithPhones> Subscribers { get; set; }
        public SubscriberSyncData() : base() {
        }
    }
}

namespace PhoneBook.Core.Private {
    abstract class SynchronizationBase: global::Utility.SynchronizationBase {
        /// <summary>
        /// Returned by the ApiPrefix override; it is null until the constructor calls SetApiPrefix.
        /// </summary>
        string apiPrefix;
        protected SynchronizationBase(string url, string apiPrefix) : base() {
            this.SetBaseUrl(url);
            this.SetApiPrefix(apiPrefix);
        }
        protected override string ApiPrefix { get { return apiPrefix; } }
        public void SetBaseUrl(string url) {
            // The client is recreated before the URL is checked, so even a null or empty URL
            // discards earlier default headers such as a Host override.
            CreateHttpClient();
            if (string.IsNullOrEmpty(url)) {
                BaseUri = null;
                return;
            }
            BaseUri = new Uri(url);
        }
        public void SetBaseUrl(string url, string hostHeaderOverride) {
            SetBaseUrl(url);
            // Must come after SetBaseUrl, which replaces httpClient and would otherwise drop this
            // Host header.
            httpClient.DefaultRequestHeaders.Host = hostHeaderOverride;
        }
        public void SetApiPrefix(string apiPrefix) {
            this.apiPrefix = apiPrefix;
        }
        protected void CreateHttpClient() {
            httpClient = HttpHelper.CreateNewHttpClientCurlTLS(null);
        }
        protected System.Threading.Tasks.Task<string> AttachBinary(string filePath, string apiPath, string fileName) {
            Func<Task<string>> action = async () => {
                // FileMode.Open throws if filePath does not exist; the FileStream is disposed
                // together with streamContent.
                using (var streamContent = new StreamContent(new FileStream(filePath, FileMode.Open))) {
                    streamContent.Headers.ContentType = MediaTypeHeaderValue.Parse(PhoneBook.Core.Utility.FileTypeUtils.GetContentTypeFrom(fileName));
                    // The file name is URL-encoded so quotes or spaces cannot break the quoted
                    // filename parameter; for example, "a b.jpg" becomes "a+b.jpg".
                    string disposition = string.Format("form-data; name = \"file\"; filename = \"{0}\"", WebUtility.UrlEncode(fileName));
                    streamContent.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse(disposition);
                    using (var fileContent = new MultipartFormDataContent { { streamContent, "file", fileName } }) {
                        global::Utility.StringServerResponse response = await PostStringResponseAsync(apiPath, fileContent).ConfigureAwait(false);
                        response.EnsureSuccessfullStatusCode();
                        return response.ReceivedText;
                    }
                }
            };
            // The upload lives in the lambda, which is passed with a null second argument to the
            // inherited SynchronizationActionAsync, and that call's task is returned unchanged.
            return this.SynchronizationActionAsync<string>(action, null);
        }
    }
}
