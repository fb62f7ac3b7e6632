/*
 * Pair of picture URLs read from the JSON keys original_pic and pic.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core
{
    public class PicUrl
    {
        [JsonProperty("original_pic")]
        public string OriginalPic { get; set; }

        [JsonProperty("pic")]
        public string Pic { get; set; }
    }
}
