using System;
using System.ComponentModel;
using System.Reflection;

namespace Utility
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The [Description] of the value, e.g. "Месяц" for RecurrentControlPeriodType.Month; the
		/// value's name when it has none.
		/// </summary>
		public static string DescriptionAttr(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
		}
	}
}
