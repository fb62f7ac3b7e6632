using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace Utility
{
	/// <summary>
	/// A SQLite database file with one connection for writing and one for reading, each used under
	/// its own lock. Foreign keys are on in every connection. A database that does not exist yet is
	/// created by the DbCreationBase subclass in the storage's assembly.
	/// </summary>
	public abstract class DatabaseStorageBase
	{
		protected readonly object writeLocker = new object();
		protected readonly object readLocker = new object();
		protected SQLiteConnection writeConnection;
		protected SQLiteConnection readConnection;

		public string PathToDatabase { get; }

		protected DatabaseStorageBase(string pathToDatabase)
		{
			PathToDatabase = pathToDatabase;
		}

		public virtual void OpenDB()
		{
			bool isNew = !File.Exists(PathToDatabase);
			lock (writeLocker)
			{
				writeConnection = CreateConnection();
				if (isNew)
				{
					var creationType = GetType().Assembly.GetTypes().Single(x => typeof(DbCreationBase).IsAssignableFrom(x) && !x.IsAbstract);
					((DbCreationBase)Activator.CreateInstance(creationType, true)).Create(writeConnection);
				}
			}
			lock (writeLocker)
			{
				writeConnection.CreateTable<LastModified>();
				writeConnection.CreateTable<LastSyncResult>();
			}
			lock (readLocker)
			{
				readConnection = CreateConnection();
			}
		}

		public virtual void CloseDB()
		{
			lock (writeLocker)
			{
				writeConnection?.Dispose();
				writeConnection = null;
			}
			lock (readLocker)
			{
				readConnection?.Dispose();
				readConnection = null;
			}
		}

		public SQLiteConnection CreateConnection()
		{
			var connection = new SQLiteConnection(PathToDatabase);
			connection.Execute("PRAGMA foreign_keys = ON");
			// The storage's queries quote some string literals in double quotes (group_concat(phone, "|||")),
			// which the device's SQLite accepts; the served build turns that off by default.
			SQLitePCL.raw.sqlite3_db_config(connection.Handle, SQLitePCL.raw.SQLITE_DBCONFIG_DQS_DML, 1, out _);
			return connection;
		}

		/// <summary>
		/// "?,?,?" for count 3: the placeholders of an IN list.
		/// </summary>
		protected static string GetQuestionsStr(int count)
		{
			return string.Join(",", Enumerable.Repeat("?", count));
		}

		/// <summary>
		/// Runs query, whose {0} stands for an IN list, over items in chunks of at most limit
		/// parameters, each item bound as a parameter.
		/// </summary>
		protected static void ProcessCollectionPartially(SQLiteConnection connection, string query, List<string> items, int limit)
		{
			for (int start = 0; start < items.Count; start += limit)
			{
				var chunk = items.Skip(start).Take(limit).ToArray();
				connection.Execute(string.Format(query, GetQuestionsStr(chunk.Length)), chunk);
			}
		}

		/// <summary>
		/// Updates the row with the item's ServerId in place (so no delete runs, with its triggers
		/// and cascades), or inserts the item; either way item.Id is the row's id afterwards. Call it
		/// under writeLocker.
		/// </summary>
		protected void UpsertByServerId(ServerObject item)
		{
			var table = writeConnection.GetMapping(item.GetType()).TableName;
			var id = writeConnection.ExecuteScalar<int?>($"SELECT id FROM \"{table}\" WHERE server_id = ?", item.ServerId);
			if (id.HasValue)
			{
				item.Id = id.Value;
				writeConnection.Update(item);
			}
			else
			{
				writeConnection.Insert(item);
			}
		}

		public void ExecuteInTransaction(Action action)
		{
			lock (writeLocker)
			{
				writeConnection.RunInTransaction(action);
			}
		}

		protected string GetLastModified(string tag)
		{
			lock (readLocker)
			{
				return readConnection.Query<LastModified>("SELECT * FROM last_modified WHERE tag = ?", tag).FirstOrDefault()?.Value;
			}
		}

		protected void SetLastModified(string tag, string value)
		{
			lock (writeLocker)
			{
				writeConnection.InsertOrReplace(new LastModified { Tag = tag, Value = value });
			}
		}

		public LastSyncResult GetLastSyncResult(int id)
		{
			lock (readLocker)
			{
				return readConnection.Query<LastSyncResult>("SELECT * FROM last_sync_result WHERE id = ?", id).FirstOrDefault();
			}
		}

		public void SetLastSyncResult(LastSyncResult result)
		{
			lock (writeLocker)
			{
				writeConnection.InsertOrReplace(result);
			}
		}

		/// <summary>
		/// A value kept under a tag, such as the synchronization key.
		/// </summary>
		[Table("last_modified")]
		private class LastModified
		{
			[PrimaryKey, Column("tag")]
			public string Tag { get; set; }

			[Column("value")]
			public string Value { get; set; }
		}
	}
}
