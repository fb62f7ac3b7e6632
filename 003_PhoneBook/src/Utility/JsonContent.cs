using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Utility
{
	/// <summary>
	/// A request body of JSON, in UTF-8.
	/// </summary>
	public class JsonContent : StringContent
	{
		public JsonContent(JToken json) : base(json.ToString(Formatting.None), Encoding.UTF8, "application/json")
		{
		}
	}
}
