/*
 * Orders passed between an author and an executor as they are exchanged with the server, with
 * their attachments and comment threads. Reading JSON fills the nested Author and Executor, and a
 * hook that runs after deserialization copies their ids into the flat FromServerId and ToServerId.
 * When an order is written, ShouldSerialize methods leave out server-owned fields and any optional
 * field that is unset. Status drives the derived flags HasMark, IsCanceled and IsFinished and the
 * label from GetStatusText.
 */
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Utility;

namespace PhoneBook.Core.Orders
{
    public class Order
    {
        [JsonProperty("id")]
        public string ServerId { get; set; }

        [JsonProperty("authorId")]
        public string FromServerId { get; set; }

        /// <summary>
        /// Reads Author directly, so Author must be set before this is used, or it throws.
        /// </summary>
        [JsonIgnore]
        public string FromShortName => Author.ShortName;

        [JsonProperty("author")]
        public OrderUser Author { get; set; }

        [JsonProperty("executorId")]
        public string ToServerId { get; set; }

        /// <summary>
        /// Needs Executor to be set; a null Executor makes this throw.
        /// </summary>
        [JsonIgnore]
        public string ToShortName => Executor.ShortName;

        [JsonProperty("executor")]
        public OrderUser Executor { get; set; }

        [JsonProperty("documentGlobalId")]
        public string DocumentGlobalId { get; set; }

        [JsonProperty("documentNum")]
        public string DocumentNum { get; set; }

        [JsonProperty("documentRDate")]
        public DateTime? DocumentRDate { get; set; }

        [JsonProperty("createdAt")]
        public DateTime CreationDate { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonIgnore]
        public bool IsAudioSent { get; set; }

        [JsonProperty("hasAudio")]
        public bool HasAudio { get; set; }

        [JsonProperty("audioFilePath")]
        public string AudioName { get; set; }

        [JsonProperty("audioText")]
        public string RecognizedAudioText { get; set; }

        /// <summary>
        /// Starts empty, not null. Incoming files arrive under "files", but outgoing JSON carries
        /// FilePaths instead, because ShouldSerializeFiles returns false.
        /// </summary>
        [JsonProperty("files")]
        public List<OrderFile> Files { get; set; } = new List<OrderFile>();

        [JsonProperty("filesPaths")]
        public List<string> FilePaths { get; set; } = new List<string>();

        [JsonProperty("deadlineAt")]
        public DateTime? DueDate { get; set; }

        [JsonProperty("seen")]
        public bool IsSeen { get; set; }

        [JsonProperty("seenByPartner")]
        public bool IsSeenByPartner { get; set; }

        [JsonProperty("markSeen")]
        public bool IsMarkSeen { get; set; }

        [JsonProperty("markedAt")]
        public DateTime? MarkDate { get; set; }

        [JsonProperty("status")]
        public OrderStatus Status { get; set; }

        [JsonProperty("comments")]
        public List<OrderComment> Comments { get; set; } = new List<OrderComment>();

        [JsonProperty("totalFiles")]
        public int FilesCount { get; set; }

        [JsonProperty("archived")]
        public bool Archived { get; set; }

        [JsonProperty("isGrayedOut")]
        public bool IsGrayedOut { get; set; }

        /// <summary>
        /// True only for the two graded statuses, Good and Bad.
        /// </summary>
        [JsonIgnore]
        public bool HasMark => Status == OrderStatus.Good || Status == OrderStatus.Bad;

        [JsonIgnore]
        public bool IsCanceled => Status == OrderStatus.Canceled;

        /// <summary>
        /// Finished covers canceled, graded and closed-without-mark orders; an order in Work or
        /// Check, for example, is not finished.
        /// </summary>
        [JsonIgnore]
        public bool IsFinished => IsCanceled || HasMark || Status == OrderStatus.WithoutMark;

        public string GetStatusText()
        {
            return GetStatusText(Status);
        }

        /// <summary>
        /// Maps each of eight statuses to a fixed Russian label; any other value returns null, so
        /// callers must handle null.
        /// </summary>
        public static string GetStatusText(OrderStatus status)
        {
            switch (status)
            {
                case OrderStatus.Work:
                    return "В работе";
                case OrderStatus.Check:
                    return "На проверке";
                case OrderStatus.Good:
                    return "Хорошо";
                case OrderStatus.Bad:
                    return "Плохо";
                case OrderStatus.WithoutMark:
                    return "Без оценки";
                case OrderStatus.Canceled:
                    return "Отменено";
                case OrderStatus.Sending:
                    return "Отправка...";
                case OrderStatus.Error:
                    return "Ошибка...";
            }

            return null;
        }

