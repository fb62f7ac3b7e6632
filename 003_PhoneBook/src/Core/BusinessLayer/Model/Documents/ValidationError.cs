/*
 * Pairs a dotted field path with its error message and can pull out the integer that follows a
 * named segment of that path.
 */
using System;
using Newtonsoft.Json;
using Utility.Logger;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ValidationError
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("error")]
        public string Error { get; set; }

        /// <summary>
        /// Appends a dot to key and takes the characters after it, up to the next dot or the end.
        /// For Name "items.3.value" and key "items", it returns 3. A missing key or a non-numeric
        /// segment gives null. A null Name throws inside the try; the error is logged and the
        /// result is also null.
        /// </summary>
        public int? GetKeyValue(string key)
        {
            try
            {
                key += ".";
                int indexKey = Name.IndexOf(key);
                if (indexKey != -1)
                {
                    string substr = Name.Substring(indexKey + key.Length);

                    int pref = substr.IndexOf(".");
                    if (pref == -1)
                        pref = substr.Length;

                    if (int.TryParse(substr.Substring(0, pref), out int intValue))
                        return intValue;
                }
                return null;
            }
            catch (Exception ex)
            {
                LogManager.LogError("ValidationError", ex.ToString());
            }
            return null;
        }
    }
}
