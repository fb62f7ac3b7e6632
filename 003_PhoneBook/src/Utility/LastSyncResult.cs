using System;
using Newtonsoft.Json;
using SQLite;

namespace Utility
{
	/// <summary>
	/// The result of the last synchronization of a kind (Id), kept in the database.
	/// </summary>
	[Table("last_sync_result")]
	public class LastSyncResult
	{
		[PrimaryKey, Column("id")]
		public int Id { get; set; }

		[Column("last_sync_date_time")]
		public DateTime LastSyncDateTime { get; set; }

		[Column("sync_result")]
		public string SyncResultJson { get; set; }

		[Ignore]
		public SynchronizationResult SyncResult => SyncResultJson == null ? null : JsonConvert.DeserializeObject<SynchronizationResult>(SyncResultJson);

		public LastSyncResult()
		{
		}

		public LastSyncResult(int id, DateTime lastSyncDateTime, SynchronizationResult syncResult)
		{
			Id = id;
			LastSyncDateTime = lastSyncDateTime;
			SyncResultJson = JsonConvert.SerializeObject(syncResult);
		}
	}
}
