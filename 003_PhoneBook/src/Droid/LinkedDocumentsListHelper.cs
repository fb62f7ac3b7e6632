/*
 * Keeps two static in-memory maps, one for opened linked documents and one for documents without
 * access. Each map is keyed by context and parent document id and holds a set of linked document
 * ids. Every public method goes through Contains or Add, which lock the map they touch, so callers
 * on several threads can share the maps. Nothing is removed or stored, so entries last as long as
 * the process does.
 */
using System.Collections.Generic;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Remembers, for each document opened in a context, which of its linked documents were opened
	/// and which the user has no access to, while the app runs.
	/// </summary>
	public static class LinkedDocumentsListHelper
	{
		private static readonly Dictionary<string, HashSet<string>> openedDocuments = new Dictionary<string, HashSet<string>>();
		private static readonly Dictionary<string, HashSet<string>> noAccessDocuments = new Dictionary<string, HashSet<string>>();

		public static bool HasDocumentOpened(DocumentContext context, string documentServerId, string linkedDocumentServerId)
		{
			return Contains(openedDocuments, context, documentServerId, linkedDocumentServerId);
		}

		public static void AddOpenedDocumentIfNeeded(DocumentContext context, string documentServerId, string linkedDocumentServerId)
		{
			Add(openedDocuments, context, documentServerId, linkedDocumentServerId);
		}

		public static bool HasDocOnNoAccessList(DocumentContext context, string documentServerId, string linkedDocumentServerId)
		{
			return Contains(noAccessDocuments, context, documentServerId, linkedDocumentServerId);
		}

		public static void AddDocumentToNoAccessListIfNeeded(DocumentContext context, string documentServerId, string linkedDocumentServerId)
		{
			Add(noAccessDocuments, context, documentServerId, linkedDocumentServerId);
		}

		/// <summary>
		/// Joins the context's string form and the id with "/"; for example, a context that prints
		/// as "Inbox" and id "42" give "Inbox/42".
		/// </summary>
		private static string Key(DocumentContext context, string documentServerId) => context + "/" + documentServerId;

		private static bool Contains(Dictionary<string, HashSet<string>> lists, DocumentContext context, string documentServerId, string linkedDocumentServerId)
		{
			// Each map is its own lock, so a call on one list never waits on the other.
			lock (lists)
				return lists.TryGetValue(Key(context, documentServerId), out var list) && list.Contains(linkedDocumentServerId);
		}

		private static void Add(Dictionary<string, HashSet<string>> lists, DocumentContext context, string documentServerId, string linkedDocumentServerId)
		{
			lock (lists)
			{
				// The set for a key is created on its first Add. Adding an id that is already in
				// the set changes nothing, because a HashSet ignores duplicates.
				if (!lists.TryGetValue(Key(context, documentServerId), out var list))
					lists[Key(context, documentServerId)] = list = new HashSet<string>();
				list.Add(linkedDocumentServerId);
			}
		}
	}
}
