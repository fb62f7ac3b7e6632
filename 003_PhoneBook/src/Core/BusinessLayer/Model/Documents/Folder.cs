/*
 * Models a folder from the server with counters and an optional web link, plus folders built
 * locally: a transfer-of-rights folder from a TransferRightsUser and the fixed all-documents and
 * new-documents folders. The kind of a server folder is read from the prefix of its ServerId.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
  public class Folder
  {
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("icon")]
    public string Icon { get; set; }

    [JsonProperty("counters")]
    public FolderCounters Counters { get; set; }

    [JsonProperty("hasFolders")]
    public bool HasFolders { get; set; }

    [JsonProperty("hasDocuments")]
    public bool HasDocuments { get; set; }

    [JsonProperty("web")]
    public FolderWeb Web { get; set; }

    /// <summary>
    /// Both counts fall back to 0 when Counters is missing, as it is in locally built folders.
    /// </summary>
    [JsonIgnore]
    public int Count => Counters?.All ?? 0;

    [JsonIgnore]
    public int Badge => Counters?.New ?? 0;

    [JsonIgnore]
    public bool IsPersonalFolder => ServerId?.StartsWith("pf_") ?? false;

    /// <summary>
    /// The ServerId prefix decides whenever an id is present; only when ServerId is null does the
    /// flag set by the TransferRightsUser constructor apply.
    /// </summary>
    [JsonIgnore]
    public bool IsTransferOfRightsFolder => ServerId?.StartsWith("tr_") ?? isTransferOfRightsFolder;

    [JsonIgnore]
    public bool IsCreateDocumentFolder => ServerId?.StartsWith("dc_") ?? false;

    [JsonIgnore]
    public bool IsWebViewFolder => Web != null && !string.IsNullOrEmpty(Web.Url);

    private bool isTransferOfRightsFolder;

    public bool IsAllDocsFolder { get; private set; }

    public bool IsNewDocsFolder { get; private set; }

    public Folder()
    {
    }

    /// <summary>
    /// Sets no ServerId, so IsTransferOfRightsFolder falls through to the private flag and reports
    /// true.
    /// </summary>
    public Folder(TransferRightsUser trUser)
    {
      isTransferOfRightsFolder = true;
      Name = trUser.User.ShortName;
      HasDocuments = true;
    }

    /// <summary>
    /// Built without ServerId or Counters, so every prefix check is false and Count and Badge are
    /// 0; the flag set here is what identifies the folder.
    /// </summary>
    public static Folder CreateAllDocsFolder() =>
        new Folder
        {
          Name = "Все документы",
          IsAllDocsFolder = true,
          HasDocuments = true
        };

    public static Folder CreateNewDocsFolder() =>
        new Folder
        {
          Name = "Новые документы",
          IsNewDocsFolder = true,
          HasDocuments = true,
        };
  }

  public class FolderCounters
  {
    [JsonProperty("all")]
    public int All { get; set; }

    [JsonProperty("new")]
    public int New { get; set; }
  }

  public class FolderWeb
  {
    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("preloadKey")]
    public string PreloadKey { get; set; }
  }
}
