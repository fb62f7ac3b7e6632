/*
 * Wraps the server's order (assignment) endpoints, each public method building a relative path and
 * turning it into a request URL with GetApiRelativeUrl. Most methods hand their work to
 * SynchronizationActionAsync as a lambda, send a GET or a POST through the base-class helpers, and
 * then pass the reply to ProcessResponse. ProcessResponse checks the status and deserializes the
 * JSON body into the reply type. The Authorization header set by UpdateAuthHeader sits on the
 * shared httpClient, so it applies to every later request. Several methods also write the URL, the
 * request JSON and the raw reply to the debug log.
 */
using Newtonsoft.Json;
using PhoneBook.Core.Orders;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;

namespace PhoneBook.Core.Private
{
    /// <summary>
    /// Синхронизация заявок
    /// </summary>
    internal class OrderSynchronization : SynchronizationBase
    {
        public OrderSynchronization(string baseUrl, string apiPrefix) : base(baseUrl, apiPrefix)
        {
        }

        /// <summary>
        /// The status check runs before deserialization, so the body is only parsed once
        /// EnsureSuccessfullStatusCode has returned. Callers with the same tolerance can therefore
        /// treat a returned value as coming from an accepted reply.
        /// </summary>
        internal static TResult ProcessResponse<TResult>(StringServerResponse serverResponse)
        {
            serverResponse.EnsureSuccessfullStatusCode();
            // Newtonsoft maps JSON properties onto TResult. The whole ReceivedText must be a JSON
            // value of a shape compatible with TResult.
            return JsonConvert.DeserializeObject<TResult>(serverResponse.ReceivedText);
        }

        /// <summary>
        /// Makes no network call at all: it returns an already completed task holding a successful
        /// result.
        /// </summary>
        public override Task<SynchronizationResult> PerformFullSync()
        {
            return Task.FromResult(SynchronizationResult.CreateSuccessful());
        }

        /// <summary>
        /// Обновить заголовок Authorization для защишенных запросов
        /// </summary>
        /// <param name="authHeader"></param>
        public void UpdateAuthHeader(string authHeader)
        {
            // Removing first keeps exactly one Authorization value, because Add on an existing
            // header would append a second value. HttpHeaders.Remove returns false rather than
            // throwing when the header is absent, so the first call is harmless.
            httpClient.DefaultRequestHeaders.Remove("Authorization");
            // A null or empty argument leaves the header removed, which sends later requests
            // without authorization.
            if (! string.IsNullOrEmpty(authHeader))
            {
                httpClient.DefaultRequestHeaders.Add("Authorization", authHeader);
            }
        }

        /// <summary>
        /// Получить список заявок по быстрому фильтру
        /// </summary>
        /// <param name="quickFilter"></param>
        /// <param name="isTodo"></param>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        public Task<GetOrdersReply> GetOrdersByQuickFilter(QuickFilter quickFilter, OrderSearchRequest filterOptions, bool isTodo, int pageNumber)
        {
            // A null filter becomes an empty request object, so the POST body is a JSON object
            // built from that object's defaults rather than the literal null.
            if (filterOptions == null)
            {
                filterOptions = new OrderSearchRequest();
            }
            
            return SynchronizationActionAsync(async () =>
            {
                // isTodo picks between the two request collections, and the other search methods
                // use the same prefixes.
                string prefix = isTodo ? "assignment_to" : "assignment_from";

                string querySuffix;
                switch (quickFilter)
                {
                    case QuickFilter.Active:
                        querySuffix = "active";
                        break;
                    case QuickFilter.Finished:
                        querySuffix = "finished";
                        break;
                    default:
                        querySuffix = null;
                        break;
                }

                // Any enum value other than Active or Finished falls to this throw. Because it
                // sits inside the lambda, the exception is raised when SynchronizationActionAsync
                // runs the delegate, not at the call to GetOrdersByQuickFilter.
                if (string.IsNullOrEmpty(querySuffix))
                {
                    throw new NotSupportedException("Unsupported quick filter");
                }

                // Example: isTodo true, QuickFilter.Finished and pageNumber 3 give the relative
                // path "assignment_to/finished/page/3".
                string url = GetApiRelativeUrl($"{prefix}/{querySuffix}/page/{pageNumber}");
                string json = JsonConvert.SerializeObject(filterOptions);
                // The using block disposes the content only after the awaited POST has finished
                // and the reply has been processed.
                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    return ProcessResponse<GetOrdersReply>(await PostStringResponseAsync(url, content));
                }
            });
        }

