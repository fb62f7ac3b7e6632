/*
 * JSON shapes for a generation reply, which gives a URL to poll, and for the poll reply, which
 * says whether the job finished and where to download the result.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBook.Core.Private;
using Utility;
using Utility.Logger;

namespace PhoneBook.Core
{
	public class GenerateReply
	{
		[JsonProperty("check_status_url")]
		public string CheckStatusUrl { get; set; }
	}

	class CheckReply
	{
		[JsonProperty("finished")]
		public bool Finished { get; set; }

		[JsonProperty("download_url")]
		public string DownloadUrl { get; set; }
	}
}
