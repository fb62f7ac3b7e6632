using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SQLite;

namespace Utility
{
	/// <summary>
	/// Builds a new database: a subclass lays down its tables, triggers and the like in
	/// CreateDbStructure. Create makes each of those tables first with what SQLite.CreateTable leaves
	/// out, the column DEFAULTs ([DefaultNumber]) and REFERENCES clauses ([ForeignKey]); CreateTable
	/// then finds the table there and adds its indexes.
	/// </summary>
	public abstract class DbCreationBase
	{
		public abstract void CreateDbStructure(SQLiteConnection connection);

		public void Create(SQLiteConnection connection)
		{
			// A first run on an empty in-memory database tells which tables the structure makes;
			// each is matched with a mapping (sqlite-net keeps them for every connection) of the same
			// name and columns. Virtual tables are left to the structure.
			var mappings = new List<TableMapping>();
			using (var probe = new SQLiteConnection(":memory:", connection.StoreDateTimeAsTicks))
			{
				CreateDbStructure(probe);
				var tables = probe.QueryScalars<string>("SELECT name FROM sqlite_master WHERE type = 'table' AND sql NOT LIKE 'CREATE VIRTUAL%'");
				foreach (var table in tables)
				{
					var columns = probe.GetTableInfo(table).Select(x => x.Name).OrderBy(x => x).ToList();
					var mapping = probe.TableMappings.FirstOrDefault(x => x.TableName == table && x.Columns.Select(c => c.Name).OrderBy(c => c).SequenceEqual(columns));
					if (mapping != null)
						mappings.Add(mapping);
				}
			}
			connection.RunInTransaction(() =>
			{
				foreach (var mapping in mappings)
					connection.Execute(GetCreateTableSql(connection, mapping));
				CreateDbStructure(connection);
			});
		}

		private static string GetCreateTableSql(SQLiteConnection connection, TableMapping mapping)
		{
			var columns = mapping.Columns.Select(column =>
			{
				var declaration = Orm.SqlDecl(column, connection.StoreDateTimeAsTicks, connection.StoreTimeSpanAsTicks);
				var property = mapping.MappedType.GetProperty(column.PropertyName);
				var defaultNumber = property?.GetCustomAttribute<DefaultNumberAttribute>();
				if (defaultNumber != null)
					declaration += " default " + FormatNumber(defaultNumber.Value);
				var foreignKey = property?.GetCustomAttribute<ForeignKeyAttribute>();
				if (foreignKey != null)
				{
					var referenced = connection.GetMapping(foreignKey.ReferencedType).TableName;
					declaration += $" references \"{referenced}\"(\"{foreignKey.ReferencedColumn}\") on delete {GetOnDeleteSql(foreignKey.OnDelete)}";
				}
				return declaration;
			});
			return $"create table if not exists \"{mapping.TableName}\"(\n{string.Join(",\n", columns)})" + (mapping.WithoutRowId ? " without rowid" : string.Empty);
		}

		private static string FormatNumber(object value)
		{
			return value is Enum ? Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static string GetOnDeleteSql(ForeignKeyAttribute.OnDeleteAction action)
		{
			switch (action)
			{
				case ForeignKeyAttribute.OnDeleteAction.Restrict: return "restrict";
				case ForeignKeyAttribute.OnDeleteAction.SetNull: return "set null";
				case ForeignKeyAttribute.OnDeleteAction.SetDefault: return "set default";
				case ForeignKeyAttribute.OnDeleteAction.Cascade: return "cascade";
				default: return "no action";
			}
		}
	}
}