        /// <summary>
        /// Получить список заявок сгруппированных по создавшим, страничный
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        public Task<GetGroupedOrdersReply> GetTodoOrders(int pageNumber)
        {
            return SynchronizationActionAsync(async () =>
            {
                // Only the page number varies, and the result is grouped by author on the server
                // side of this path.
                string url = GetApiRelativeUrl($"assignment_grouped_by_author/page/{pageNumber}");
                return ProcessResponse<GetGroupedOrdersReply>(await GetStringResponseAsync(url));
            });
        }

        /// <summary>
        /// Получить список заявок сгруппированных по исполнителям, страничный
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        public Task<GetGroupedOrdersReply> GetMyOrders(int pageNumber)
        {
            return SynchronizationActionAsync(async () =>
            {
                // Same call shape as GetTodoOrders but on the executor-grouped path.
                string url = GetApiRelativeUrl($"assignment_grouped_by_executor/page/{pageNumber}");
                return ProcessResponse<GetGroupedOrdersReply>(await GetStringResponseAsync(url));
            });
        }

        public Task<Order> GetOrder(string orderServerId)
        {
            return SynchronizationActionAsync(async () =>
            {
                // The server id is appended to the path exactly as given.
                string url = GetApiRelativeUrl("assignment/" + orderServerId);
                return ProcessResponse<Order>(await GetStringResponseAsync(url));
            });
        }

