/*
 * Describes the paged document list returned for an organizer query. OrganizerFragment is a
 * GraphQL fragment whose field names match the JsonProperty names on DocumentList and Document, so
 * a response built from it deserializes into these classes. Each page carries Document items plus
 * NextOffsetKey and HasMore for paging. Document also maps fields the fragment does not request,
 * such as search highlights, context and pinning, and these stay at their defaults when only this
 * fragment is used.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
  public class DocumentList
  {
    /// <summary>
    /// Selects a subset of Document: authors with their organization name, recipients, dates,
    /// urgency, control, the execution summary with its first and last nodes, and tags. Adding a
    /// property to Document has no effect on these results unless the field is also added to this
    /// text.
    /// </summary>
    public static readonly string OrganizerFragment = @"
fragment OrganizerDocumentListFragment on DocumentList {
	list {
		id
		number
		authorList {
			user {
				id
				shortName
				organization {
					name
				}
			}
		}
		recipientList {
			user {
				id
				shortName
			}
		}
		shortContent
		receiptDate
		regDate
		execDate
		urgent {
			title
			level
		}
		isViewed
		isCentralizedControl
		consideration {
			date
			result
		}
		organizerControl {
			state
			author {
				id
				shortName
			}
			executor {
				id
				shortName
			}
			date
		}
		organizerExecutionSummary {
			moreItems
			orderId
			firstNode {
				author {
					id
					shortName
				}
				date
				execDate
				nodeType
				isFinished
				isMy
				isFirstResolution
				isCentralizedControl
			}
			lastNode {
				author {
					id
					shortName
				}
				date
				execDate
				nodeType
				isFinished
				isMy
				isFirstResolution
				isCentralizedControl
			}
		}
		tags {
			id
			color
			backgroundColor
			name
		}
	}
	nextOffsetKey
	hasMore
}";

    /// <summary>
    /// Items of the current page; null if the response omits the field.
    /// </summary>
    [JsonProperty("list")]
    public List<Document> List { get; set; }

    [JsonProperty("nextOffsetKey")]
    public string NextOffsetKey { get; set; }

    [JsonProperty("hasMore")]
    public bool HasMore { get; set; }
  }

  public class Document
  {
    /// <summary>
    /// The JSON field id is read into ServerId, so the server identifier appears under a different
    /// name in code.
    /// </summary>
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("authorList")]
    public List<DocumentUserListItem> AuthorList { get; set; }

    [JsonProperty("recipientList")]
    public List<DocumentUserListItem> RecipientList { get; set; }

    [JsonProperty("shortContent")]
    public string ShortContent { get; set; }

    [JsonProperty("receiptDate")]
    public DateTime? ReceiptDate { get; set; }

    [JsonProperty("regDate")]
    public DateTime? RegDate { get; set; }

    [JsonProperty("execDate")]
    public DateTime? ExecDate { get; set; }

    [JsonProperty("urgent")]
    public DocumentUrgent Urgent { get; set; }

    [JsonProperty("isViewed")]
    public bool IsViewed { get; set; }

    [JsonProperty("searchResultHighlight")]
    public List<SearchResultHighlightItem> SearchResultHighlight { get; set; }

    [JsonProperty("searchResultHint")]
    public string SearchResultHint { get; set; }

    /// <summary>
    /// Nullable, so a response without this field leaves it null rather than false.
    /// </summary>
    [JsonProperty("isCentralizedControl")]
    public bool? IsCentralizedControl { get; set; }

    [JsonProperty("consideration")]
    public ConsiderationInfo ConsiderationInfo { get; set; }

    [JsonProperty("context")]
    public DocumentContext Context { get; set; }

    [JsonProperty("organizerControl")]
    public PhoneBook.Core.BusinessLayer.Model.Documents.Organizer.OrganizerControl OrganizerControl { get; set; }

    [JsonProperty("organizerExecutionTree")]
    public List<PhoneBook.Core.BusinessLayer.Model.Documents.Organizer.ExecutionNode> OrganizerExecutionTree { get; set; }

    [JsonProperty("organizerExecutionSummary")]
    public PhoneBook.Core.BusinessLayer.Model.Documents.Organizer.ExecutionTreeSummary ExecutionTreeSummary { get; set; }

    [JsonProperty("isDsp")]
    public bool IsDsp { get; set; }

    [JsonProperty("isPinned")]
    public bool IsPinned { get; set; }

    [JsonProperty("tags")]
    public List<DocumentTag> Tags { get; set; }
  }

  public class DocumentUserListItem
  {
    [JsonProperty("user")]
    public DocumentUser User { get; set; }
  }

  public class DocumentUrgent
  {
    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("level")]
    public string Level { get; set; }
  }

  public class ConsiderationInfo
  {
    [JsonProperty("date")]
    public DateTime? Date { get; set; }

    [JsonProperty("result")]
    public string Result { get; set; }
  }
}
