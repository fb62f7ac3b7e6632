// Part of the stand-in for the organisation's server (see Program.cs): the documents GraphQL API
// that the app's DocumentsSynchronization posts to, its file downloads and scan uploads.
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace PhoneBook.Server;

/// <summary>
/// Each root field of the app's operations has a resolver here that reads or changes the stored
/// folders, documents (with their files, pages, resolutions and approval lists), templates and
/// settings. People are the phone book's subscribers, shaped as the documents API's users.
/// </summary>
static class DocumentsApi
{
	public static void Map(WebApplication app)
	{
		var store = Program.Data(app);

		app.MapPost(AuthApi.DocumentsApi, async (HttpContext context) =>
		{
			var body = await Http.ReadJson(context.Request);
			lock (store.Lock)
			{
				var me = store.DeviceUser(context);
				if (me == null)
				{
					return Results.Unauthorized();
				}
				var session = new Session(store, me, store.DeviceNumber(context).Value, Http.BaseUrl(context.Request));
				try
				{
					return Http.Json(session.Executor().Execute((string)body["query"], body["variables"] as JObject));
				}
				catch (GraphQLParser.Exceptions.GraphQLSyntaxErrorException e)
				{
					return Http.Json(new JObject { ["errors"] = new JArray(new JObject { ["message"] = e.Message }) }, 400);
				}
			}
		});

		// A scanned file for a new document; storeFiles then takes it by this name.
		app.MapPost("mont/upload", async (HttpContext context) =>
		{
			var part = (await Http.ReadParts(context.Request)).First();
			lock (store.Lock)
			{
				if (store.DeviceUser(context) == null)
				{
					return Results.Unauthorized();
				}
				return Http.Json(new JObject { ["filename"] = store.AddFile(part.FileName, part.Bytes, part.ContentType) });
			}
		});

		app.MapGet("files/{id}", (string id) => Http.File(store, id));
	}

	/// <summary>
	/// The resolvers for one request of one signed-in user.
	/// </summary>
	class Session
	{
		readonly DataStore store;
		readonly string me;
		readonly int device;
		readonly string baseUrl;

		public Session(DataStore store, string me, int device, string baseUrl)
		{
			this.store = store;
			this.me = me;
			this.device = device;
			this.baseUrl = baseUrl;
		}

