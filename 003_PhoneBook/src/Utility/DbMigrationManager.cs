using SQLite;

namespace Utility
{
	/// <summary>
	/// Schema versions of the database, kept in SQLite's user_version. The app has one schema so
	/// far (version 1, as Creation makes it): Migrate marks a database with it, so that a later
	/// schema can tell which files need changing.
	/// </summary>
	public static class DbMigrationManager
	{
		public const int CurrentVersion = 1;

		public static void Migrate(SQLiteConnection connection)
		{
			if (connection.ExecuteScalar<int>("PRAGMA user_version") < CurrentVersion)
				connection.Execute($"PRAGMA user_version = {CurrentVersion}");
		}
	}
}
