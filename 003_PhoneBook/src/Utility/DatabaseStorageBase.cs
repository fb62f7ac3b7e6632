using System;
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
			return connection;
		}
	}
}
