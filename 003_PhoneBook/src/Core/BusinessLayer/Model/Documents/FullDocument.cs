/*
 * Extends the list-level Document with the fields of a single opened document: page count, users,
 * category, actions, linked and covering documents, folders and permissions. CategoryName gives a
 * display label, preferring the server's text and otherwise mapping the Category enum to fixed
 * labels. HtmlFiles and HasHtml sit outside JSON, so they depend on other code assigning the list.
 */
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
  public class FullDocument : Document
  {
    [JsonProperty("globalId")]
    public string GlobalId { get; set; }

    [JsonProperty("pageCount")]
    public int PageCount { get; set; }

    [JsonProperty("isCsdr")]
    public bool IsCsdr { get; set; }

    [JsonProperty("hasChildren")]
    public bool HasChildren { get; set; }

    [JsonProperty("hasContent")]
    public bool HasContent { get; set; }

    [JsonProperty("contentSwitchMode")]
    public ContentSwitchMode ContentSwitchMode { get; set; }

    [JsonProperty("executorUser")]
    public DocumentUser ExecutorUser { get; set; }

    [JsonProperty("creatorUser")]
    public DocumentUser CreatorUser { get; set; }

    [JsonProperty("category")]
    public DocumentCategory Category { get; set; }

    /// <summary>
    /// Server-supplied label; when non-empty it overrides the built-in mapping in CategoryName.
    /// </summary>
    [JsonProperty("categoryName")]
    public string CategoryNameFromServer { get; set; }

    [JsonIgnore]
    public string CategoryName
    {
      get
      {
        // An empty string from the server counts as missing and falls through to the enum mapping.
        if (!string.IsNullOrEmpty(CategoryNameFromServer))
        {
          return CategoryNameFromServer;
        }

        switch (Category)
        {
          case DocumentCategory.Incoming:
            return "Входящий";
          case DocumentCategory.Outgoing:
            return "Исходящий";
          case DocumentCategory.IncomingLetter:
            return "Входящий ОГ";
          case DocumentCategory.OutgoingLetter:
            return "Исходящий ОГ";
          case DocumentCategory.Internal:
            return "Внутренний";
          case DocumentCategory.OrgAdministrative:
            return "ОРД";
          case DocumentCategory.Consideration:
            return "Согласование";
          case DocumentCategory.SecIncomingLetter:
            return "Вх. обр. ГЭН";
          case DocumentCategory.SEC:
            return "ГЭН";
          case DocumentCategory.Protocol:
            return "Протокол";
          case DocumentCategory.AccessibleEnvironment:
            return "Доступная среда";
          case DocumentCategory.IncomingBill:
            return "Входящий законопроект";
          case DocumentCategory.OutgoingBill:
            return "Исходящий законопроект";
          case DocumentCategory.CSIAC:
            return "ЦСИАК";
          case DocumentCategory.SubsoilUse:
            return "Недропользование";
          case DocumentCategory.MFC:
            return "МФЦ";
          // Categories without a label here yield null, so callers must handle a missing name.
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// Not read from JSON, so it stays null until assigned.
    /// </summary>
    [JsonIgnore]
    public List<HtmlFile> HtmlFiles { get; set; }

    /// <summary>
    /// Reads HtmlFiles directly, and Enumerable.Any throws on a null list, so HtmlFiles must be
    /// assigned before this is read.
    /// </summary>
    [JsonIgnore]
    public bool HasHtml => HtmlFiles.Any();

    [JsonProperty("documentKind")]
    public string DocumentKind { get; set; }

    [JsonProperty("actions")]
    public List<DocumentAction> Actions { get; set; }

    [JsonProperty("citizenAppeal")]
    public CitizenAppeal CitizenAppeal { get; set; }

    [JsonProperty("coveringLetterList")]
    public List<CoveringLetter> CoveringLetters { get; set; }

    [JsonProperty("linkedDocuments")]
    public List<LinkedDocument> LinkedDocuments { get; set; }

    [JsonProperty("linkedDocumentsOfMyOrg")]
    public List<LinkedDocument> LinkedDocumentsOfMyOrg { get; set; }

    [JsonProperty("folders")]
    public List<Reference> Folders { get; set; }

    [JsonProperty("permissions")]
    public List<FieldPermission> Permissions { get; set; }
  }
}
