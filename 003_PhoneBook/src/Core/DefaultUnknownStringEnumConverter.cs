/*
 * Reads enums from JSON as StringEnumConverter does, but maps any value that fails to parse to a
 * fixed default member instead of throwing.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PhoneBook.Core
{
	public class DefaultUnknownStringEnumConverter : StringEnumConverter
	{
		readonly int defaultValue;

		public DefaultUnknownStringEnumConverter()
		{
		}

		public DefaultUnknownStringEnumConverter(int defaultValue)
		{
			this.defaultValue = defaultValue;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			try
			{
				return base.ReadJson(reader, objectType, existingValue, serializer);
			}
			catch
			{
				// Parsing the number as text picks the member with that underlying value, e.g. 0
				// for the parameterless constructor.
				return Enum.Parse(objectType, $"{defaultValue}");
			}
		}

		public override bool CanConvert(Type objectType)
		{
			// Applies only to enums that define the default value.
			return base.CanConvert(objectType) && objectType.GetTypeInfo().IsEnum && Enum.IsDefined(objectType, defaultValue);
		}
	}
}
