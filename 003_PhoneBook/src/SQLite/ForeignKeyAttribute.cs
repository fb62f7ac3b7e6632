using System;

namespace SQLite
{
	/// <summary>
	/// A REFERENCES clause on the column in the table that DbCreationBase creates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ForeignKeyAttribute : Attribute
	{
		public enum OnDeleteAction
		{
			NoAction,
			Restrict,
			SetNull,
			SetDefault,
			Cascade,
		}

		public Type ReferencedType { get; }
		public string ReferencedColumn { get; }
		public OnDeleteAction OnDelete { get; }

		public ForeignKeyAttribute(Type referencedType, string referencedColumn, OnDeleteAction onDelete = OnDeleteAction.NoAction)
		{
			ReferencedType = referencedType;
			ReferencedColumn = referencedColumn;
			OnDelete = onDelete;
		}
	}
}