		public GraphQlExecutor Executor() => new(new Dictionary<string, Func<JObject, JToken>>
		{
			["featuresList"] = a => store.Root["features"],
			["createDocumentParams"] = a => store.Root["createDocumentParams"],
			["folderList"] = a => List(store["folders"].OfType<JObject>().Where(x => (string)x["parentId"] == (string)a["parentId"]).Select(FolderView)),
			["documentList"] = a => Page(InFolder((string)a["folderId"]), a),
			["documentListFiltered"] = a => Page(Filtered(InFolder((string)a["folderId"]), a["filter"] as JObject), a),
			["document"] = a => OpenDocument((string)a["id"]),
			["documentHTMLFiles"] = a => List(Files(Document(a)).Where(x => (string)x["mimeType"] == "text/html")),
			["documentPages"] = a => List(Document(a)?["pages"].Skip((int?)a["offset"] ?? 0).Take((int?)a["pageSize"] ?? int.MaxValue).OfType<JObject>().Select(PageView) ?? Enumerable.Empty<JToken>()),
			["resolutionList"] = a => List(Document(a)?["resolutions"] ?? new JArray()),
			["resolution"] = a => Resolution(Document(a), (string)a["id"]),
			["resolutionFieldPermission"] = a => List(Resolution(Document(a), (string)a["id"])?["permissions"] ?? new JArray()),
			["resolutionOrderReferenceList"] = a => ResolutionOrderReferences(Document(a), a),
			["csdrList"] = a => Document(a)?["csdrList"],
			["csdrListEdit"] = a => CsdrListEdit(Document(a)),
			["csdrRouteList"] = a => store.Root["csdrRoutes"],
			["csdrDecisionSignData"] = SignData,
			["executionMarkSignData"] = SignData,
			["resolutionSignData"] = SignData,
			["ogQuestionList"] = a => List(Document(a)?["citizenAppeal"]?["ogQuestionsList"] ?? new JArray()),
			["documentId"] = a => store["documents"].OfType<JObject>().FirstOrDefault(x => (string)x["globalId"] == (string)a["globalId"])?["id"],
			["documentsCountCalendar"] = a => DocumentsCountCalendar(a),
			["counters"] = a => Counters(),
			["textTemplateList"] = a => List(store["textTemplates"].Where(x => (string)x["type"] == (string)a["type"])),
			["user"] = a => Person((string)a["id"] ?? me),
			["searchUser"] = a => SearchUser(a),
			["quickUserList"] = a => UserPage(People().Where(x => x != me), a),
			["transferRightsUserList"] = a => List(Enumerable.Empty<JToken>()),
			["transferRightsFolderList"] = a => List(Enumerable.Empty<JToken>()),
			["pushSettings"] = a => PushSettings(),
			["organizerSummary"] = a => OrganizerSummary(a),
			["organizerDeadlineDocumentList"] = a => Page(Documents().Where(x => OnDay(x["execDate"], a["date"])), a),
			["organizerControlDocumentList"] = a => Page(ControlDocuments(a), a),
			["getFilesInfo"] = a => FilesInfo(),
			["getFilesPages"] = a => List(ScanPages().Skip((int?)a["offset"] ?? 0).Take((int?)a["pageSize"] ?? int.MaxValue)),
			["card"] = a => store.Root["cards"][(string)a["category"] ?? (string)Document(a)?["category"] ?? ""],
			["getAutoFillerResult"] = a => new JObject { ["processed"] = true, ["error"] = null, ["result"] = null },
		}, new Dictionary<string, Func<JObject, JToken>>
		{
			["csdrMakeDecision"] = CsdrMakeDecision,
			["saveExecutionMark"] = SaveExecutionMark,
			["saveResolution"] = a => SaveResolution((JObject)a["data"]),
			["approveResolution"] = ApproveResolution,
			["csdrListSave"] = CsdrListSave,
			["csdrListSend"] = CsdrListSend,
			["setCompactPresentation"] = SetCompactPresentation,
			["saveDocument"] = SaveDocument,
			["savePinnedDocument"] = SavePinnedDocument,
			["storeFiles"] = StoreFiles,
			["pushSettings"] = SetPushSettings,
			["setApplicationToken"] = a => Keep("pushTokens", a["token"]),
			["sendPushForBadgeCounter"] = a => Status(store.Root["pushTokens"]?[me]?.ToString() == (string)a["token"], "Токен не зарегистрирован"),
			["bindCertificate"] = a => Keep("certificates", a["certificateData"]),
			["createDeviceToken"] = a => CreateDeviceToken(),
			["logout"] = a =>
			{
				store.DropDevice(device);
				return Status(true, null);
			},
		}, Person);

		#region Shapes

		static JObject List(IEnumerable<JToken> items) => new() { ["list"] = new JArray(items.ToArray()) };

		static JObject Status(bool status, string error) => new() { ["status"] = status, ["error"] = status ? null : error };

		/// <summary>
		/// A page of documents: the offset key is the index the next page starts at.
		/// </summary>
		JObject Page(IEnumerable<JObject> documents, JObject a)
		{
			var all = documents.ToList();
			var offset = string.IsNullOrEmpty((string)a["offsetKey"]) ? 0 : int.Parse((string)a["offsetKey"]);
			var size = (int?)a["pageSize"] ?? all.Count;
			var hasMore = all.Count > offset + size;
			return new JObject
			{
				["list"] = new JArray(all.Skip(offset).Take(size).Select(DocumentView)),
				["nextOffsetKey"] = hasMore ? (offset + size).ToString() : null,
				["hasMore"] = hasMore
			};
		}