        /// <summary>
        /// Создает новую заявку
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public Task<Order> CreateOder(Order order)
        {
            return SynchronizationActionAsync(async () =>
            {
                string url = GetApiRelativeUrl("assignment");
                // The order is serialized with Newtonsoft defaults, so its property names and
                // attributes decide the JSON the server receives.
                string json = JsonConvert.SerializeObject(order);

                LogManager.LogDebug("CreateOder", url);
                LogManager.LogDebug("CreateOder", json);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response  = await PostStringResponseAsync(url, content);
                    
                    // The raw reply is logged before ProcessResponse, so it appears in the debug
                    // log even when the status check then fails.
                    LogManager.LogDebug("CreateOder", response.ReceivedText);
                    
                    return ProcessResponse<Order>(response);
                }
            });
        }

        public Task<GetUsersReply> SearchUsers(string query, int pageNumber)
        {
            return SynchronizationActionAsync(async () =>
            {
                string url = GetApiRelativeUrl($"user/search/{query}/page/{pageNumber}");
                return ProcessResponse<GetUsersReply>(await GetStringResponseAsync(url));
            });
        }

        public Task<string> AttachAudioToOrder(string filePath, string fileName)
        {
            // Unlike the other methods, the attach methods build the URL right away and leave
            // sending the file, and its string result, to AttachBinary. The three attach methods
            // differ only in the target path.
            string url = GetApiRelativeUrl("assignment/audio");
            return AttachBinary(filePath, url, fileName);
        }

        public Task<string> AttachFileToOrder(string filePath, string fileName)
        {
            string url = GetApiRelativeUrl("assignment/file");
            return AttachBinary(filePath, url, fileName);
        }

        public Task<string> AttachFileToComment(string orderId, string filePath, string fileName)
        {
            // Comment attachments go under the order's path, while order attachments use a fixed
            // path without an order id.
            string url = GetApiRelativeUrl("assignment/" + orderId + "/comment/file");
            return AttachBinary(filePath, url, fileName);
        }

        public Task<OrderComment> AddComment(OrderComment comment, string orderId)
        {
            return SynchronizationActionAsync(async () =>
            {
                // The comment is posted under the order it belongs to. The reply is parsed back
                // into an OrderComment, which gives the caller the server's version of the
                // comment.
                string url = GetApiRelativeUrl("assignment/" + orderId + "/comment");
                string json = JsonConvert.SerializeObject(comment);

                LogManager.LogDebug("AddComment", url);
                LogManager.LogDebug("AddComment", json);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await PostStringResponseAsync(url, content);
                    LogManager.LogDebug("AddComment", response.ReceivedText);
                    return ProcessResponse<OrderComment>(response);
                }
            });
        }

        /// <summary>
        /// Метод установки индикации прочитанного
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Task<GetOrdersMetadataReply> SetOrderSeen(string id)
        {
            return SynchronizationActionAsync(async () =>
            {
                // The device token is read from the DataManager singleton at the moment the
                // request runs and appended as a query parameter. The order id and the token are
                // concatenated without encoding.
                string url = GetApiRelativeUrl("assignment/" + id + "/seen?deviceToken=" + DataManager.Instance.DeviceToken);
                LogManager.LogDebug("SetOrderSeen", url);

                // The POST carries an empty string as its body, because the path alone identifies
                // the action.
                var response = await PostStringResponseAsync(url, string.Empty);

                LogManager.LogDebug("SetOrderSeen", response.ReceivedText);

                // The reply to marking an order as seen is read as orders metadata rather than as
                // the order itself.
                return ProcessResponse<GetOrdersMetadataReply>(response);
            });
        }

        /// <summary>
        /// Метод установки индикации прочитанного
        /// </summary>
        public Task SetCommentSeen(string orderId, string commentId)
        {
            // The object type argument lets SynchronizationActionAsync be reused for a call with
            // no meaningful result, and the lambda returns null to satisfy it.
            return SynchronizationActionAsync<object>(async () =>
            {
                string url = GetApiRelativeUrl($"assignment/{orderId}/comment/{commentId}/seen");
                LogManager.LogDebug("SetCommentSeen", url);

                var response = await PostStringResponseAsync(url, string.Empty);

                // The reply is only logged here and is never passed to ProcessResponse, so this
                // method neither checks the status nor parses the body. The same holds for
                // SetMarkSeen, Approve, Reject, CloseWithoutMark and Cancel.
                LogManager.LogDebug("SetCommentSeen", response.ReceivedText);

                return null;
            });
        }

        public Task SetMarkSeen(string orderId)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                // Targets the order's mark rather than the order as a whole, unlike SetOrderSeen.
                string url = GetApiRelativeUrl("assignment/" + orderId + "/mark/seen");
                LogManager.LogDebug("SetMarkSeen", url);
                var response = await PostStringResponseAsync(url, string.Empty);
                LogManager.LogDebug("SetMarkSeen", response.ReceivedText);
                return null;
            });
        }

        public Task Approve(string orderId)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                // Approve, Reject, CloseWithoutMark and Cancel share one pattern: an empty POST to
                // a per-order action path, with the reply logged and nothing returned.
                string url = GetApiRelativeUrl("assignment/" + orderId + "/approve");
                LogManager.LogDebug("Approve", url);
                var response = await PostStringResponseAsync(url, string.Empty);
                LogManager.LogDebug("Approve", response.ReceivedText);
                return null;
            });
        }

        public Task Reject(string orderId)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                string url = GetApiRelativeUrl("assignment/" + orderId + "/reject");
                LogManager.LogDebug("Reject", url);
                var response = await PostStringResponseAsync(url, string.Empty);
                LogManager.LogDebug("Reject", response.ReceivedText);
                return null;
            });
        }

        public Task CloseWithoutMark(string orderId)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                // The server-side action name differs from the method name: closing without a mark
                // posts to acceptWithoutEvaluation.
                string url = GetApiRelativeUrl("assignment/" + orderId + "/acceptWithoutEvaluation");
                LogManager.LogDebug("CloseWithoutMark", url);
                var response = await PostStringResponseAsync(url, string.Empty);
                LogManager.LogDebug("CloseWithoutMark", response.ReceivedText);
                return null;
            });
        }

        public Task Cancel(string orderId)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                string url = GetApiRelativeUrl("assignment/" + orderId + "/cancel");
                LogManager.LogDebug("Cancel", url);
                var response = await PostStringResponseAsync(url, string.Empty);
                LogManager.LogDebug("Cancel", response.ReceivedText);
                return null;
            });
        }

        public Task DownloadRecord(string localFilePath, string orderId, CancellationToken ct)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                // Passes null as the progress reporter, so an audio download reports no progress,
                // while the cancellation token is still forwarded.
                string url = GetApiRelativeUrl("assignment/" + orderId + "/audio/file");
                await DownloadFileAsync(url, localFilePath, ct, null);
                return null;
            });
        }

        public Task DownloadOrderFile(string localFilePath, string orderId, string fileServerName, CancellationToken ct, IProgress<double> progress)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                // The file is addressed by its server-side name under the order. The local path,
                // the token and the progress reporter go straight to DownloadFileAsync.
                string url = GetApiRelativeUrl("assignment/" + orderId + "/file/" + fileServerName);
                await DownloadFileAsync(url, localFilePath, ct, progress);
                return null;
            });
        }

        public Task DownloadCommentFile(string localFilePath, string commentId, string fileSeverName, CancellationToken ct, IProgress<double> progress)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                // Comment files are fetched from a top-level comment path that needs only the
                // comment id, not the order id.
                string url = GetApiRelativeUrl("comment/" + commentId + "/file/" + fileSeverName);
                await DownloadFileAsync(url, localFilePath, ct, progress);
                return null;
            });
        }


        /// <summary>
        /// Поиск заявок
        /// </summary>
        /// <param name="searchRequest"></param>
        /// <param name="isTodo"></param>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        public Task<GetOrdersReply> Search(OrderSearchRequest searchRequest, bool isTodo, int pageNumber)
        {
            return SynchronizationActionAsync(async () =>
            {
                // Unlike GetOrdersByQuickFilter, the search request is serialized as passed, with
                // no substitute for null.
                string prefix = isTodo ? "assignment_to" : "assignment_from";
                // Example: isTodo false and pageNumber 1 give "assignment_from/search/page/1".
                string url = GetApiRelativeUrl($"{prefix}/search/page/{pageNumber}");
                string json = JsonConvert.SerializeObject(searchRequest);

                LogManager.LogDebug("Search", url);
                LogManager.LogDebug("Search", json);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    return ProcessResponse<GetOrdersReply>(await PostStringResponseAsync(url, content));
                }
            });
        }

        public Task<GetOrdersReply> OrdersByDocumentGlobalId(string documentId, bool isTodo, int pageNumber)
        {
            return SynchronizationActionAsync(async () =>
            {
                // Here isTodo chooses between two full path prefixes. Example: documentId "X",
                // isTodo true and page 2 give "assignment_to_by_document_global_id/X/page/2".
                string prefix = isTodo ? "assignment_to_by_document_global_id" : "assignment_from_by_document_global_id";
                string url = GetApiRelativeUrl($"{prefix}/{documentId}/page/{pageNumber}");
                LogManager.LogDebug("OrdersByDocumentGlobalId", url);
                return ProcessResponse<GetOrdersReply>(await GetStringResponseAsync(url));
            });
        }

        public Task<GetGroupedOrdersReply> GroupedSearch(OrderSearchRequest searchRequest, bool isTodo, int pageNumber)
        {
            return SynchronizationActionAsync(async () =>
            {
                string prefix = isTodo ? "assignment_to" : "assignment_from";
                // Same body and prefixes as Search, but the grouped_search path returns groups, so
                // the reply is read as GetGroupedOrdersReply.
                string url = GetApiRelativeUrl($"{prefix}/grouped_search/page/{pageNumber}");
                string json = JsonConvert.SerializeObject(searchRequest);

                LogManager.LogDebug("GroupedSearch", url);
                LogManager.LogDebug("GroupedSearch", json);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await PostStringResponseAsync(url, content);
                    
                    LogManager.LogDebug("GroupedSearch", response.ReceivedText);

                    return ProcessResponse<GetGroupedOrdersReply>(response);
                }
            });
        }

        public Task<GetOrdersMetadataReply> GetOrdersMetadata()
        {
            return SynchronizationActionAsync(async () =>
            {
                // Takes no parameters; the path is fixed and the request is a plain GET.
                string url = GetApiRelativeUrl("assignment/metadata");

                LogManager.LogDebug("GetOrdersMetadata", url);

                var response = await GetStringResponseAsync(url);

                LogManager.LogDebug("GetOrdersMetadata", response.ReceivedText);

                return ProcessResponse<GetOrdersMetadataReply>(response);
            });
        }

        public Task<UserStats> GetUserStats(bool isTodo, UserStatPeriod period)
        {
            return SynchronizationActionAsync(async () =>
            {
                // isTodo selects the counter set, and the period enum is turned into its query
                // value through DescriptionAttr.
                string prefix = isTodo ? "counters_to" : "counters_from";
                // Example: isTodo false gives "counters_from?period=" followed by whatever
                // DescriptionAttr returns for that period.
                string url = GetApiRelativeUrl(prefix + "?period=" + period.DescriptionAttr());

                LogManager.LogDebug("GetUserStats", url);

                var response = await GetStringResponseAsync(url);
                LogManager.LogDebug("GetUserStats", response.ReceivedText);
                return ProcessResponse<UserStats>(response);
            });
        }

        public Task<DocumentOrdersCount> CountByDocumentGlobalId(string globalId)
        {
            return SynchronizationActionAsync(async () =>
            {
                // The global id is appended directly to a fixed path, and the reply is parsed as a
                // single count object.
                string url = GetApiRelativeUrl("assignment/count_by_document_global_id/" + globalId);
                return ProcessResponse<DocumentOrdersCount>(await GetStringResponseAsync(url));
            });
        }

        /// <summary>
        /// Статистика заявок по дням за указанный период
        /// </summary>
        public Task<List<DailyStats>> GetDailyStats(DateTime dateFrom, DateTime dateTo)
        {
            return SynchronizationActionAsync(async () =>
            {
                string url = GetApiRelativeUrl("assignment/stats/daily");
                // Both bounds are formatted as text with a 24-hour clock and no time zone
                // information, so the server receives the values as they stand on the DateTime.
                string df = dateFrom.ToString("yyyy-MM-dd HH:mm:ss");
                string dt = dateTo.ToString("yyyy-MM-dd HH:mm:ss");
                // The anonymous object's property names become the JSON keys, so the body is
                // {"dateFrom":"...","dateTo":"..."}.
                var data = new { dateFrom = df, dateTo = dt };
                string json = JsonConvert.SerializeObject(data);

                LogManager.LogDebug("GetDailyStats", url);
                LogManager.LogDebug("GetDailyStats", json);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    // The reply is a JSON array that deserializes into one DailyStats entry per
                    // element.
                    return ProcessResponse<List<DailyStats>>(await PostStringResponseAsync(url, content));
                }
            });
        }

        /// <summary>
        /// Заявки за день
        /// </summary>
        /// <param name="isTodo"> true - заявки в адрес/ false - исходящие заявки</param>
        /// <param name="date">Дата в формате yyyy-MM-dd</param>
        /// <param name="pageNumber">Номер страницы</param>
        /// <returns></returns>
        public Task<GetOrdersReply> GetOrdersForDay(bool isTodo, DateTime date, int pageNumber)
        {
            return SynchronizationActionAsync(async () =>
            {
                // isTodo selects the executor path for incoming orders and the author path for
                // outgoing ones.
                string queryParam = isTodo ? "executor" : "author";
                // Only the date part of the DateTime is used, and the page number follows it
                // without a "page" segment. Example: isTodo true and page 0 give
                // "assignment/executor/relevant/<yyyy-MM-dd>/0".
                string url = GetApiRelativeUrl($"assignment/{queryParam}/relevant/{date:yyyy-MM-dd}/{pageNumber}");

                var response = await GetStringResponseAsync(url);
                
                return ProcessResponse<GetOrdersReply>(response);
            });
        }

    }
}
