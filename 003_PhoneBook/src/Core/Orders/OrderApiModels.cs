/*
 * Request and reply shapes for the order API. Search criteria travel in OrderSearchRequest, which
 * counts its set criteria and writes only those to JSON. Replies list orders either plainly or in
 * groups, together with unseen counters and statistics. OrderMark turns a finished order into a
 * record of the action that closed it, and small counters such as DocumentOrdersCount derive
 * totals from their own fields.
 */
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.Orders
{
    /// <summary>
    /// The grouped form of the order list: orders arrive inside Groups, one Order per group along
    /// with its counts.
    /// </summary>
    public class GetGroupedOrdersReply : GetOrdersReply
    {
        [JsonProperty("groups")]
        public List<OrderGroup> Groups { get; set; }

        /// <summary>
        /// Hides the inherited list: reading Orders through this type throws NotSupportedException,
        /// and the Obsolete attribute flags such use when compiling.
        /// </summary>
        [Obsolete]
        public new List<Order> Orders => throw new NotSupportedException();
    }

    public class GetOrdersReply
    {
        [JsonProperty("assignments")]
        public List<Order> Orders { get; set; }

        [JsonProperty("more")]
        public bool More { get; set; }

        /// <summary>
        /// Unseen orders where the user is the executor; NewMyCount below is the same count where
        /// the user is the author.
        /// </summary>
        [JsonProperty("unseenCountWhenExecutor")]
        public int NewTodoCount { get; set; }

        [JsonProperty("unseenCountWhenAuthor")]
        public int NewMyCount { get; set; }

        [JsonProperty("stats")]
        public Stats Stats { get; set; }

        [JsonProperty("unseenStats")]
        public Stats UnseenStats { get; set; }
    }

    public class OrderGroup
    {
        [JsonProperty("assignment")]
        public Order Order { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("unseenCnt")]
        public int UnseenCount { get; set; }

        [JsonProperty("archivedCnt")]
        public int ArchivedCount { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

		[JsonProperty("usrShortName")]
		public string UserShortName { get; set; }
    }

    public class GetUsersReply : IUserSearchReply
    {
        [JsonProperty("users")]
        public List<OrderUser> Users { get; set; }

        [JsonProperty("more")]
        public bool More { get; set; }

        /// <summary>
        /// Each read builds a new list by casting every OrderUser to IUser, so Users must not be
        /// null.
        /// </summary>
        List<IUser> IUserSearchReply.Users => Users.Cast<IUser>().ToList();
    }

    /// <summary>
    /// A filter for order searches. User is kept only on the client; the ids, statuses, dates,
    /// document id and text are sent.
    /// </summary>
    public class OrderSearchRequest
    {
        [JsonIgnore]
        public OrderUser User { get; set; }

        [JsonProperty("authorId")]
        public string FromServerId { get; set; }

        [JsonProperty("executorId")]
        public string ToServerId { get; set; }

        [JsonProperty("statuses")]
        public List<int> Statuses { get; set; }

        [JsonProperty("createdDateFrom")]
        public DateTime? CreatedDateFrom { get; set; }

        [JsonProperty("createdDateTo")]
        public DateTime? CreatedDateTo { get; set; }

        [JsonProperty("deadlineDateFrom")]
        public DateTime? DeadlineDateFrom { get; set; }

        [JsonProperty("deadlineDateTo")]
        public DateTime? DeadlineDateTo { get; set; }

        [JsonProperty("documentGlobalId")]
        public string DocumentGlobalId { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Written with every request. The copy constructor does not copy it, so a copy keeps this
        /// default.
        /// </summary>
        [JsonProperty("v")]
        public string ApiVersion { get; set; } = "1.1";

        public OrderSearchRequest()
        {
        }

        /// <summary>
        /// Filters on a single status, sent as its int value.
        /// </summary>
        public OrderSearchRequest(OrderStatus status)
        {
            Statuses = new List<int> { (int)status };
        }

        /// <summary>
        /// Copies User by reference and copies the ids, date bounds and Text; DocumentGlobalId is
        /// left null. Statuses gets a new list, so editing the copy's list leaves the source alone.
        /// A null source gives an empty request.
        /// </summary>
        public OrderSearchRequest(OrderSearchRequest searchRequest)
        {
            if (searchRequest != null)
            {
                User = searchRequest.User;
                FromServerId = searchRequest.FromServerId;
                ToServerId = searchRequest.ToServerId;
                CreatedDateFrom = searchRequest.CreatedDateFrom;
                CreatedDateTo = searchRequest.CreatedDateTo;
                DeadlineDateFrom = searchRequest.DeadlineDateFrom;
                DeadlineDateTo = searchRequest.DeadlineDateTo;
                Text = searchRequest.Text;
                if (searchRequest.Statuses != null)
                {
                    Statuses = new List<int>(searchRequest.Statuses);
                }
            }
        }

        /// <summary>
        /// Counts the set criteria out of nine: User, both ids, a non-empty Statuses, four date
        /// bounds and Text. Strings are checked only for null, so an empty Text still counts.
        /// Example: new OrderSearchRequest(OrderStatus.Work) with Text set to "" gives 2.
        /// DocumentGlobalId is not counted.
        /// </summary>
        public int NonNullCount()
        {
            var count = 0;

            if (User != null)
            {
                count++;
            }

            if (FromServerId != null)
            {
                count++;
            }

            if (ToServerId != null)
            {
                count++;
            }

            if (Statuses != null && Statuses.Any())
            {
                count++;
            }

            if (CreatedDateFrom.HasValue)
            {
                count++;
            }

            if (CreatedDateTo.HasValue)
            {
                count++;
            }

            if (DeadlineDateFrom.HasValue)
            {
                count++;
            }

            if (DeadlineDateTo.HasValue)
            {
                count++;
            }

            if (Text != null)
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// True when none of the nine criteria is set, so a request with only DocumentGlobalId
        /// still counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            return NonNullCount() == 0;
        }

        #region Serialization

        /// <summary>
        /// Each criterion is written only when set, and Statuses also needs at least one item.
        /// DocumentGlobalId and ApiVersion have no such method, so the serializer settings decide
        /// whether they are written.
        /// </summary>
        public bool ShouldSerializeFromServerId() => FromServerId != null;

        public bool ShouldSerializeToServerId() => ToServerId != null;

        public bool ShouldSerializeStatuses() => Statuses != null && Statuses.Any();

        public bool ShouldSerializeCreatedDateFrom() => CreatedDateFrom.HasValue;

        public bool ShouldSerializeCreatedDateTo() => CreatedDateTo.HasValue;

        public bool ShouldSerializeDeadlineDateFrom() => DeadlineDateFrom.HasValue;

        public bool ShouldSerializeDeadlineDateTo() => DeadlineDateTo.HasValue;

        public bool ShouldSerializeText() => Text != null;

        #endregion
    }

    /// <summary>
    /// A client-side record of the action that closed an order, with its sending state; it has no
    /// JSON attributes.
    /// </summary>
    public class OrderMark
    {
        public string OrderId { get; set; }

        public OrderActionType Type { get; set; }

        public SendingStatus Status { get; set; }

        public DateTime? Date { get; set; }

        public bool IsSeen { get; set; }

        public static OrderMark CreateNew(string orderId, OrderActionType type)
        {
            return new OrderMark
            {
                OrderId = orderId,
                Type = type
            };
        }

        /// <summary>
        /// Returns null unless the order is canceled, graded Good or Bad, or closed WithoutMark,
        /// which is the same set Order.IsFinished covers. Otherwise it copies the id, mark date and
        /// seen flag and picks the type, checking cancellation first. Example: Status Good with
        /// IsMarkSeen true gives Type Approve and IsSeen true. The order must not be null.
        /// </summary>
        public static OrderMark CreateNewIfPossible(Order order)
        {
            if (!order.IsCanceled && !order.HasMark && order.Status != OrderStatus.WithoutMark)
            {
                return null;
            }

            var orderMark = new OrderMark
            {
                OrderId = order.ServerId,
                IsSeen = order.IsMarkSeen,
                Date = order.MarkDate
            };

            if (order.IsCanceled)
            {
                orderMark.Type = OrderActionType.Cancel;
            }
            else if (order.Status == OrderStatus.Good)
            {
                orderMark.Type = OrderActionType.Approve;
            }
            else if (order.Status == OrderStatus.Bad)
            {
                orderMark.Type = OrderActionType.Reject;
            }
            else if (order.Status == OrderStatus.WithoutMark)
            {
                orderMark.Type = OrderActionType.Accepted;
            }

            return orderMark;
        }
    }

    /// <summary>
    /// Only the two unseen counters, with no order list.
    /// </summary>
    public class GetOrdersMetadataReply
    {
        [JsonProperty("unseenCountWhenExecutor")]
        public int NewTodoCount { get; set; }

        [JsonProperty("unseenCountWhenAuthor")]
        public int NewMyCount { get; set; }
    }

    /// <summary>
    /// Statistics split by role: orders the user wrote and orders the user carries out.
    /// </summary>
    public class Stats
    {
        [JsonProperty("whenAuthor")]
        public Stat WhenAuthor { get; set; }

        [JsonProperty("whenExecutor")]
        public Stat WhenExecutor { get; set; }
    }

    public class Stat
    {
        [JsonProperty("inWork")]
        public int InWork { get; set; }

        [JsonProperty("expired")]
        public int Expired { get; set; }

        [JsonProperty("completed")]
        public int Completed { get; set; }

        [JsonProperty("overall")]
        public int Overall { get; set; }
    }

    /// <summary>
    /// Per-user counts by outcome, together with a threshold value from the same reply.
    /// </summary>
    public class UserStats
    {
        [JsonProperty("goodThreshold")]
        public int GoodThreshold { get; set; }

        [JsonProperty("stats")]
        public List<UserStat> Stats { get; set; }
    }

    public class UserStat
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("shortName")]
        public string ShortName { get; set; }

        [JsonProperty("accepted")]
        public int Accepted { get; set; }

        [JsonProperty("rejected")]
        public int Rejected { get; set; }

        [JsonProperty("withoutMark")]
        public int WithoutMark { get; set; }

        [JsonProperty("canceled")]
        public int Canceled { get; set; }

        [JsonProperty("inWork")]
        public int InWork { get; set; }
    }

    /// <summary>
    /// From and To count a document's orders in each direction. Total adds them, so 2 and 3 give 5,
    /// and IsEmpty is true only when the total is 0. Neither derived value is serialized.
    /// </summary>
    public class DocumentOrdersCount
    {
        [JsonProperty("from")]
        public int From { get; set; }

        [JsonProperty("to")]
        public int To { get; set; }

        [JsonIgnore]
        public int Total => From + To;

        [JsonIgnore]
        public bool IsEmpty => Total == 0;
    }

    /// <summary>
    /// Counts for one day of orders in work and orders completed.
    /// </summary>
    public class DailyStats
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("inWork")]
        public int InWork { get; set; }

        [JsonProperty("completed")]
        public int Completed { get; set; }
    }
}