		/// <summary>
		/// A person as the documents API names them.
		/// </summary>
		JObject Person(string id)
		{
			var person = store.Person(id);
			if (person == null)
			{
				return null;
			}
			var organization = store.Organization((string)person["dep_id"]);
			var department = store.Find("departments", (string)person["dep_id"]);
			return new JObject
			{
				["id"] = id,
				["shortName"] = person["short_name"],
				["fullName"] = person["fio"],
				["post"] = person["post"],
				["photoUrl"] = person["photo_url"],
				["originalPhotoUrl"] = person["original_photo_url"],
				["organization"] = organization == null ? null : new JObject { ["id"] = organization["id"], ["name"] = organization["name"] },
				["department"] = department == null ? null : new JObject { ["id"] = department["id"], ["name"] = department["name"] },
				["trustees"] = new JArray()
			};
		}

		IEnumerable<string> People() =>
			store["subscribers"].OfType<JObject>().Where(x => x["deleted"] == null).Select(x => (string)x["id"]);

		JObject UserPage(IEnumerable<string> ids, JObject a)
		{
			const int pageSize = 20;
			var all = ids.ToList();
			var page = (int?)a["pageNumber"] ?? 0;
			return new JObject
			{
				["list"] = new JArray(all.Skip(page * pageSize).Take(pageSize).Select(id => new JObject { ["user"] = id, ["disabled"] = false })),
				["hasMore"] = all.Count > (page + 1) * pageSize
			};
		}

		JObject SearchUser(JObject a)
		{
			var text = (string)a["searchString"] ?? "";
			return UserPage(People().Where(id => id != (string)a["blacklistForUserId"]
				&& ((string)store.Person(id)["fio"]).Contains(text, StringComparison.OrdinalIgnoreCase)), a);
		}

		#endregion

		#region Folders and documents

		IEnumerable<JObject> Documents() => store["documents"].OfType<JObject>();

		IEnumerable<JObject> InFolder(string folderId) =>
			folderId == null ? Documents() : Documents().Where(x => x["folderIds"].Values<string>().Contains(folderId));

		bool Viewed(JObject document) => document["viewedBy"].Values<string>().Contains(me);

		JObject FolderView(JObject folder)
		{
			var id = (string)folder["id"];
			var documents = InFolder(id).ToList();
			var view = DataStore.Public(folder);
			view["counters"] = new JObject { ["all"] = documents.Count, ["new"] = documents.Count(x => !Viewed(x)) };
			view["hasFolders"] = store["folders"].Any(x => (string)x["parentId"] == id);
			view["hasDocuments"] = documents.Count > 0;
			return view;
		}

		JObject DocumentView(JObject document)
		{
			var view = DataStore.Public(document);
			view["isViewed"] = Viewed(document);
			view["pageCount"] = document["pages"].Count();
			view["folders"] = new JArray(document["folderIds"].Values<string>().Select(id => store.Find("folders", id)).Select(x => new JObject { ["id"] = x["id"], ["name"] = x["name"] }));
			return view;
		}

		JObject Document(JObject a) => store.Find("documents", (string)a["documentId"] ?? (string)(a["data"] as JObject)?["documentId"]);

		/// <summary>
		/// Opening a document marks it viewed for the user.
		/// </summary>
		JObject OpenDocument(string id)
		{
			var document = store.Find("documents", id);
			if (document == null)
			{
				return null;
			}
			if (!Viewed(document))
			{
				((JArray)document["viewedBy"]).Add(me);
			}
			return DocumentView(document);
		}

		/// <summary>
		/// A page with the address of its picture (one of the files).
		/// </summary>
		JObject PageView(JObject page)
		{
			var view = (JObject)page.DeepClone();
			view["url"] = page["fileId"] == null ? null : $"{baseUrl}/files/{page["fileId"]}";
			return view;
		}

		IEnumerable<JObject> Files(JObject document) =>
			(document?["fileIds"].Values<string>() ?? Enumerable.Empty<string>()).Select(id => FileView(store.Find("files", id)));

		JObject FileView(JObject file)
		{
			var view = DataStore.Public(file);
			view["url"] = $"{baseUrl}/files/{file["id"]}";
			return view;
		}

