// Part of the stand-in for the organisation's server (see Program.cs): sign-in, sign-out and
// client messages.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace PhoneBook.Server;

static class AuthApi
{
	public const string PhonebookApi = "api/phonebook";
	public const string DocumentsApi = "api/documents";
	public const string OrdersApi = "api/errand";

	public static void Map(WebApplication app)
	{
		var store = Program.Data(app);

		// Where a login signs in: the app's server lookup. Unknown login or wrong password: 404.
		app.MapPost("/servers", async (HttpRequest request) =>
		{
			var body = await Http.ReadJson(request);
			lock (store.Lock)
			{
				if (Account(store, body) == null)
				{
					return Results.NotFound();
				}
				return Http.Json(new JObject { ["proto"] = request.Scheme, ["host"] = request.Host.Value, ["path"] = "/auth/login" });
			}
		});

		// Sign-in with login and password: a new device for the user and the reply the app keeps.
		// An account that confirms new devices answers 423 until the device's code is confirmed.
		var pendingCodes = new Dictionary<string, string>();
		var confirmedCodes = new HashSet<(string, string)>();
		app.MapPost("/auth/login", async (HttpRequest request) =>
		{
			var body = await Http.ReadJson(request);
			lock (store.Lock)
			{
				var account = Account(store, body);
				if (account == null)
				{
					return Http.Error(400, "Неверный логин или пароль");
				}
				var login = (string)account["login"];
				var code = (string)body["code"];
				if ((bool?)account["confirmDevice"] == true && !confirmedCodes.Remove((login, code)))
				{
					pendingCodes[login] = code;
					return Results.StatusCode(423);
				}
				return Http.Json(AuthReply(store, request, (string)account["userId"]));
			}
		});

		// The user confirms on the web the code the new device shows.
		app.MapPost("/auth/confirm", async (HttpRequest request) =>
		{
			var body = await Http.ReadJson(request);
			lock (store.Lock)
			{
				var login = (string)body["login"];
				if (Account(store, body) == null || !pendingCodes.TryGetValue(login, out var code) || code != (string)body["code"])
				{
					return Results.NotFound();
				}
				pendingCodes.Remove(login);
				confirmedCodes.Add((login, code));
				return Http.Json(new JObject { ["status"] = true });
			}
		});

		// Sign-out route: the device stops being signed in.
		app.MapPost("/auth/logout", (HttpContext context) =>
		{
			lock (store.Lock)
			{
				if (store.DeviceUser(context) == null)
				{
					return Results.Unauthorized();
				}
				store.DropDevice(store.DeviceNumber(context).Value);
				return Http.Json(new JObject { ["status"] = true });
			}
		});

		// The message for this platform and action, or an empty one.
		app.MapGet("/client_message", (string platform, string action) =>
		{
			lock (store.Lock)
			{
				var message = store["clientMessages"].OfType<JObject>()
					.FirstOrDefault(x => (string)x["platform"] == platform && (string)x["action"] == action);
				var reply = message == null ? new JObject() : (JObject)message.DeepClone();
				reply.Remove("platform");
				reply.Remove("action");
				return Http.Json(reply);
			}
		});
	}

	static JObject Account(DataStore store, JToken body) =>
		store["accounts"].OfType<JObject>()
			.FirstOrDefault(x => (string)x["login"] == (string)body["login"] && (string)x["password"] == (string)body["password"]);

	/// <summary>
	/// The sign-in reply (the app's QrAuthReply): the device number the app sends from now on,
	/// the three modules with their API prefixes, the order token, the certificate step and the
	/// routes.
	/// </summary>
	public static JObject AuthReply(DataStore store, HttpRequest request, string userId)
	{
		var host = Http.BaseUrl(request);
		var token = store.IssueOrderToken(userId);
		var device = store.IssueDevice(userId);
		return new JObject
		{
			["host"] = host,
			["user_id"] = long.Parse(userId),
			["device_number"] = device,
			["token"] = token,
			["modules"] = new JArray(
				new JObject { ["name"] = "phonebook", ["enabled"] = true, ["api"] = PhonebookApi, ["user_id"] = userId },
				new JObject { ["name"] = "documents", ["enabled"] = true, ["api"] = DocumentsApi, ["user_id"] = userId },
				new JObject { ["name"] = "errand", ["enabled"] = true, ["api"] = OrdersApi, ["user_id"] = userId, ["token"] = token }),
			["certificates"] = new JArray(CertApi.Entry(request, device)),
			["routes"] = new JArray(
				new JObject { ["key"] = "client_message", ["path"] = host + "/client_message" },
				new JObject { ["key"] = "logout", ["path"] = host + "/auth/logout" })
		};
	}
}
