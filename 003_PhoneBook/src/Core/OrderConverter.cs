/*
 * Reads a JSON order value as a nullable integer and replaces null with the default given in the
 * attribute, which is 0 in every use shown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PhoneBook.Core
{
    public class OrderConverter : JsonConverter
    {
        private int defaultValue;

        public OrderConverter(int defaultValue)
        {
            this.defaultValue = defaultValue;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            int? jtoken = (int?)JToken.Load(reader);
            if (jtoken.HasValue)
                return jtoken.Value;

            return defaultValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writing is unsupported, so serializing an object whose property carries this
            // converter throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