		/// <summary>
		/// Search: the keyword in the number or content, a registration day, or a consideration
		/// state ("NEW" is what the user has not opened).
		/// </summary>
		IEnumerable<JObject> Filtered(IEnumerable<JObject> documents, JObject filter)
		{
			var keyword = (string)filter?["keyword"];
			var type = (string)filter?["type"];
			return documents.Where(x =>
				(string.IsNullOrEmpty(keyword) || ((string)x["number"] + " " + (string)x["shortContent"]).Contains(keyword, StringComparison.OrdinalIgnoreCase))
				&& (filter?["date"] == null || OnDay(x["regDate"], filter["date"]))
				&& (type == null || (type == "NEW" ? !Viewed(x) : (string)x["consideration"]?["type"] == type)));
		}

		static bool OnDay(JToken date, JToken day) =>
			date != null && date.Type != JTokenType.Null && ((DateTime)date).ToString("yyyy-MM-dd") == (string)day;

		JObject DocumentsCountCalendar(JObject a)
		{
			var from = (string)a["dateFrom"];
			var to = (string)a["dateTo"];
			var days = InFolder((string)a["folderId"])
				.Where(x => x["regDate"] != null)
				.Select(x => ((DateTime)x["regDate"]).ToString("yyyy-MM-dd"))
				.Where(day => string.CompareOrdinal(day, from) >= 0 && string.CompareOrdinal(day, to) <= 0)
				.GroupBy(day => day)
				.OrderBy(g => g.Key);
			return List(days.Select(g => new JObject { ["date"] = g.Key, ["count"] = g.Count() }));
		}

		JObject Counters()
		{
			var documents = Documents().Count(x => !Viewed(x));
			var orders = store["orders"].OfType<JObject>().Count(x =>
				((string)x["executorId"] == me && !(bool)x["seenByExecutor"]) || ((string)x["authorId"] == me && !(bool)x["seenByAuthor"]));
			return new JObject { ["allUnreadDocuments"] = documents, ["allUnreadOrders"] = orders, ["badge"] = documents + orders };
		}

		JToken SavePinnedDocument(JObject a)
		{
			var document = Document(a);
			if (document == null)
			{
				return Status(false, "Документ не найден");
			}
			document["isPinned"] = (bool?)a["pinned"] ?? false;
			return Status(true, null);
		}

		/// <summary>
		/// A new document from the card the user filled: its fields become the document's, the
		/// files the user stored for it its files.
		/// </summary>
		JToken SaveDocument(JObject a)
		{
			var data = (JObject)a["data"];
			var id = store.NewId("doc");
			var number = $"ВН-{store["documents"].Count + 1}/{DateTime.Now:yy}";
			var document = new JObject
			{
				["id"] = id,
				["globalId"] = "g-" + id,
				["number"] = number,
				["category"] = data["category"],
				["regDate"] = DateTime.Now,
				["authorList"] = new JArray(new JObject { ["user"] = me }),
				["creatorUser"] = me,
				["recipientList"] = new JArray(),
				["actions"] = new JArray(),
				["permissions"] = new JArray(),
				["tags"] = new JArray(),
				["folderIds"] = new JArray(),
				["fileIds"] = new JArray((store.Root["storedFiles"]?[me] ?? new JArray()).ToArray()),
				["viewedBy"] = new JArray(me),
				["pages"] = new JArray(),
				["resolutions"] = new JArray()
			};
			foreach (var field in data.Properties().Where(x => x.Name.EndsWith("Fields")).SelectMany(x => x.Value))
			{
				document[(string)field["name"]] = field["value"];
			}
			store["documents"].Add(document);
			return new JObject { ["status"] = true, ["error"] = null, ["id"] = id, ["number"] = number, ["validationErrors"] = new JArray() };
		}

		#endregion

		#region Resolutions and approval lists

		static JObject Resolution(JObject document, string id) =>
			document?["resolutions"].OfType<JObject>().FirstOrDefault(x => (string)x["id"] == id);

