using Newtonsoft.Json.Linq;

namespace Utility
{
	public static class JTokenExtensions
	{
		/// <summary>
		/// The token itself converted to T, e.g. the string of a JSON string value.
		/// </summary>
		public static T Value<T>(this JToken token) => Extensions.Value<T>(token);
	}
}
