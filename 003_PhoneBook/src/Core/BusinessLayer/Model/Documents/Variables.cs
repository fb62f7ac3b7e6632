/*
 * Wraps any value so that it serializes under the single key vars.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class Variables<T>
    {
        [JsonProperty("vars")]
        public T Variable { get; set; }

        public Variables(T var)
        {
            Variable = var;
        }
    }
}