		/// <summary>
		/// The orders of the document's resolutions that a new resolution may refer to.
		/// </summary>
		JObject ResolutionOrderReferences(JObject document, JObject a)
		{
			var references = (document?["resolutions"] ?? new JArray()).OfType<JObject>()
				.SelectMany(r => r["orders"].OfType<JObject>().Select(o => new JObject
				{
					["order"] = o,
					["title"] = o["text"],
					["resolutionNumber"] = r["number"],
					["resolutionDate"] = r["date"]
				}))
				.Where(x => a["referenceOrderId"] == null || a["referenceOrderId"].Type == JTokenType.Null || (string)x["order"]["id"] == (string)a["referenceOrderId"])
				.ToList();
			var size = (int?)a["pageSize"] ?? references.Count;
			var page = (int?)a["pageNumber"] ?? 0;
			return new JObject { ["list"] = new JArray(references.Skip(page * size).Take(size)), ["hasMore"] = references.Count > (page + 1) * size };
		}

		/// <summary>
		/// The data the user signs for a decision, mark or resolution: the input itself.
		/// </summary>
		static JToken SignData(JObject a) => List(new[]
		{
			new JObject { ["key"] = "data", ["data"] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(a["data"].ToString(Newtonsoft.Json.Formatting.None))), ["isHash"] = false }
		});

		/// <summary>
		/// A resolution the user writes or changes: kept in the document with the user as author.
		/// </summary>
		JToken SaveResolution(JObject data)
		{
			var document = store.Find("documents", (string)data["documentId"]);
			if (document == null)
			{
				return Status(false, "Документ не найден");
			}
			var resolutions = (JArray)document["resolutions"];
			var resolution = Resolution(document, (string)data["id"]);
			if (resolution == null)
			{
				resolution = new JObject { ["id"] = store.NewId("res"), ["number"] = (resolutions.Count + 1).ToString() };
				resolutions.Add(resolution);
			}
			resolution["type"] = data["type"] ?? "PROJECT";
			resolution["date"] = DateTime.Now;
			resolution["authorUser"] = me;
			resolution["parentId"] = data["parentId"];
			resolution["orders"] = new JArray((data["orders"] ?? new JArray()).Select(o => new JObject
			{
				["id"] = store.NewId("ro"),
				["number"] = o["number"],
				["text"] = o["text"],
				["isPrivate"] = (bool?)o["isPrivate"] ?? false,
				["addition"] = (bool?)o["addition"] ?? false,
				["executors"] = new JArray((o["executors"] ?? new JArray()).Select(e => new JObject
				{
					["id"] = store.NewId("rx"),
					["user"] = e["userId"],
					["execDate"] = e["execDate"],
					["isCentralizedControl"] = (bool?)e["isCentralizedControl"] ?? false,
					["isResp"] = (bool?)e["isResp"] ?? false,
					["isPlus"] = (bool?)e["isPlus"] ?? false
				}))
			}));
			return Status(true, null);
		}

		/// <summary>
		/// A project approved: the given resolution is saved and the project becomes approved.
		/// </summary>
		JToken ApproveResolution(JObject a)
		{
			var data = (JObject)a["data"];
			data["id"] = a["projectId"] ?? data["id"];
			data["type"] = "APPROVED";
			return SaveResolution(data);
		}

		JToken SaveExecutionMark(JObject a)
		{
			var document = Document(a);
			if (document == null)
			{
				return Status(false, "Документ не найден");
			}
			var marks = (JArray)(document["executionMarks"] ??= new JArray());
			var mark = (JObject)a["data"].DeepClone();
			mark["author"] = me;
			mark["date"] = DateTime.Now;
			marks.Add(mark);
			return Status(true, null);
		}

		IEnumerable<JObject> Members(JObject document) =>
			document?["csdrList"]?["groups"].SelectMany(g => g["members"].OfType<JObject>()) ?? Enumerable.Empty<JObject>();

