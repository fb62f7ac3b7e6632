// Part of the stand-in for the organisation's server (see Program.cs): the phone-book REST API
// that the app's Synchronization reads.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace PhoneBook.Server;

static class PhonebookApi
{
	public static void Map(WebApplication app)
	{
		var store = Program.Data(app);
		var api = Http.SignedGroup(app, AuthApi.PhonebookApi, store, store.DeviceUser);

		// The signed-in user's profile, or another subscriber's: the subscriber with phones and the
		// user's organisation.
		api.MapGet("user_profile", (HttpContext context, string user_id) =>
		{
			lock (store.Lock)
			{
				var subscriber = store.Person(user_id ?? store.DeviceUser(context));
				if (subscriber == null || subscriber["deleted"] != null)
				{
					return Results.NotFound();
				}
				var profile = DataStore.Public(subscriber);
				var organization = store.Organization((string)subscriber["dep_id"]);
				profile["group_id"] = organization?["group_id"];
				profile["group_name"] = organization?["name"];
				return Http.Json(profile);
			}
		});

		api.MapGet("phonetypes", () =>
		{
			lock (store.Lock)
			{
				return Http.Json(store["phoneTypes"]);
			}
		});

		// Departments changed after the client's key; the new key is the server's revision.
		api.MapGet("departments", (string sync_key) =>
		{
			lock (store.Lock)
			{
				var changed = Changed(store["departments"], Key(sync_key), store.Revision);
				return Http.Json(new JObject
				{
					["flush"] = 0,
					["sync_key"] = store.Revision.ToString(),
					["deleted_ids"] = DeletedIds(changed),
					["departments"] = Present(changed)
				});
			}
		});

		api.MapGet("orgs", (string sync_key_from, string sync_key_to, int limit) =>
		{
			lock (store.Lock)
			{
				var (page, syncKey, more) = Page(store["orgs"], sync_key_from, sync_key_to, limit);
				return Http.Json(new JObject { ["sync_key"] = syncKey, ["more"] = more, ["deleted_ids"] = DeletedIds(page), ["units"] = Present(page) });
			}
		});

		api.MapGet("subscribers", (string sync_key_from, string sync_key_to, int limit) =>
		{
			lock (store.Lock)
			{
				var (page, syncKey, more) = Page(store["subscribers"], sync_key_from, sync_key_to, limit);
				return Http.Json(new JObject { ["sync_key"] = syncKey, ["more"] = more, ["deleted_ids"] = DeletedIds(page), ["subscribers"] = Present(page) });
			}
		});

		api.MapGet("get-pic-url", (string user_id) =>
		{
			lock (store.Lock)
			{
				var subscriber = store.Person(user_id);
				if (subscriber == null)
				{
					return Results.NotFound();
				}
				return Http.Json(new JObject { ["pic"] = subscriber["photo_url"], ["original_pic"] = subscriber["original_photo_url"] });
			}
		});

		// The user's new photo: "preview" and, optionally, "original". Both URLs go into the user's
		// subscriber record, which then syncs to everyone.
		api.MapPost("upload_pic", async (HttpContext context) =>
		{
			var parts = await Http.ReadParts(context.Request);
			lock (store.Lock)
			{
				var subscriber = store.Person(store.DeviceUser(context));
				var preview = parts.FirstOrDefault(x => x.Name == "preview");
				if (preview == null)
				{
					return Http.Error(400, "Нет фотографии");
				}
				var reply = new JObject();
				foreach (var (part, field) in new[] { (preview, "photo_url"), (parts.FirstOrDefault(x => x.Name == "original"), "original_photo_url") })
				{
					if (part != null)
					{
						var url = Http.BaseUrl(context.Request) + "/" + AuthApi.PhonebookApi + "/photos/" + store.AddFile(part.FileName, part.Bytes, part.ContentType);
						subscriber[field] = url;
						reply[part.Name] = url;
					}
				}
				store.Touch(subscriber);
				return Http.Json(reply);
			}
		});

		api.MapGet("photos/{id}", (string id) => Http.File(store, id));
	}

	static long Key(string syncKey) => string.IsNullOrEmpty(syncKey) ? 0 : long.Parse(syncKey);

	static List<JObject> Changed(JArray items, long from, long to) =>
		items.OfType<JObject>().Where(x => (long)x["rev"] > from && (long)x["rev"] <= to).OrderBy(x => (long)x["rev"]).ToList();

	/// <summary>
	/// One page of the records changed between the two keys, the key to ask the next page from and
	/// whether more remain. The last page hands back the upper key.
	/// </summary>
	static (List<JObject> Page, string SyncKey, bool More) Page(JArray items, string from, string to, int limit)
	{
		var changed = Changed(items, Key(from), Key(to));
		var page = changed.Take(limit).ToList();
		var more = changed.Count > limit;
		return (page, more ? page.Last()["rev"].ToString() : to, more);
	}

	static JArray DeletedIds(List<JObject> items) => new(items.Where(x => x["deleted"] != null).Select(x => x["id"]));

	static JArray Present(List<JObject> items) => new(items.Where(x => x["deleted"] == null).Select(DataStore.Public));
}
