using System.Collections.Generic;
using Newtonsoft.Json;

namespace PhoneBook.Core
{
	/// <summary>
	/// PIN code rules: the server's (in FeaturesList) and the app's defaults.
	/// </summary>
	public class Security
	{
		public const int DefaultCodeLength = 4;

		public static readonly IReadOnlyList<int> DefaultCodeLengths = new[] { 4, 6 };

		[JsonProperty("codeCanBeDisabled")]
		public bool CodeCanBeDisabled { get; set; }

		[JsonProperty("codeLengths", ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<int> CodeLengths { get; set; } = new List<int>(DefaultCodeLengths);
	}
}