        /// <summary>
        /// The executor's earliest comment, or null if the executor has none. Every comment needs
        /// an Author, because AuthorServerId reads it. Example: executor comments at 10:00 and at
        /// 09:00 give the 09:00 one.
        /// </summary>
        [JsonIgnore]
        public OrderComment FirstReport => Comments
            .Where(x => x.AuthorServerId == ToServerId)
            .OrderBy(x => x.Date)
            .FirstOrDefault();

        /// <summary>
        /// A Task kept with the order at runtime only; it is never serialized.
        /// </summary>
        [JsonIgnore]
        public Task RecognitionTask { get; set; }

        #region JSON serialization

        /// <summary>
        /// Newtonsoft calls ShouldSerialize plus the property name before writing that property.
        /// These seven return false, so executor, id, author, files, seen flag, status and archived
        /// flag are never sent.
        /// </summary>
        public bool ShouldSerializeExecutor() => false;
        public bool ShouldSerializeServerId() => false;
        public bool ShouldSerializeAuthor() => false;
        public bool ShouldSerializeFiles() => false;
        public bool ShouldSerializeIsSeen() => false;
        public bool ShouldSerializeStatus() => false;
        public bool ShouldSerializeArchived() => false;

        /// <summary>
        /// From here on, each optional value is written only when it is set, so unset fields are
        /// left out instead of being sent as null.
        /// </summary>
        public bool ShouldSerializeFromServerId() => FromServerId != null;

        public bool ShouldSerializeToServerId() => ToServerId != null;

        public bool ShouldSerializeText() => Text != null;

        public bool ShouldSerializeDueDate() => DueDate.HasValue;

        public bool ShouldSerializeAudioName() => AudioName != null;

        public bool ShouldSerializeRecognizedAudioText() => RecognizedAudioText != null;

        #endregion

        #region Deserialization callbacks

        /// <summary>
        /// Runs after Newtonsoft fills the object and overwrites the flat ids with the nested
        /// users' ids. If Executor or Author is missing, the matching id becomes null even when
        /// "executorId" or "authorId" was in the JSON.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            ToServerId = Executor?.ServerId;
            FromServerId = Author?.ServerId;
        }

        #endregion

        #region Creation

        /// <summary>
        /// Only CreationDate is set, to local time; Files, FilePaths and Comments start empty
        /// through their initializers.
        /// </summary>
        public static Order CreateNewOrder()
        {
            return new Order
            {
                CreationDate = DateTime.Now
            };
        }

        #endregion
    }

    /// <summary>
    /// An attachment of an order or comment. The server fields come from JSON, while LocalPath,
    /// LocalOriginalFilePath and CommentServerId exist only on the client.
    /// </summary>
    public class OrderFile : IFile
    {
        [JsonProperty("id")]
        public string ServerId { get; set; }

        [JsonIgnore]
        public string CommentServerId { get; set; }

        [JsonProperty("name")]
        public string FriendlyName { get; set; }


        [JsonIgnore]
        public string LocalPath { get; set; }

        [JsonProperty("path")]
        public string ServerName { get; set; }

        [JsonProperty("size")]
        public long Size { get; set; }

        /// <summary>
        /// A file counts as local once it has a non-empty local path, whether or not it also has a
        /// server id.
        /// </summary>
        [JsonIgnore]
        public bool IsLocal => !string.IsNullOrEmpty(LocalPath);

        [JsonIgnore]
        public string LocalOriginalFilePath { get; set; }

        [JsonIgnore]
        public string DisplayName => FriendlyName;
    }

    /// <summary>
    /// A reply in an order's thread; OrderId is set on the client and is never read from JSON.
    /// </summary>
    public class OrderComment
    {
        [JsonIgnore]
        public string OrderId { get; set; }

        [JsonProperty("id")]
        public string ServerId { get; set; }

        /// <summary>
        /// Reads Author directly, so a comment without an author throws here and in
        /// Order.FirstReport.
        /// </summary>
        [JsonIgnore]
        public string AuthorServerId => Author.ServerId;

        [JsonProperty("author")]
        public OrderUser Author { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("createdAt")]
        public DateTime Date { get; set; }

        [JsonIgnore]
        public SendingStatus Status { get; set; }

        [JsonProperty("seen")]
        public bool IsSeen { get; set; }

        [JsonProperty("files")]
        public List<OrderFile> Files { get; set; }

        [JsonProperty("filesPaths")]
        public List<string> FilePaths { get; set; }

        #region Serialization

        /// <summary>
        /// Files are never written; attachments are sent through FilePaths.
        /// </summary>
        public bool ShouldSerializeFiles() => false;

        #endregion

        #region Creation

        /// <summary>
        /// Both lists start empty so a new comment can take attachments without null checks; lists
        /// read from JSON may be null when the reply leaves them out.
        /// </summary>
        public static OrderComment CreateNewComment(string orderId)
        {
            return new OrderComment
            {
                OrderId = orderId,
                FilePaths = new List<string>(),
                Files = new List<OrderFile>()
            };
        }

        #endregion
    }
}
