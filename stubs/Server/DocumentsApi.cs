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
				if (store.RevokedDevices.Contains(store.DeviceNumber(context).Value))
				{
					return Results.StatusCode(495);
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

		// The page of the web folder "Показатели": the documents of each top-level folder.
		app.MapGet("web/indicators", () =>
		{
			lock (store.Lock)
			{
				var rows = store["folders"].Where(x => (string)x["parentId"] == null && x["web"] == null).Select(x => $"<tr><td>{System.Net.WebUtility.HtmlEncode((string)x["name"])}</td>"
					+ $"<td>{store["documents"].Count(d => d["folderIds"].Values<string>().Contains((string)x["id"]))}</td></tr>");
				return Results.Content($"<html><head><title>Документы по папкам</title></head><body><table>{string.Concat(rows)}</table></body></html>", "text/html; charset=utf-8");
			}
		});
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
			["featuresList"] = a => Features(),
			["createDocumentParams"] = a => store.Root["createDocumentParams"],
			["folderList"] = a => List(store["folders"].OfType<JObject>().Where(x => (string)x["parentId"] == (string)a["parentId"]).Select(FolderView)),
			["documentList"] = a => Page(InFolder((string)a["folderId"]), a),
			["documentListFiltered"] = a => Page(Filtered(InFolder((string)a["folderId"], (string)a["context"]?["transferRightsUserId"]), a["filter"] as JObject), a),
			["document"] = a => OpenDocument((string)a["id"]),
			["documentHTMLFiles"] = a => List(Files(Document(a)).Where(x => (string)x["mimeType"] == "text/html")),
			["documentPages"] = a => List(Document(a)?["pages"].Skip((int?)a["offset"] ?? 0).Take((int?)a["pageSize"] ?? int.MaxValue).OfType<JObject>().Select(PageView) ?? Enumerable.Empty<JToken>()),
			["resolutionList"] = a => List((Document(a)?["resolutions"] ?? new JArray()).OfType<JObject>().Select(ResolutionView)),
			["resolution"] = a => ResolutionView(Resolution(Document(a), (string)a["id"]) ?? NewResolution(a)),
			["resolutionFieldPermission"] = a => List((Resolution(Document(a), (string)a["id"]) ?? NewResolution(a))?["permissions"] ?? new JArray()),
			["resolutionOrderReferenceList"] = a => ResolutionOrderReferences(Document(a), a),
			["csdrList"] = a => CsdrListView(Document(a)),
			["csdrListEdit"] = a => CsdrListEdit(Document(a), (string)a["routeId"]),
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
			["transferRightsUserList"] = a => List(TransferRights().Select(TransferRightsUserView)),
			["transferRightsFolderList"] = a => List(TransferRights().SelectMany(x => x["folderIds"].Values<string>()).Distinct()
				.Select(id => store.Find("folders", id)).Select(x => new JObject { ["id"] = x["id"], ["name"] = x["name"] })),
			["pushSettings"] = a => PushSettings(),
			["organizerSummary"] = a => OrganizerSummary(a),
			["organizerDeadlineDocumentList"] = a => Page(Documents().Where(x => OnDay(x["execDate"], a["date"])), a),
			["organizerControlDocumentList"] = a => Page(ControlDocuments(a), a),
			["getFilesInfo"] = a => FilesInfo(),
			["getFilesPages"] = a => List(ScanPages().Skip((int?)a["offset"] ?? 0).Take((int?)a["pageSize"] ?? int.MaxValue)),
			["card"] = a => Card(Document(a), (string)a["category"]),
			["getAutoFillerResult"] = a => AutoFillerResult(),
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
				["organization"] = organization == null ? null : new JObject { ["id"] = organization["group_id"], ["name"] = organization["name"] },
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

		/// <summary>
		/// The documents of a folder (without one, those of the top-level folders, whose counters the
		/// app sums for all documents); in a transfer of rights, only those of the user who gave the
		/// rights to this user, in the folders the transfer covers.
		/// </summary>
		IEnumerable<JObject> InFolder(string folderId, string transferRightsUserId = null)
		{
			var documents = Documents();
			if (transferRightsUserId != null)
			{
				var covered = TransferRights().Where(x => (string)x["userId"] == transferRightsUserId).SelectMany(x => x["folderIds"].Values<string>()).ToList();
				documents = documents.Where(x => Concerns(x, transferRightsUserId) && x["folderIds"].Values<string>().Intersect(covered).Any());
			}
			return documents.Where(x => folderId == null
				? x["folderIds"].Values<string>().Any(id => (string)store.Find("folders", id)["parentId"] == null)
				: x["folderIds"].Values<string>().Contains(folderId));
		}

		/// <summary>
		/// Whether the user is the document's author, recipient, executor, creator or on its approval list.
		/// </summary>
		bool Concerns(JObject document, string user) =>
			document["authorList"].Concat(document["recipientList"]).Select(x => (string)x["user"])
				.Concat(new[] { (string)document["executorUser"], (string)document["creatorUser"] })
				.Concat(Members(document).Select(x => (string)x["user"])).Contains(user);

		/// <summary>
		/// The transfers of rights to this user: who gave them and the folders they cover.
		/// </summary>
		IEnumerable<JObject> TransferRights() => store["transferRights"].OfType<JObject>().Where(x => (string)x["trusteeId"] == me);

		JObject TransferRightsUserView(JObject transfer)
		{
			var user = (string)transfer["userId"];
			var documents = InFolder(null, user).ToList();
			return new JObject
			{
				["id"] = user,
				["user"] = user,
				["counters"] = new JObject { ["all"] = documents.Count, ["new"] = documents.Count(x => !x["viewedBy"].Values<string>().Contains(user)) },
				["context"] = new JObject { ["transferRightsUserId"] = user, ["substitutionUserId"] = null, ["linkedOrganizationId"] = null }
			};
		}

		/// <summary>
		/// The features for everyone, with those of the user's account over them.
		/// </summary>
		JObject Features()
		{
			var features = (JObject)store.Root["features"].DeepClone();
			if (store.Account(me)?["features"] is JObject own)
			{
				features.Merge(own);
			}
			return features;
		}

		/// <summary>
		/// Actions are kept for everyone (a list) or by user (an object of lists by user id): those of this user.
		/// </summary>
		JToken ActionsFor(JToken actions) => actions is JObject byUser ? byUser[me] ?? new JArray() : actions ?? new JArray();

		/// <summary>
		/// A document's actions for this user; on an approval list (once sent), only those of the user's own place there.
		/// </summary>
		JToken DocumentActions(JObject document) => (bool?)document["isCsdr"] != true ? ActionsFor(document["actions"])
			: new JArray(ActionsFor(document["actions"]).Values<string>()
				.Intersect(Members(document).Where(x => (string)x["user"] == me).SelectMany(x => x["actions"].Values<string>())));

		bool Viewed(JObject document) => document["viewedBy"].Values<string>().Contains(me);

		JObject FolderView(JObject folder)
		{
			var id = (string)folder["id"];
			var documents = InFolder(id).ToList();
			var view = DataStore.Public(folder);
			if (view["web"] is JObject web)
			{
				// A web folder's page is at the server's own address.
				web["url"] = $"{baseUrl}/{web["url"]}";
			}
			view["counters"] = new JObject { ["all"] = documents.Count, ["new"] = documents.Count(x => !Viewed(x)) };
			view["hasFolders"] = store["folders"].Any(x => (string)x["parentId"] == id);
			view["hasDocuments"] = documents.Count > 0;
			return view;
		}

		JObject DocumentView(JObject document)
		{
			var view = DataStore.Public(document);
			view["actions"] = DocumentActions(document);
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
		/// files the user stored for it its files, their pages its pages; it is a saved project of
		/// "Я готовлю к отправке", which its author may edit. With the document's id, the card
		/// changes that document.
		/// </summary>
		JToken SaveDocument(JObject a)
		{
			var data = (JObject)a["data"];
			var document = Document(a);
			var id = (string)document?["id"] ?? store.NewId("doc");
			var number = (string)document?["number"] ?? $"ВН-{store["documents"].Count + 1}/{DateTime.Now:yy}";
			document ??= new JObject
			{
				["id"] = id,
				["globalId"] = "g-" + id,
				["number"] = number,
				["regDate"] = DateTime.Now,
				["authorList"] = new JArray(new JObject { ["user"] = me }),
				["creatorUser"] = me,
				["recipientList"] = new JArray(),
				["isCsdr"] = false,
				["hasChildren"] = false,
				["hasContent"] = false,
				["isDsp"] = false,
				["isPinned"] = false,
				["linkedDocuments"] = new JArray(),
				["linkedDocumentsOfMyOrg"] = new JArray(),
				["actions"] = new JObject { [me] = new JArray("EDIT_DOCUMENT_C_VERSION") },
				["permissions"] = new JArray(),
				["tags"] = new JArray(),
				["folderIds"] = new JArray("dc_2"),
				["fileIds"] = new JArray((store.Root["storedFiles"]?[me] ?? new JArray()).ToArray()),
				["viewedBy"] = new JArray(me),
				["pages"] = new JArray((store.Root["scans"]?[me] ?? new JArray()).Select((x, i) => new JObject { ["n"] = i + 1, ["fileId"] = x })),
				["resolutions"] = new JArray()
			};
			document["category"] = data["category"];
			foreach (var field in data.Properties().Where(x => x.Name.EndsWith("Fields")).SelectMany(x => x.Value))
			{
				document[(string)field["name"]] = CardValue((string)data["category"], (JObject)field);
			}
			if (document.Parent == null)
			{
				store["documents"].Add(document);
			}
			return new JObject { ["status"] = true, ["error"] = null, ["id"] = id, ["number"] = number, ["validationErrors"] = new JArray() };
		}

		/// <summary>
		/// The card of the category (without one, the document's); a saved document's fields hold
		/// its own values, as the card gives them (a person as a user, a choice by its id, a
		/// check box checked when it set something).
		/// </summary>
		JToken Card(JObject document, string category)
		{
			var card = store.Root["cards"][category ?? (string)document?["category"] ?? ""]?.DeepClone();
			foreach (var field in card?["sections"].SelectMany(s => s["fields"]).OfType<JObject>() ?? Enumerable.Empty<JObject>())
			{
				if (document?[(string)field["name"]] is JToken value)
				{
					field["value"] = (string)field["type"] switch
					{
						"PERSON" => value.Type == JTokenType.Null ? null : new JObject { ["user"] = value.DeepClone() },
						"SELECT" => field["reference"].FirstOrDefault(x => (string)x["name"] == (string)value)?["id"],
						"CHECKBOX" => value.Type != JTokenType.Null,
						_ => value.DeepClone()
					};
				}
			}
			return card;
		}

		/// <summary>
		/// A card field's value as the document keeps it, by the field's type on the category's
		/// card: a person by id, a date, a choice by its name, a check box by what it sets when
		/// checked, linked documents by number and date, tags as the card's groups hold them.
		/// </summary>
		JToken CardValue(string category, JObject input)
		{
			var value = input["value"];
			var field = store.Root["cards"][category]?["sections"].SelectMany(x => x["fields"]).FirstOrDefault(x => (string)x["name"] == (string)input["name"]);
			return (string)field?["type"] switch
			{
				"PERSON" => value?["user"],
				"DATE" => DateTime.TryParseExact((string)value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day : null,
				"SELECT" => field["reference"].FirstOrDefault(x => (string)x["id"] == (string)value)?["name"],
				"CHECKBOX" => (bool?)value == true ? field["checked"] ?? true : null,
				"LIST_OF_DOCUMENT" => new JArray(value.Select(x => store.Find("documents", (string)x["id"])).Where(x => x != null)
					.Select(x => new JObject { ["id"] = x["id"], ["number"] = x["number"], ["regDate"] = x["regDate"] })),
				"LIST_OF_DOCUMENT_TAG" => new JArray(field["groups"].SelectMany(x => x["tags"]).Where(x => value.Values<string>().Contains((string)x["id"]))),
				_ => value
			};
		}

		/// <summary>
		/// A stand-in for finding a new document's data in its main file (the first the user
		/// stored), a text or HTML file: the text's first line is the annotation, the people whose
		/// full or short name it holds are the recipients.
		/// </summary>
		JObject AutoFillerResult()
		{
			var file = store.GetFile((string)store.Root["storedFiles"]?[me]?.FirstOrDefault());
			var text = file?.ContentType.StartsWith("text/") != true ? ""
				: System.Text.RegularExpressions.Regex.Replace(System.Text.Encoding.UTF8.GetString(file.Value.Bytes), "<[^>]*>", "\n");
			var annotation = text.Split('\n').Select(x => x.Trim()).FirstOrDefault(x => x.Length > 0);
			var people = People().Select(store.Person).Where(x => text.Contains((string)x["fio"]) || text.Contains((string)x["short_name"]));
			return new JObject
			{
				["processed"] = true,
				["error"] = null,
				["result"] = new JObject
				{
					["authors"] = new JArray(),
					["executors"] = new JArray(),
					["recipients"] = new JArray(people.Select(x => new JObject
					{
						["suggestedName"] = x["short_name"],
						["value"] = new JObject { ["user"] = x["id"] },
						["highlights"] = new JArray(),
						["results"] = new JArray(new JObject { ["user"] = x["id"] })
					})),
					["annotation"] = annotation == null ? null : new JObject { ["text"] = annotation, ["highlights"] = new JArray() }
				}
			};
		}

		#endregion

		#region Resolutions and approval lists

		static JObject Resolution(JObject document, string id) =>
			document?["resolutions"].OfType<JObject>().FirstOrDefault(x => (string)x["id"] == id);

		/// <summary>
		/// A resolution not written yet (no id), as its form starts: of the type asked, under the
		/// parent given, by the user, without orders, with the permissions of a new resolution.
		/// </summary>
		JObject NewResolution(JObject a) => (string)a["id"] == null && Document(a) != null
			? new JObject
			{
				["type"] = a["type"],
				["parentId"] = a["parentId"],
				["authorUser"] = me,
				["orders"] = new JArray(),
				["actions"] = new JArray(),
				["permissions"] = store.Root["resolutionPermissions"]
			}
			: null;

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
		/// A resolution the user writes or changes: kept in the document with the user as author
		/// (a new one's author may be another given), with the number, behalf and orders' curators,
		/// references and questions given.
		/// A new one under a resolution or the document that let the user create it (forwarding)
		/// takes that action from the user; the app goes on to the next document.
		/// </summary>
		JToken SaveResolution(JObject data)
		{
			var document = store.Find("documents", (string)data["documentId"]);
			if (document == null)
			{
				return Reply(false, "Документ не найден", "NONE");
			}
			if (Resolution(document, (string)data["id"]) == null)
			{
				Take(Resolution(document, (string)data["parentId"]) ?? document, "RESOLUTION_CREATE");
			}
			var resolutions = (JArray)document["resolutions"];
			var resolution = Resolution(document, (string)data["id"]);
			if (resolution == null)
			{
				resolution = new JObject
				{
					["id"] = store.NewId("res"),
					["number"] = (resolutions.Count + 1).ToString(),
					["displaySettings"] = new JArray(),
					["executionDocuments"] = new JArray(),
					["permissions"] = new JArray(),
					["orders"] = new JArray(),
					["authorUser"] = (string)data["authorId"] ?? me
				};
				resolutions.Add(resolution);
			}
			else
			{
				resolution["authorUser"] = me;
			}
			resolution["type"] = data["type"] ?? "PROJECT";
			resolution["date"] = DateTime.Now;
			resolution["behalfUser"] = data["behalfId"];
			if (!string.IsNullOrEmpty((string)data["number"]))
			{
				resolution["number"] = data["number"];
			}
			resolution["parentId"] = data["parentId"];
			resolution["isForMyConsideration"] = false;
			resolution["actions"] ??= new JArray();
			document["hasChildren"] = true;
			resolution["orders"] = new JArray((data["orders"] ?? new JArray()).Select(o => new JObject
			{
				["id"] = store.NewId("ro"),
				["number"] = o["number"],
				["text"] = o["text"],
				["isPrivate"] = (bool?)o["isPrivate"] ?? false,
				["addition"] = (bool?)o["addition"] ?? false,
				["curatorUser"] = o["curatorId"],
				["reference"] = (string)o["referenceId"] == null ? null : ResolutionOrderReferences(document, new JObject { ["referenceOrderId"] = o["referenceId"] })["list"].FirstOrDefault(),
				["ogQuestion"] = document["citizenAppeal"]?["ogQuestionsList"].FirstOrDefault(x => (string)x["id"] == (string)o["ogQuestionId"]),
				["executors"] = new JArray((o["executors"] ?? new JArray()).Select(e => new JObject
				{
					["id"] = store.NewId("rx"),
					["user"] = e["userId"],
					["execDate"] = e["execDate"],
					["isCentralizedControl"] = (bool?)e["isCentralizedControl"] ?? false,
					["isResp"] = (bool?)e["isResp"] ?? false,
					["isPlus"] = (bool?)e["isPlus"] ?? false,
					["execFlag"] = 0,
					["recurrentControl"] = RecurrentControl(e["recurrentControl"], e["execDate"])
				}))
			}));
			if (data["children"] is JArray projects)
			{
				Forward(document, resolution, projects);
			}
			return Reply(true, null, "GO_NEXT");
		}

		/// <summary>
		/// Projects forwarded with a resolution (to its order's executor) go under it, each by its
		/// own author; the resolution they were under offers the user no more decisions on them.
		/// </summary>
		void Forward(JObject document, JObject resolution, JArray projects)
		{
			foreach (var project in projects.OfType<JObject>())
			{
				project["parentId"] = resolution["id"];
				SaveResolution(project);
				// Listed after the resolution: the app joins a resolution to a parent listed before it.
				var saved = Resolution(document, (string)project["id"]) ?? (JObject)document["resolutions"].Last;
				saved.Remove();
				((JArray)document["resolutions"]).Add(saved);
				saved["authorUser"] = project["authorId"] ?? me;
			}
			if (Resolution(document, (string)resolution["parentId"]) is JObject parent)
			{
				Take(parent, "RESOLUTION_FORWARD", "RESOLUTION_ADD_PROJECT", "RESOLUTION_APPROVE", "RESOLUTION_APPROVE_WITH_REVISION");
				parent["isForMyConsideration"] = false;
			}
		}

		/// <summary>
		/// An executor's recurrent control with its periods: from the deadline every PeriodOffset
		/// days, weeks, months or years, or at each quarter's end from the one the day falls in (the
		/// next when that ends within a week); as many as the iterations, up to the last date, or
		/// without either up to the current period (the first not past).
		/// </summary>
		static JObject RecurrentControl(JToken control, JToken execDate)
		{
			if (control is not JObject input)
			{
				return null;
			}
			var type = (string)input["periodType"];
			var offset = (int)input["periodOffset"];
			var iterations = (int?)input["iterations"];
			var last = ((DateTime?)input["lastDate"])?.Date;
			var start = ((DateTime?)execDate ?? DateTime.Today).Date;
			var date = type == "QUARTER" ? QuarterEnd(start) : start;
			if (type == "QUARTER" && (date - start).TotalDays < 7)
			{
				date = QuarterEnd(date.AddDays(1));
			}
			var periods = new JArray();
			while ((iterations == null || periods.Count < iterations) && (last == null || date <= last)
				&& (iterations != null || last != null || periods.Count == 0 || (DateTime)periods.Last["execDate"] < DateTime.Today))
			{
				periods.Add(new JObject { ["n"] = periods.Count + 1, ["isCurrent"] = false, ["execDate"] = date });
				date = type switch
				{
					"DAY" => date.AddDays(offset),
					"WEEK" => date.AddDays(7 * offset),
					"MONTH" => date.AddMonths(offset),
					"QUARTER" => QuarterEnd(date.AddDays(1)),
					_ => date.AddYears(offset)
				};
			}
			if (periods.FirstOrDefault(x => (DateTime)x["execDate"] >= DateTime.Today) is JObject current)
			{
				current["isCurrent"] = true;
			}
			var view = (JObject)input.DeepClone();
			view["periods"] = periods;
			return view;
		}

		static DateTime QuarterEnd(DateTime date)
		{
			var month = (date.Month + 2) / 3 * 3;
			return new DateTime(date.Year, month, DateTime.DaysInMonth(date.Year, month));
		}

		/// <summary>
		/// The user has taken an action on a resolution or document: it is no longer offered.
		/// </summary>
		void Take(JObject item, params string[] actions)
		{
			if (item["actions"] is JObject byUser)
			{
				byUser[me] = new JArray(ActionsFor(byUser).Values<string>().Except(actions));
			}
			else if (item["actions"] is JArray all)
			{
				item["actions"] = new JArray(all.Values<string>().Except(actions));
			}
		}

		/// <summary>
		/// A project approved: the given resolution is saved in its place, under the project's own
		/// parent, and becomes approved; its parent offers the user no more decisions on projects.
		/// </summary>
		JToken ApproveResolution(JObject a)
		{
			var data = (JObject)a["data"];
			var document = store.Find("documents", (string)data["documentId"]);
			var project = Resolution(document, (string)a["projectId"] ?? (string)data["id"]);
			data["id"] = project?["id"] ?? data["id"];
			data["parentId"] = project?["parentId"] ?? data["parentId"];
			data["type"] = "APPROVED";
			var parent = Resolution(document, (string)data["parentId"]);
			if (parent != null)
			{
				Take(parent, "RESOLUTION_APPROVE", "RESOLUTION_APPROVE_WITH_REVISION", "RESOLUTION_FORWARD");
				parent["isForMyConsideration"] = false;
			}
			return SaveResolution(data);
		}

		/// <summary>
		/// The user's execution of the resolution (without one, of the document that gives the
		/// action itself): the user's orders there are executed and it asks it no more; a final one
		/// takes the document from "На рассмотрение" to "Рассмотренные".
		/// </summary>
		JToken SaveExecutionMark(JObject a)
		{
			var data = (JObject)a["data"];
			var document = Document(a);
			var resolution = (string)data["resolutionId"] == null ? document : Resolution(document, (string)data["resolutionId"]);
			if (resolution == null || !ActionsFor(resolution["actions"]).Values<string>().Contains("EXECUTION_MARK_CREATE"))
			{
				return Reply(false, "Нет резолюции, ожидающей вашего исполнения", "REFRESH");
			}
			var mark = (JObject)data.DeepClone();
			mark["author"] = me;
			mark["date"] = DateTime.Now;
			((JArray)(document["executionMarks"] ??= new JArray())).Add(mark);
			if ((bool?)data["isInterim"] == true)
			{
				return Reply(true, null, "REFRESH");
			}
			foreach (var executor in (resolution["orders"] ?? new JArray()).SelectMany(o => o["executors"]).Where(x => (string)x["user"] == me))
			{
				executor["execFlag"] = 1;
			}
			Take(resolution, "EXECUTION_MARK_CREATE");
			Move(document, "f1", "4");
			return Reply(true, null, "GO_NEXT");
		}

		IEnumerable<JObject> Members(JObject document) =>
			document?["csdrList"]?["groups"].SelectMany(g => g["members"].OfType<JObject>()) ?? Enumerable.Empty<JObject>();

		/// <summary>
		/// A resolution with the actions this user may take on it.
		/// </summary>
		JObject ResolutionView(JObject resolution)
		{
			if (resolution == null)
			{
				return null;
			}
			var view = (JObject)resolution.DeepClone();
			view["actions"] = ActionsFor(resolution["actions"]);
			return view;
		}

		/// <summary>
		/// The approval list: a member's actions go to the member's user only.
		/// </summary>
		JObject CsdrListView(JObject document)
		{
			var list = (JObject)document?["csdrList"]?.DeepClone();
			foreach (var member in list?["groups"].SelectMany(g => g["members"]).OfType<JObject>() ?? Enumerable.Empty<JObject>())
			{
				member["actions"] = (string)member["user"] == me ? member["actions"] ?? new JArray() : new JArray();
			}
			return list;
		}

		/// <summary>A decision's reply: its status with the action the app takes next.</summary>
		static JObject Reply(bool status, string error, string action)
		{
			var reply = Status(status, error);
			reply["action"] = action;
			return reply;
		}

		/// <summary>
		/// Takes a document out of a folder into another (not when it is not in the first).
		/// </summary>
		static void Move(JObject document, string from, string to)
		{
			var folders = (JArray)document["folderIds"];
			var index = folders.Select(x => (string)x).ToList().IndexOf(from);
			if (index >= 0)
			{
				folders.RemoveAt(index);
				if (!folders.Any(x => (string)x == to))
				{
					folders.Add(to);
				}
			}
		}

		/// <summary>
		/// A member whose decision is awaited: on signing, with the actions of an approver (without
		/// forwarding on a list that forbids it); a deadline given in days gets its date from today.
		/// </summary>
		static void Await(JObject document, JObject member)
		{
			member["status"] = "ON_SIGNING";
			member["startDate"] = DateTime.Now;
			if ((DateTime?)member["deadlineDate"] == null && (int?)member["deadlineDay"] is int days)
			{
				member["deadlineDate"] = DateTime.Now.AddDays(days);
			}
			member["actions"] = (bool?)document["csdrList"]["forwardRestricted"] == true ? new JArray("AGREE", "REFUSE") : new JArray("AGREE", "REFUSE", "FORWARD");
		}

		/// <summary>
		/// When no member's decision is awaited, the next stage's members are (one by one in a
		/// serial stage); when none is left, the approval is over and the document leaves
		/// "На согласование" for "Рассмотренные".
		/// </summary>
		void AwaitNext(JObject document)
		{
			var members = Members(document).ToList();
			if (members.Any(x => (string)x["status"] is "ON_SIGNING" or "AWAITING_ACCEPTANCE_FOR_WORK"))
			{
				return;
			}
			var group = document["csdrList"]["groups"].FirstOrDefault(g => g["members"].Any(x => (string)x["status"] == "NONE"));
			if (group == null)
			{
				Move(document, "f2", "4");
				return;
			}
			var waiting = group["members"].OfType<JObject>().Where(x => (string)x["status"] == "NONE");
			foreach (var member in (string)group["type"] == "PARALLEL" ? waiting.ToList() : waiting.Take(1).ToList())
			{
				Await(document, member);
			}
		}

		/// <summary>
		/// The user's decision in the user's own place on the approval list, as the action says:
		/// taken to work, the member decides next (the document comes to "На согласование");
		/// agreed; refused (returned to the initiator: the approval stops); forwarded (the forward
		/// group's members decide in the member's stead); the forwarding prepared for the member
		/// approved (its members decide), or edited (approved with revision: the forward group
		/// takes its place). The reply's action tells the app to show the document again or go on
		/// to the next one.
		/// </summary>
		JToken CsdrMakeDecision(JObject a)
		{
			var data = (JObject)a["data"];
			var document = Document(a);
			var action = (string)data["action"];
			var held = action == "EDIT_FORWARD" ? "APPROVE_WITH_REVISION" : action;
			var member = Members(document).FirstOrDefault(x => (string)x["user"] == me && (x["actions"]?.Values<string>().Contains(held) ?? false)
				&& (data["memberId"] == null || (string)x["id"] == (string)data["memberId"]));
			if (member == null)
			{
				return Reply(false, "Нет согласования, ожидающего вашего решения", "REFRESH");
			}
			if ((bool?)data["onlyValidate"] == true)
			{
				return Reply(true, null, "NONE");
			}
			if (action == "TAKE_TO_WORK")
			{
				Await(document, member);
				Move(document, "f1", "f2");
				return Reply(true, null, "REFRESH");
			}
			member["decisionComment"] = data["comment"];
			member["decisionDate"] = DateTime.Now;
			member["actions"] = new JArray();
			switch (action)
			{
				case "REFUSE":
					member["status"] = "DISAGREED";
					document["csdrList"]["isActive"] = false;
					foreach (var other in Members(document).Where(x => (string)x["status"] == "ON_SIGNING"))
					{
						other["status"] = "INTERRUPTED";
						other["actions"] = new JArray();
					}
					Move(document, "f2", "4");
					break;
				case "APPROVE":
					member["status"] = "REDIRECTED";
					foreach (var prepared in Members(document).Where(x => (string)x["parentId"] == (string)member["id"]))
					{
						Await(document, prepared);
					}
					break;
				case "FORWARD":
				case "EDIT_FORWARD":
					member["status"] = "REDIRECTED";
					var members = (JArray)document["csdrList"]["groups"].First(g => g["members"].Contains(member))["members"];
					foreach (var prepared in members.Where(x => (string)x["parentId"] == (string)member["id"]).ToList())
					{
						prepared.Remove();
					}
					foreach (var forward in data["forwardGroup"]?["members"] ?? new JArray())
					{
						var child = new JObject
						{
							["id"] = store.NewId("m"),
							["parentId"] = member["id"],
							["title"] = "Согласование",
							["user"] = forward["id"],
							["deadlineDay"] = forward["deadlineDay"],
							["deadlineDate"] = forward["deadlineDate"],
							["decisionFileList"] = new JArray(),
							["isInternal"] = true
						};
						Await(document, child);
						members.Add(child);
					}
					break;
				default:
					member["status"] = "AGREED";
					break;
			}
			AwaitNext(document);
			return Reply(true, null, "GO_NEXT");
		}

		/// <summary>
		/// The list the author edits: a document without one yet starts with one empty stage; a
		/// route chosen gives it the route's stages and members. Stages and members may be added;
		/// on the user's own document its members may be removed, moved and set up (the approver,
		/// deadline, signature, internal approval, compact presentation).
		/// </summary>
		JObject CsdrListEdit(JObject document, string routeId)
		{
			var list = document?["csdrList"];
			var route = store.Find("csdrRoutes", routeId ?? (string)list?["routeId"]);
			var groups = (routeId == null ? list?["groups"] : route?["stages"])
				?? new JArray(new JObject { ["title"] = "Согласование", ["type"] = "SERIAL", ["members"] = new JArray() });
			var own = (string)document?["creatorUser"] == me;
			JObject Member() => new()
			{
				["permissions"] = own ? new JArray("EDIT", "CHANGE_USER", "DELETE", "MOVE", "ASSIGN_EDS", "COMPACT_PRESENTATION") : new JArray(),
				["features"] = own ? new JArray("EDS", "INTERNAL", "MANUAL", "COMPACT") : new JArray()
			};
			return new JObject
			{
				["routeName"] = route?["name"],
				["routeId"] = route?["id"],
				["permissions"] = new JArray("ADD"),
				["blockTemplate"] = new JObject { ["permissions"] = new JArray("ADD", "TYPE") },
				["userTemplate"] = Member(),
				["comments"] = list?["description"],
				["blocks"] = new JArray(groups.Select(g => new JObject
				{
					["name"] = g["title"],
					["cType"] = g["type"],
					["permissions"] = new JArray("ADD", "TYPE"),
					["users"] = new JArray(g["members"].Select(m => new JObject(Member())
					{
						["id"] = m["user"],
						["name"] = store.Person((string)m["user"])?["short_name"],
						["groupId"] = store.Organization((string)store.Person((string)m["user"])?["dep_id"])?["group_id"],
						["deadline"] = m["deadline"] ?? (m["deadlineDay"] == null ? null : DateTime.Today.AddDays((int)m["deadlineDay"]).ToString("dd.MM.yyyy")),
						["isInternal"] = (bool?)m["isInternal"] == true ? 1 : 0,
						["isAssign"] = m["isAssign"] ?? 0,
						["isAssignEds"] = (bool?)m["mandatorySign"] == true ? 1 : 0,
						["trusteeForUserId"] = m["trusteeForUserId"]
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
			list["routeId"] = data["routeId"];
			list["urgency"] = data["urgency"];
			list["forwardRestricted"] = (bool?)data["forwardRestricted"] ?? false;
			list["groups"] = new JArray((data["blocks"] ?? new JArray()).Select(b => new JObject
			{
				["title"] = b["name"],
				["type"] = b["cType"],
				["members"] = new JArray((b["users"] ?? new JArray()).Select(u =>
				{
					DateTime? due = DateTime.TryParseExact((string)u["deadline"], "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day : null;
					return new JObject
					{
						["id"] = store.NewId("m"),
						["user"] = u["id"],
						["status"] = "NONE",
						["actions"] = new JArray(),
						["deadline"] = u["deadline"],
						["deadlineDate"] = due,
						["deadlineDay"] = (due - DateTime.Today)?.Days,
						["isInternal"] = (int?)u["isInternal"] != 0,
						["isCompactPresentation"] = (bool?)u["isCompactPresentation"] ?? false,
						["isAssign"] = u["isAssign"],
						["mandatorySign"] = (bool?)u["isAssignEds"] ?? false,
						["decisionRequirement"] = (int?)u["isAssign"] == 1 ? "OWN_SIGNATURE" : (bool?)u["isAssignEds"] == true ? "DIGITAL_SIGNATURE" : "NONE",
						["trusteeForUserId"] = u["trusteeForUserId"],
						["decisionFileList"] = new JArray()
					};
				}))
			}));
			return new JObject { ["status"] = true, ["error"] = null, ["validationErrors"] = new JArray() };
		}

		/// <summary>
		/// Sends the approval list: it becomes active, its first members' decisions are awaited and
		/// the document is "На согласование" (a saved project is on approval in "Я готовлю к отправке").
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
			((JArray)document["folderIds"]).Add("f2");
			Move(document, "dc_2", "dc_3");
			AwaitNext(document);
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
