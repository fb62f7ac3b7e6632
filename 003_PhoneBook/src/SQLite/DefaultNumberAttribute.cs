using System;

namespace SQLite
{
	/// <summary>
	/// The column's DEFAULT value in the table that DbCreationBase creates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultNumberAttribute : Attribute
	{
		public object Value { get; }

		public DefaultNumberAttribute(object value)
		{
			Value = value;
		}
	}
}