		/// <summary>
		/// The user's decision on a document in approval, in the user's own place that waits for it:
		/// "AGREE" agrees, any other action refuses.
		/// </summary>
		JToken CsdrMakeDecision(JObject a)
		{
			var data = (JObject)a["data"];
			var member = Members(Document(a)).FirstOrDefault(x => (string)x["user"] == me && (string)x["status"] == "ON_SIGNING"
				&& (data["memberId"] == null || (string)x["id"] == (string)data["memberId"]));
			if (member == null)
			{
				return Status(false, "Нет согласования, ожидающего вашего решения");
			}
			member["status"] = (string)data["action"] == "AGREE" ? "AGREED" : "DISAGREED";
			member["decisionComment"] = data["comment"];
			member["decisionDate"] = DateTime.Now;
			return Status(true, null);
		}

		/// <summary>
		/// The list the author edits: a document without one yet starts with one empty stage.
		/// Stages and members may be added.
		/// </summary>
		JObject CsdrListEdit(JObject document)
		{
			var list = document?["csdrList"];
			var groups = list?["groups"] ?? new JArray(new JObject { ["title"] = "Согласование", ["type"] = "SERIAL", ["members"] = new JArray() });
			return new JObject
			{
				["routeName"] = null,
				["routeId"] = null,
				["permissions"] = new JArray("ADD"),
				["blockTemplate"] = new JObject { ["permissions"] = new JArray("ADD", "TYPE") },
				["userTemplate"] = new JObject { ["permissions"] = new JArray(), ["features"] = new JArray() },
				["comments"] = list?["description"],
				["blocks"] = new JArray(groups.Select(g => new JObject
				{
					["name"] = g["title"],
					["cType"] = g["type"],
					["permissions"] = new JArray("ADD", "TYPE"),
					["users"] = new JArray(g["members"].Select(m => new JObject
					{
						["id"] = m["user"],
						["name"] = store.Person((string)m["user"])?["short_name"],
						["permissions"] = new JArray(),
						["features"] = new JArray(),
						["deadline"] = m["deadlineDay"],
						["isInternal"] = (bool?)m["isInternal"] == true ? 1 : 0
					}))
				})),
				["forwardRestricted"] = list?["forwardRestricted"] ?? false
			};
		}

		/// <summary>
		/// The approval list the user edited: its blocks become the document's groups of members.
		/// </summary>
		JToken CsdrListSave(JObject a)
		{
			var data = (JObject)a["data"];
			var document = Document(a);
			if (document == null)
			{
				return new JObject { ["status"] = false, ["error"] = "Документ не найден", ["validationErrors"] = new JArray() };
			}
			var list = (JObject)(document["csdrList"] ??= new JObject { ["isActive"] = false, ["initiatorUser"] = me, ["versions"] = new JArray() });
			list["description"] = data["comments"];
			list["groups"] = new JArray((data["blocks"] ?? new JArray()).Select(b => new JObject
			{
				["title"] = b["name"],
				["type"] = b["cType"],
				["members"] = new JArray((b["users"] ?? new JArray()).Select(u => new JObject
				{
					["id"] = store.NewId("m"),
					["user"] = u["id"],
					["status"] = "NONE",
					["deadlineDate"] = u["deadline"],
					["isInternal"] = (int?)u["isInternal"] != 0
				}))
			}));
			return new JObject { ["status"] = true, ["error"] = null, ["validationErrors"] = new JArray() };
		}

		/// <summary>
		/// Sends the approval list: it becomes active and its members wait for decisions.
		/// </summary>
		JToken CsdrListSend(JObject a)
		{
			var document = Document(a);
			if (document?["csdrList"] == null)
			{
				return Status(false, "Лист согласования не заполнен");
			}
			document["csdrList"]["isActive"] = true;
			document["csdrList"]["startDate"] = DateTime.Now;
			document["isCsdr"] = true;
			foreach (var member in Members(document))
			{
				member["status"] = "ON_SIGNING";
			}
			return Status(true, null);
		}

