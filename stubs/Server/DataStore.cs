// Part of the stand-in for the organisation's server (see Program.cs): the data it answers from.
using System.Reflection;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace PhoneBook.Server;

/// <summary>
/// The server's data: the collections of seed.json as JSON objects, read and changed under one
/// lock. Phone-book records (departments, orgs, subscribers) carry a revision ("rev") taken from
/// one counter, so a sync key is the revision the client has seen. Files keep their bytes here.
/// Signed-in devices and order tokens map to the user they were issued to.
/// </summary>
public class DataStore
{
	/// <summary>
	/// Fields the server keeps for itself and never sends.
	/// </summary>
	static readonly string[] internalFields = { "rev", "deleted", "folderIds", "fileIds", "content", "viewedBy" };

	readonly JObject data;
	readonly Dictionary<int, string> devices = new();
	readonly Dictionary<string, string> orderTokens = new();
	readonly Dictionary<string, (byte[] Bytes, string ContentType)> fileBytes = new();
	long revision;
	int lastId = 1000;
	int lastDevice;

	public object Lock => data;

	public DataStore(JObject seed)
	{
		data = seed;
		// Dates written "today", "today+3" or "today-2T10:00:00" are days from the day the server starts.
		foreach (var value in seed.Descendants().OfType<JValue>().Where(x => x.Type == JTokenType.String).ToList())
		{
			var match = System.Text.RegularExpressions.Regex.Match((string)value, @"^today([+-]\d+)?(T.+)?$");
			if (match.Success)
			{
				value.Value = DateTime.Today.AddDays(match.Groups[1].Success ? int.Parse(match.Groups[1].Value) : 0) + (match.Groups[2].Success ? TimeSpan.Parse(match.Groups[2].Value[1..]) : TimeSpan.Zero);
			}
		}
		foreach (var name in new[] { "departments", "orgs", "subscribers" })
		{
			foreach (JObject item in this[name])
			{
				item["rev"] = ++revision;
			}
		}
		foreach (JObject file in this["files"])
		{
			var bytes = System.Text.Encoding.UTF8.GetBytes((string)file["content"]);
			fileBytes[(string)file["id"]] = (bytes, (string)file["mimeType"]);
			file["size"] = bytes.Length;
		}
	}

	public static DataStore LoadSeed()
	{
		using var stream = typeof(DataStore).Assembly.GetManifestResourceStream("PhoneBook.Server.seed.json");
		using var reader = new StreamReader(stream);
		return new DataStore(JObject.Parse(reader.ReadToEnd()));
	}

	public JArray this[string collection] => (JArray)data[collection];

	/// <summary>
	/// The server listens at its address: the seed's photo file ids become the addresses the app loads them from.
	/// </summary>
	public void Listening(string address)
	{
		foreach (JObject subscriber in this["subscribers"])
		{
			foreach (var field in new[] { "photo_url", "original_photo_url" })
			{
				if (subscriber[field]?.Type == JTokenType.String && GetFile((string)subscriber[field]) != null)
				{
					subscriber[field] = $"{address}/{AuthApi.PhonebookApi}/photos/{subscriber[field]}";
				}
			}
		}
	}

	public JObject Root => data;

	public long Revision => revision;

	public JObject Find(string collection, string id) =>
		id == null ? null : this[collection].OfType<JObject>().FirstOrDefault(x => (string)x["id"] == id);

	/// <summary>
	/// Marks a phone-book record changed: it gets the next revision.
	/// </summary>
	public void Touch(JObject item) => item["rev"] = ++revision;

	public string NewId(string prefix) => prefix + (++lastId);

	/// <summary>
	/// A copy of a record without the server's own fields.
	/// </summary>
	public static JObject Public(JObject item)
	{
		var copy = (JObject)item.DeepClone();
		foreach (var name in internalFields)
		{
			copy.Remove(name);
		}
		return copy;
	}

	#region Sessions

	public int IssueDevice(string userId)
	{
		devices[++lastDevice] = userId;
		return lastDevice;
	}

	public void DropDevice(int number) => devices.Remove(number);

	/// <summary>
	/// Devices whose certificate was revoked: the documents API answers them 495.
	/// </summary>
	public HashSet<int> RevokedDevices { get; } = new();

	public JObject Account(string userId) => this["accounts"].OfType<JObject>().FirstOrDefault(x => (string)x["userId"] == userId);

	public string IssueOrderToken(string userId)
	{
		var token = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		orderTokens[token] = userId;
		return token;
	}

	/// <summary>
	/// The user of the device named by the request's Device-Number header, or null.
	/// </summary>
	public string DeviceUser(HttpContext context) => DeviceNumber(context) is int number ? DeviceUser(number) : null;

	public string DeviceUser(int number) => devices.TryGetValue(number, out var userId) ? userId : null;

	public int? DeviceNumber(HttpContext context) =>
		int.TryParse(context.Request.Headers["Device-Number"], out var number) ? number : null;

	/// <summary>
	/// The user of the order token in the request's Authorization header, or null.
	/// </summary>
	public string TokenUser(HttpContext context) =>
		orderTokens.TryGetValue(context.Request.Headers.Authorization.ToString(), out var userId) ? userId : null;

	#endregion

	#region Files

	public string AddFile(string name, byte[] bytes, string contentType)
	{
		var id = NewId("file");
		fileBytes[id] = (bytes, contentType);
		this["files"].Add(new JObject { ["id"] = id, ["name"] = name, ["sourceFileName"] = name, ["mimeType"] = contentType, ["size"] = bytes.Length });
		return id;
	}

	public (byte[] Bytes, string ContentType)? GetFile(string id) =>
		id != null && fileBytes.TryGetValue(id, out var file) ? file : null;

	#endregion

	#region People

	/// <summary>
	/// The subscriber of a user id, the one person record all three APIs share.
	/// </summary>
	public JObject Person(string id) => Find("subscribers", id);

	/// <summary>
	/// The top department of a department: the organisation.
	/// </summary>
	public JObject Organization(string departmentId)
	{
		var department = Find("departments", departmentId);
		while (department != null && (string)department["parent_id"] != null)
		{
			department = Find("departments", (string)department["parent_id"]);
		}
		return department;
	}

	#endregion
}
