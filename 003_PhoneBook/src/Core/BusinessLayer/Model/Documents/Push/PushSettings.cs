/*
 * Push settings for documents and texts. Text pushes count as on whenever TextFilter is anything
 * but None, and per-folder switches are kept in TextFolders.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Push
{
    public class PushSettings
    {
        [JsonProperty("documentsEnabled")]
        public bool DocumentsEnabled { get; set; }

        [JsonProperty("textFilter")]
        public PushDocumentFilter TextFilter { get; set; }

        /// <summary>
        /// Derived from TextFilter alone and never written to JSON.
        /// </summary>
        [JsonIgnore]
        public bool TextEnabled => TextFilter != PushDocumentFilter.None;

        /// <summary>
        /// Starts as an empty list, so a new settings object can be filled without a null check.
        /// </summary>
        [JsonProperty("textFolders")]
        public List<TextFolderFilter> TextFolders { get; set; } = new List<TextFolderFilter>();
    }

    public class TextFolderFilter
    {
        [JsonProperty("type")]
        public FolderType Type { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