		JToken SetCompactPresentation(JObject a)
		{
			var data = (JObject)a["data"];
			var ids = (data["members"] ?? new JArray()).Select(x => (string)x["id"]).ToList();
			foreach (var member in Members(Document(a)).Where(x => ids.Contains((string)x["id"])))
			{
				member["isCompactPresentation"] = (int)data["members"].First(x => (string)x["id"] == (string)member["id"])["isCompactPresentation"] == 1;
			}
			return Status(true, null);
		}

		#endregion

		#region Organizer

		/// <summary>
		/// Documents under control: those the user controls (author) or executes, on or off
		/// control, due that day.
		/// </summary>
		IEnumerable<JObject> ControlDocuments(JObject a) => Documents().Where(x =>
			x["organizerControl"] is JObject control
			&& (a["isAuthor"] == null || a["isAuthor"].Type == JTokenType.Null || (string)control[(bool)a["isAuthor"] ? "author" : "executor"] == me)
			&& (a["isControl"] == null || a["isControl"].Type == JTokenType.Null || ((string)control["state"] == "ON") == (bool)a["isControl"])
			&& OnDay(control["date"], a["date"]));

		JArray OrganizerSummary(JObject a)
		{
			var from = DateTime.ParseExact((string)a["dateFrom"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			var to = DateTime.ParseExact((string)a["dateTo"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			var days = new JArray();
			for (var day = from; day <= to; day = day.AddDays(1))
			{
				var date = new JValue(day.ToString("yyyy-MM-dd"));
				var controlled = Documents().Where(x => x["organizerControl"] is JObject c && OnDay(c["date"], date)).ToList();
				days.Add(new JObject
				{
					["date"] = day,
					["onControlOrderCount"] = controlled.Count(x => (string)x["organizerControl"]["state"] == "ON"),
					["offControlOrderCount"] = controlled.Count(x => (string)x["organizerControl"]["state"] != "ON"),
					["deadlineDocumentCount"] = Documents().Count(x => OnDay(x["execDate"], date))
				});
			}
			return days;
		}

		#endregion

		#region User's own settings and files

		JToken Keep(string collection, JToken value)
		{
			var kept = (JObject)(store.Root[collection] ??= new JObject());
			kept[me] = value;
			return Status(true, null);
		}

		JToken PushSettings() => store.Root["userPushSettings"][me] ?? store.Root["pushSettings"];

		JToken SetPushSettings(JObject a)
		{
			var mine = (JObject)store.Root["userPushSettings"];
			if ((bool?)a["reset"] == true)
			{
				mine.Remove(me);
			}
			else if (a["settings"] is JObject settings)
			{
				mine[me] = settings;
			}
			return PushSettings();
		}

		JToken CreateDeviceToken()
		{
			var token = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
			var id = store.NewId("dt");
			Keep("deviceTokens", new JObject { ["id"] = id, ["token"] = token });
			return new JObject { ["id"] = id, ["token"] = token };
		}

		/// <summary>
		/// The uploaded files the user stored for a new document; those marked for pages give one
		/// page each.
		/// </summary>
		JToken StoreFiles(JObject a)
		{
			var files = (a["files"] ?? new JArray()).ToList();
			var names = files.Select(x => (string)x["filename"]).ToList();
			var missing = names.Where(x => store.Find("files", x) == null).ToList();
			if (missing.Count > 0)
			{
				return new JObject { ["processed"] = false, ["pagesCount"] = 0, ["error"] = "Файл не найден: " + missing[0] };
			}
			var stored = (JObject)(store.Root["storedFiles"] ??= new JObject());
			stored[me] = new JArray(names);
			var scans = (JObject)(store.Root["scans"] ??= new JObject());
			scans[me] = new JArray(files.Where(x => (bool?)x["createPages"] == true).Select(x => x["filename"]));
			return FilesInfo();
		}

		IEnumerable<JObject> ScanPages() =>
			(store.Root["scans"]?[me] ?? new JArray()).Select((x, i) => new JObject { ["n"] = i + 1, ["url"] = $"{baseUrl}/files/{x}" });

		JObject FilesInfo() => new() { ["processed"] = true, ["pagesCount"] = ScanPages().Count(), ["error"] = null };

		#endregion
	}
}
