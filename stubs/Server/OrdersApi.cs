// Part of the stand-in for the organisation's server (see Program.cs): the assignment (order)
// REST API that the app's OrderSynchronization calls.
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace PhoneBook.Server;

/// <summary>
/// Orders are stored with their author and executor ids, each side's "seen" flag, the file ids
/// and comments, and are answered as the signed-in user sees them. Status numbers are the app's:
/// 0 in work, 1 on check, 3 good, 4 bad, 5 cancelled, 6 accepted without a mark.
/// </summary>
static class OrdersApi
{
	const int pageSize = 20;
	static readonly int[] activeStatuses = { 0, 1 };
	static readonly int[] finishedStatuses = { 3, 4, 5, 6 };
	static readonly Dictionary<string, int> markStatuses = new() { ["approve"] = 3, ["reject"] = 4, ["cancel"] = 5, ["acceptWithoutEvaluation"] = 6 };

	public static void Map(WebApplication app)
	{
		var store = Program.Data(app);
		var api = Http.SignedGroup(app, AuthApi.OrdersApi, store, store.TokenUser);

		foreach (var (prefix, isTodo) in new[] { ("assignment_to", true), ("assignment_from", false) })
		{
			api.MapPost(prefix + "/{filter}/page/{page:int}", async (HttpContext context, string filter, int page) =>
			{
				var request = await Http.ReadJson(context.Request);
				var statuses = filter == "active" ? activeStatuses : filter == "finished" ? finishedStatuses : null;
				if (statuses == null)
				{
					return Results.NotFound();
				}
				return Answer(store, context, me => Http.Json(Reply(store, Search(store, me, isTodo, request).Where(x => statuses.Contains((int)x["status"])), page, me)));
			});
			api.MapPost(prefix + "/search/page/{page:int}", async (HttpContext context, int page) =>
			{
				var request = await Http.ReadJson(context.Request);
				return Answer(store, context, me => Http.Json(Reply(store, Search(store, me, isTodo, request), page, me)));
			});
			api.MapPost(prefix + "/grouped_search/page/{page:int}", async (HttpContext context, int page) =>
			{
				var request = await Http.ReadJson(context.Request);
				return Answer(store, context, me => Http.Json(GroupedReply(store, Search(store, me, isTodo, request), isTodo, page, me)));
			});
			api.MapGet(prefix + "_by_document_global_id/{globalId}/page/{page:int}", (HttpContext context, string globalId, int page) =>
				Answer(store, context, me => Http.Json(Reply(store, Mine(store, me, isTodo).Where(x => (string)x["documentGlobalId"] == globalId), page, me))));
		}

		// Orders to the user grouped by author, and the user's orders grouped by executor.
		api.MapGet("assignment_grouped_by_author/page/{page:int}", (HttpContext context, int page) =>
			Answer(store, context, me => Http.Json(GroupedReply(store, Mine(store, me, true), true, page, me))));
		api.MapGet("assignment_grouped_by_executor/page/{page:int}", (HttpContext context, int page) =>
			Answer(store, context, me => Http.Json(GroupedReply(store, Mine(store, me, false), false, page, me))));

		api.MapGet("assignment/metadata", (HttpContext context) => Answer(store, context, me => Http.Json(Metadata(store, me))));

		api.MapGet("assignment/{id}", (HttpContext context, string id) =>
			WithOrder(store, context, id, (me, order) => Http.Json(View(store, order, me))));

		// A new order from the signed-in user; a missing author or executor is the user.
		api.MapPost("assignment", async (HttpContext context) =>
		{
			var body = await Http.ReadJson(context.Request);
			return Answer(store, context, me =>
			{
				var authorId = (string)body["authorId"] ?? me;
				var executorId = (string)body["executorId"] ?? me;
				if (store.Person(authorId) == null || store.Person(executorId) == null)
				{
					return Http.Error(400, "Пользователь не найден");
				}
				var order = new JObject
				{
					["id"] = store.NewId("a"),
					["authorId"] = authorId,
					["executorId"] = executorId,
					["text"] = body["text"],
					["createdAt"] = DateTime.Now,
					["deadlineAt"] = body["deadlineAt"],
					["status"] = 0,
					["seenByAuthor"] = authorId == me,
					["seenByExecutor"] = executorId == me,
					["markSeen"] = false,
					["markedAt"] = null,
					["archived"] = false,
					["documentGlobalId"] = body["documentGlobalId"],
					["documentNum"] = body["documentNum"],
					["documentRDate"] = body["documentRDate"],
					["audio"] = body["audioFilePath"],
					["audioText"] = body["audioText"],
					["fileIds"] = body["filesPaths"] as JArray ?? new JArray(),
					["comments"] = new JArray()
				};
				store["orders"].Add(order);
				return Http.Json(View(store, order, me));
			});
		});

		api.MapGet("user/search/{query}/page/{page:int}", (HttpContext context, string query, int page) => Answer(store, context, me =>
		{
			var found = store["subscribers"].OfType<JObject>()
				.Where(x => x["deleted"] == null && ((string)x["fio"]).Contains(query, StringComparison.OrdinalIgnoreCase))
				.ToList();
			return Http.Json(new JObject
			{
				["users"] = new JArray(found.Skip(page * pageSize).Take(pageSize).Select(x => User(store, (string)x["id"]))),
				["more"] = found.Count > (page + 1) * pageSize
			});
		}));

		// Uploads answer the stored file's name as plain text; the order or comment then names it.
		foreach (var path in new[] { "assignment/audio", "assignment/file", "assignment/{id}/comment/file" })
		{
			api.MapPost(path, async (HttpContext context) =>
			{
				var part = (await Http.ReadParts(context.Request)).First();
				lock (store.Lock)
				{
					return Results.Text(store.AddFile(part.FileName, part.Bytes, part.ContentType));
				}
			});
		}

		api.MapPost("assignment/{id}/comment", async (HttpContext context, string id) =>
		{
			var body = await Http.ReadJson(context.Request);
			return WithOrder(store, context, id, (me, order) =>
			{
				var comment = new JObject
				{
					["id"] = store.NewId("c"),
					["authorId"] = me,
					["text"] = body["text"],
					["createdAt"] = DateTime.Now,
					["fileIds"] = body["filesPaths"] as JArray ?? new JArray(),
					["seenBy"] = new JArray(me)
				};
				((JArray)order["comments"]).Add(comment);
				// The executor's report puts an order in work on check; the other side has news.
				if ((string)order["executorId"] == me && (int)order["status"] == 0)
				{
					order["status"] = 1;
				}
				order[(string)order["authorId"] == me ? "seenByExecutor" : "seenByAuthor"] = false;
				return Http.Json(CommentView(store, comment, me));
			});
		});

		api.MapPost("assignment/{id}/seen", (HttpContext context, string id) => WithOrder(store, context, id, (me, order) =>
		{
			if ((string)order["authorId"] == me)
			{
				order["seenByAuthor"] = true;
			}
			if ((string)order["executorId"] == me)
			{
				order["seenByExecutor"] = true;
			}
			return Http.Json(Metadata(store, me));
		}));

		api.MapPost("assignment/{id}/comment/{commentId}/seen", (HttpContext context, string id, string commentId) => WithOrder(store, context, id, (me, order) =>
		{
			var comment = order["comments"].OfType<JObject>().FirstOrDefault(x => (string)x["id"] == commentId);
			if (comment == null)
			{
				return Results.NotFound();
			}
			if (!comment["seenBy"].Values<string>().Contains(me))
			{
				((JArray)comment["seenBy"]).Add(me);
			}
			return Results.Ok();
		}));

		api.MapPost("assignment/{id}/mark/seen", (HttpContext context, string id) => WithOrder(store, context, id, (me, order) =>
		{
			if ((string)order["executorId"] == me)
			{
				order["markSeen"] = true;
			}
			return Results.Ok();
		}));

		// The author closes an active order: a mark, without one, or cancelled.
		api.MapPost("assignment/{id}/{action}", (HttpContext context, string id, string action) => WithOrder(store, context, id, (me, order) =>
		{
			if (!markStatuses.TryGetValue(action, out var status))
			{
				return Results.NotFound();
			}
			if ((string)order["authorId"] != me)
			{
				return Http.Error(403, "Закрыть поручение может только автор");
			}
			if (!activeStatuses.Contains((int)order["status"]))
			{
				return Http.Error(400, "Поручение уже закрыто");
			}
			order["status"] = status;
			order["markedAt"] = DateTime.Now;
			order["markSeen"] = false;
			order["seenByExecutor"] = false;
			return Results.Ok();
		}));

		api.MapGet("assignment/{id}/audio/file", (HttpContext context, string id) =>
			WithOrder(store, context, id, (me, order) => Http.File(store, (string)order["audio"])));
		api.MapGet("assignment/{id}/file/{name}", (HttpContext context, string id, string name) =>
			WithOrder(store, context, id, (me, order) => order["fileIds"].Values<string>().Contains(name) ? Http.File(store, name) : Results.NotFound()));
		api.MapGet("comment/{commentId}/file/{name}", (HttpContext context, string commentId, string name) => Answer(store, context, me =>
		{
			var comment = Visible(store, me).SelectMany(x => x["comments"].OfType<JObject>()).FirstOrDefault(x => (string)x["id"] == commentId);
			return comment != null && comment["fileIds"].Values<string>().Contains(name) ? Http.File(store, name) : Results.NotFound();
		}));

		// Per partner: how the user's orders to them (or theirs to the user) ended in the period.
		foreach (var (prefix, isTodo) in new[] { ("counters_to", true), ("counters_from", false) })
		{
			api.MapGet(prefix, (HttpContext context, string period) => Answer(store, context, me =>
			{
				var since = DateTime.Now.AddMonths(period == "year" ? -12 : period == "quarter" ? -3 : -1);
				var stats = Mine(store, me, isTodo)
					.Where(x => (DateTime)x["createdAt"] >= since)
					.GroupBy(x => (string)x[isTodo ? "authorId" : "executorId"])
					.Select(g => new JObject
					{
						["userId"] = g.Key,
						["shortName"] = store.Person(g.Key)?["short_name"],
						["accepted"] = g.Count(x => (int)x["status"] == 3),
						["rejected"] = g.Count(x => (int)x["status"] == 4),
						["withoutMark"] = g.Count(x => (int)x["status"] == 6),
						["canceled"] = g.Count(x => (int)x["status"] == 5),
						["inWork"] = g.Count(x => activeStatuses.Contains((int)x["status"]))
					});
				return Http.Json(new JObject { ["goodThreshold"] = store.Root["ordersConfig"]["goodThreshold"], ["stats"] = new JArray(stats) });
			}));
		}

		api.MapGet("assignment/count_by_document_global_id/{globalId}", (HttpContext context, string globalId) => Answer(store, context, me =>
			Http.Json(new JObject
			{
				["from"] = Mine(store, me, false).Count(x => (string)x["documentGlobalId"] == globalId),
				["to"] = Mine(store, me, true).Count(x => (string)x["documentGlobalId"] == globalId)
			})));

		// Per day: the user's active orders due that day and orders closed that day.
		api.MapPost("assignment/stats/daily", async (HttpContext context) =>
		{
			var body = await Http.ReadJson(context.Request);
			var from = DateTime.ParseExact((string)body["dateFrom"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Date;
			var to = DateTime.ParseExact((string)body["dateTo"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Date;
			return Answer(store, context, me =>
			{
				var orders = Visible(store, me).ToList();
				var days = new JArray();
				for (var day = from; day <= to; day = day.AddDays(1))
				{
					days.Add(new JObject
					{
						["date"] = day,
						["inWork"] = orders.Count(x => activeStatuses.Contains((int)x["status"]) && ((DateTime?)x["deadlineAt"])?.Date == day),
						["completed"] = orders.Count(x => finishedStatuses.Contains((int)x["status"]) && ((DateTime?)x["markedAt"])?.Date == day)
					});
				}
				return Http.Json(days);
			});
		});

		// Orders of the day: due that day, to the user ("executor") or from the user ("author").
		api.MapGet("assignment/{role}/relevant/{date}/{page:int}", (HttpContext context, string role, string date, int page) => Answer(store, context, me =>
		{
			var day = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			return Http.Json(Reply(store, Mine(store, me, role == "executor").Where(x => ((DateTime?)x["deadlineAt"])?.Date == day), page, me));
		}));
	}

	/// <summary>
	/// Runs the answer for the token's user under the store's lock.
	/// </summary>
	static IResult Answer(DataStore store, HttpContext context, Func<string, IResult> answer)
	{
		lock (store.Lock)
		{
			return answer(store.TokenUser(context));
		}
	}

	/// <summary>
	/// Runs the answer for an order the user is author or executor of; 404 otherwise.
	/// </summary>
	static IResult WithOrder(DataStore store, HttpContext context, string id, Func<string, JObject, IResult> answer) => Answer(store, context, me =>
	{
		var order = Visible(store, me).FirstOrDefault(x => (string)x["id"] == id);
		return order == null ? Results.NotFound() : answer(me, order);
	});

	static IEnumerable<JObject> Visible(DataStore store, string me) =>
		store["orders"].OfType<JObject>().Where(x => (string)x["authorId"] == me || (string)x["executorId"] == me);

	/// <summary>
	/// Orders to the user (to-do) or from the user, newest first.
	/// </summary>
	static IEnumerable<JObject> Mine(DataStore store, string me, bool isTodo) =>
		store["orders"].OfType<JObject>().Where(x => (string)x[isTodo ? "executorId" : "authorId"] == me).OrderByDescending(x => (DateTime)x["createdAt"]);

	static IEnumerable<JObject> Search(DataStore store, string me, bool isTodo, JToken request)
	{
		var orders = Mine(store, me, isTodo);
		var statuses = (request["statuses"] as JArray)?.Values<int>().ToList();
		bool matches(JObject order, string field) => (string)request[field] == null || (string)order[field] == (string)request[field];
		return orders.Where(x =>
			matches(x, "authorId") && matches(x, "executorId") && matches(x, "documentGlobalId")
			&& (statuses == null || statuses.Contains((int)x["status"]))
			&& ((string)request["text"] == null || ((string)x["text"] ?? "").Contains((string)request["text"], StringComparison.OrdinalIgnoreCase))
			&& Within((DateTime?)x["createdAt"], (DateTime?)request["createdDateFrom"], (DateTime?)request["createdDateTo"])
			&& Within((DateTime?)x["deadlineAt"], (DateTime?)request["deadlineDateFrom"], (DateTime?)request["deadlineDateTo"]));
	}

	/// <summary>
	/// A missing bound does not limit; a missing value is within no bound.
	/// </summary>
	static bool Within(DateTime? value, DateTime? from, DateTime? to) =>
		(from == null || value >= from) && (to == null || value <= to);

	static bool Seen(JObject order, string me) =>
		((string)order["authorId"] != me || (bool)order["seenByAuthor"]) && ((string)order["executorId"] != me || (bool)order["seenByExecutor"]);

	static JObject Metadata(DataStore store, string me) => new()
	{
		["unseenCountWhenExecutor"] = Mine(store, me, true).Count(x => !(bool)x["seenByExecutor"]),
		["unseenCountWhenAuthor"] = Mine(store, me, false).Count(x => !(bool)x["seenByAuthor"])
	};

	static JObject Reply(DataStore store, IEnumerable<JObject> orders, int page, string me)
	{
		var list = orders.ToList();
		var reply = Metadata(store, me);
		reply["assignments"] = new JArray(list.Skip(page * pageSize).Take(pageSize).Select(x => View(store, x, me)));
		reply["more"] = list.Count > (page + 1) * pageSize;
		reply["stats"] = Stats(store, me, x => true);
		reply["unseenStats"] = Stats(store, me, x => !Seen(x, me));
		return reply;
	}

	/// <summary>
	/// Orders grouped by the other side: to-do orders by author, the user's own by executor. A group
	/// of one order carries that order; a larger one only its partner and counts (the app opens it
	/// as a group).
	/// </summary>
	static JObject GroupedReply(DataStore store, IEnumerable<JObject> orders, bool isTodo, int page, string me)
	{
		var partner = isTodo ? "authorId" : "executorId";
		var groups = orders.GroupBy(x => (string)x[partner]).ToList();
		var reply = Reply(store, Enumerable.Empty<JObject>(), page, me);
		reply.Remove("assignments");
		reply["groups"] = new JArray(groups.Skip(page * pageSize).Take(pageSize).Select(g => new JObject
		{
			["assignment"] = g.Count() == 1 ? View(store, g.First(), me) : null,
			["count"] = g.Count(),
			["unseenCnt"] = g.Count(x => !Seen(x, me)),
			["archivedCnt"] = g.Count(x => (bool)x["archived"]),
			["userId"] = g.Key,
			["usrShortName"] = store.Person(g.Key)?["short_name"]
		}));
		reply["more"] = groups.Count > (page + 1) * pageSize;
		return reply;
	}

	static JObject Stats(DataStore store, string me, Func<JObject, bool> which)
	{
		JObject stat(bool isTodo)
		{
			var orders = Mine(store, me, isTodo).Where(which).ToList();
			return new JObject
			{
				["inWork"] = orders.Count(x => activeStatuses.Contains((int)x["status"])),
				["expired"] = orders.Count(x => activeStatuses.Contains((int)x["status"]) && ((DateTime?)x["deadlineAt"])?.Date < DateTime.Today),
				["completed"] = orders.Count(x => finishedStatuses.Contains((int)x["status"])),
				["overall"] = orders.Count
			};
		}
		return new JObject { ["whenAuthor"] = stat(false), ["whenExecutor"] = stat(true) };
	}

	/// <summary>
	/// An order as the user sees it.
	/// </summary>
	static JObject View(DataStore store, JObject order, string me)
	{
		var isAuthor = (string)order["authorId"] == me;
		var fileIds = order["fileIds"].Values<string>().ToList();
		var comments = order["comments"].OfType<JObject>().ToList();
		return new JObject
		{
			["id"] = order["id"],
			["author"] = User(store, (string)order["authorId"]),
			["executor"] = User(store, (string)order["executorId"]),
			["documentGlobalId"] = order["documentGlobalId"],
			["documentNum"] = order["documentNum"],
			["documentRDate"] = order["documentRDate"],
			["createdAt"] = order["createdAt"],
			["text"] = order["text"],
			["hasAudio"] = order["audio"].Type != JTokenType.Null,
			["audioFilePath"] = order["audio"],
			["audioText"] = order["audioText"],
			["files"] = Files(store, fileIds),
			["filesPaths"] = new JArray(fileIds),
			["deadlineAt"] = order["deadlineAt"],
			["seen"] = Seen(order, me),
			["seenByPartner"] = order[isAuthor ? "seenByExecutor" : "seenByAuthor"],
			["markSeen"] = order["markSeen"],
			["markedAt"] = order["markedAt"],
			["status"] = order["status"],
			["comments"] = new JArray(comments.Select(x => CommentView(store, x, me))),
			["totalFiles"] = fileIds.Count + comments.Sum(x => x["fileIds"].Count()),
			["archived"] = order["archived"]
		};
	}

	static JObject CommentView(DataStore store, JObject comment, string me)
	{
		var fileIds = comment["fileIds"].Values<string>().ToList();
		return new JObject
		{
			["id"] = comment["id"],
			["author"] = User(store, (string)comment["authorId"]),
			["text"] = comment["text"],
			["createdAt"] = comment["createdAt"],
			["seen"] = comment["seenBy"].Values<string>().Contains(me),
			["files"] = Files(store, fileIds),
			["filesPaths"] = new JArray(fileIds)
		};
	}

	static JArray Files(DataStore store, List<string> fileIds) =>
		new(fileIds.Select(id => store.Find("files", id)).Where(x => x != null).Select(x => new JObject
		{
			["id"] = x["id"],
			["name"] = x["name"],
			["path"] = x["id"],
			["size"] = x["size"]
		}));

	/// <summary>
	/// A person as the orders API names them.
	/// </summary>
	static JObject User(DataStore store, string id)
	{
		var person = store.Person(id);
		var organization = store.Organization((string)person["dep_id"]);
		return new JObject
		{
			["id"] = id,
			["fio"] = person["fio"],
			["post"] = person["post"],
			["shortName"] = person["short_name"],
			["groupId"] = organization?["id"],
			["groupName"] = organization?["name"],
			["fired"] = person["deleted"] != null
		};
	}
}
