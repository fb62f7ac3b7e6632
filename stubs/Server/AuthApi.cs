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
		// An account with a web password first answers 202 (the password is needed), then 423
		// until the device sends the password (401 when wrong). An account that confirms new
		// devices answers 423 until the device's code is confirmed.
		var pendingCodes = new Dictionary<string, string>();
		var confirmedCodes = new HashSet<(string, string)>();
		var passwordAsked = new HashSet<(string, string)>();
		var passwordGiven = new HashSet<(string, string)>();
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
				if (account["webPassword"] != null && !passwordGiven.Contains((login, code)))
				{
					if (body["user_password"] == null)
					{
						return passwordAsked.Add((login, code)) ? Http.Json(PasswordNeeded(store, account), 202) : Results.StatusCode(423);
					}
					if ((string)body["user_password"] != (string)account["webPassword"])
					{
						return Results.StatusCode(401);
					}
					passwordGiven.Add((login, code));
				}
				if ((bool?)account["confirmDevice"] == true && !confirmedCodes.Remove((login, code)))
				{
					pendingCodes[login] = code;
					return Results.StatusCode(423);
				}
				passwordAsked.Remove((login, code));
				passwordGiven.Remove((login, code));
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

		// The message for this platform and action (and user, when it names one), or an empty one.
		app.MapGet("/client_message", (string platform, string action, string user_id) =>
		{
			lock (store.Lock)
			{
				var message = store["clientMessages"].OfType<JObject>()
					.FirstOrDefault(x => (string)x["platform"] == platform && (string)x["action"] == action && ((string)x["userId"] ?? user_id) == user_id);
				var reply = message == null ? new JObject() : (JObject)message.DeepClone();
				reply.Remove("platform");
				reply.Remove("action");
				reply.Remove("userId");
				return Http.Json(reply);
			}
		});
	}

	/// <summary>
	/// The reply to a sign-in that waits for the web password: that it is needed and whose sign-in
	/// it is. It names no secure (GOST) host to check the connection with: the stand-in has none.
	/// </summary>
	static JObject PasswordNeeded(DataStore store, JObject account)
	{
		var person = store.Person((string)account["userId"]);
		return new JObject
		{
			["password_needed"] = true,
			["org_name"] = store.Organization((string)person["dep_id"])?["name"],
			["user_name"] = person["fio"]
		};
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
