using Newtonsoft.Json;
using SQLite;

namespace Utility
{
	/// <summary>
	/// An object that the server sends: Id is the local row key, ServerId the server's own id.
	/// </summary>
	public abstract class ServerObject
	{
		[PrimaryKey, AutoIncrement, Column("id"), JsonIgnore]
		public int Id { get; set; }

		[Column("server_id"), Unique, JsonProperty("id")]
		public string ServerId { get; set; }
	}
}
