/*
 * Models an auto-fill result read from JSON. A slice holds a page number, a page URL, one
 * rectangle given by left, top, width and height, and a list of span rectangles. Fragment is a
 * GraphQL fragment that requests exactly these fields, so the query text and the JsonProperty
 * names must change together.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation
{
	public class AutoFillerSlice
	{
        public static readonly string Fragment =
"""

fragment AutoFillerSliceFragment on AutoFillerSlice {
	page
	pageUrl
	left
	top
	width
	height
	spans {
		left
		top
		width
		height
	}
}
""";

		[JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("pageUrl")]
        public string PageUrl { get; set; }

        [JsonProperty("left")]
        public float Left { get; set; }

        [JsonProperty("top")]
        public float Top { get; set; }

        [JsonProperty("width")]
        public float Width { get; set; }

        [JsonProperty("height")]
        public float Height { get; set; }

		/// <summary>
		/// Stays null when the reply has no "spans", because there is no initializer.
		/// </summary>
		[JsonProperty("spans")]
		public List<AutoFillerSpan> Spans { get; set; }
	}

	public class AutoFillerSpan
	{
        [JsonProperty("left")]
        public float Left { get; set; }

        [JsonProperty("top")]
        public float Top { get; set; }

        [JsonProperty("width")]
        public float Width { get; set; }

        [JsonProperty("height")]
        public float Height { get; set; }
    }
}
