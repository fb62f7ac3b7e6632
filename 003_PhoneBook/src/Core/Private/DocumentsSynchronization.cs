/*
 * Turns the app's document operations into GraphQL requests against one server endpoint and
 * converts the JSON replies into model objects. Most public methods build a query string, fill its
 * variable declarations through GetHeader when some variables are optional, and run the work
 * inside SynchronizationActionAsync. The request then goes through PostGraphQlRequest to
 * PostStringResponseAsync, and GetObjectFromReply pulls the named root field out of the reply's
 * data object. PostStringResponseAsync retries an HttpRequestException once and maps failed status
 * codes to the public events, which are posted to uiThreadContext before the exception is
 * rethrown. SetAuthData writes a cookie onto the shared httpClient, so it affects every later
 * request from this instance. Revoke, UploadFile and one DownloadFile overload bypass this
 * pipeline.
 */
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation;
using PhoneBook.Core.BusinessLayer.Model.Documents.Push;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using GraphQL;
using GraphQL.Client.Http;
using GraphQL.Client.Serializer.Newtonsoft;
using Utility;
using Utility.Logger;

namespace PhoneBook.Core.Private
{
    /// <summary>
    /// Members used here but not declared in this class, including httpClient, cts,
    /// uiThreadContext, SynchronizationActionAsync, GetApiRelativeUrl,
    /// GenerateStringServerResponse, DownloadFileAsync and AttachBinary, come from
    /// SynchronizationBase. Every request sent through httpClient carries its default headers, and
    /// the PostAsync call below is tied to the token of cts.
    /// </summary>
    internal class DocumentsSynchronization : SynchronizationBase
    {
        /// <summary>
        /// PostStringResponseAsync treats this status as a revoked authentication certificate, and
        /// Revoke accepts it without throwing. It falls below the 500–599 range, so it gets its own
        /// branch in the error handling.
        /// </summary>
        const int AuthCertRevokedStatusCode = 495;
        /// <summary>
        /// This is the only 5xx code whose response body is forwarded to subscribers, through
        /// TechnicalWorksReceived. HTTP defines it as Service Unavailable.
        /// </summary>
        const int TechnicalWorksStatusCode = 503;

        /// <summary>
        /// All five events are raised through uiThreadContext.Post rather than invoked directly.
        /// Handlers therefore run wherever that context dispatches them, possibly after the
        /// exception has already reached the caller. This event fires only from the 495 branch when
        /// the body carries no usable message.
        /// </summary>
        public event EventHandler ClearDataAndLogoutRequested;
        /// <summary>
        /// The argument is the raw body of a 503 reply, or null when that body starts with
        /// "&lt;html&gt;".
        /// </summary>
        public event EventHandler<string> TechnicalWorksReceived;
        /// <summary>
        /// Raised for status 500 whether or not the body's errors array could be parsed.
        /// </summary>
        public event EventHandler InternalServerErrorReceived;
        /// <summary>
        /// Raised for every 5xx status except 500 and 503, for example 502 or 504.
        /// </summary>
        public event EventHandler ServerUnavailableReceived;
        /// <summary>
        /// Raised when there is no status code at all, or when the code lies outside 500–599 and is
        /// not 495. The final failure of a retried HttpRequestException never reaches this branch.
        /// </summary>
        public event EventHandler ConnectFailed;

        /// <summary>
        /// Set to true in exactly one place, the 495 branch without a server message, and never
        /// cleared inside this class. Callers read it, or reset it, through the public setter.
        /// </summary>
        public bool ReceivedAuthCertRevokedStatusCode { get; set; }

        /// <summary>
        /// Matches any run of whitespace, including newlines and tabs. PostGraphQlRequest uses it
        /// to collapse the indented verbatim query strings into a single line.
        /// </summary>
        private readonly Regex whitespaceRemoveRegex = new Regex(@"\s+");

        /// <summary>
        /// Both values are handed unchanged to the base constructor.
        /// </summary>
        public DocumentsSynchronization(string baseUrl, string apiPrefix) : base(baseUrl, apiPrefix)
        {
        }

        /// <summary>
        /// Reports success immediately, without contacting the server or touching any state.
        /// </summary>
        public override Task<SynchronizationResult> PerformFullSync()
        {
            return Task.FromResult(SynchronizationResult.CreateSuccessful());
        }

        DataManager dataManager => DataManager.Instance;
        /// <summary>
        /// This tag is passed to every LogManager call in this class, so trace and error lines from
        /// the retry and error paths share one tag.
        /// </summary>
        string LogTag => "DocumentsSynchronization";

		/// <summary>
		/// Serializes a GraphQLRequest into an HTTP body with the GraphQL.Client library, then
		/// sends it with this class's own httpClient through PostStringResponseAsync. As a result,
		/// the retry and status-code handling there applies to every GraphQL call built here.
		/// </summary>
		async Task<StringServerResponse> PostGraphQlRequest(GraphQLRequest request)
        {
            // Collapses every whitespace run to one space, so "query(\n    $id: ID!)" becomes
            // "query( $id: ID!)". This writes back into the caller's request object. It also
            // changes whitespace inside any string literal in the query text.
            request.Query = whitespaceRemoveRegex.Replace(request.Query, " ");
			// The library options and serializer are used only to produce the JSON body. The
			// library's own HTTP client is never created, so headers such as the Cookie set by
			// SetCookieHeader come from httpClient.
			var options = new GraphQLHttpClientOptions();
            var httpRequest = await options.PreprocessRequest(request, null);
            var serializer = new NewtonsoftJsonSerializer();
            using HttpRequestMessage httpRequestMessage = httpRequest.ToHttpRequestMessage(options, serializer);
            // The using declaration keeps the message, and with it its Content, alive until this
            // method returns, which is after the awaited post completes. Every GraphQL call shares
            // the URL that GetApiRelativeUrl returns for an empty string.
            return await PostStringResponseAsync(GetApiRelativeUrl(String.Empty), httpRequestMessage.Content);
        }

		/// <summary>
		/// Rebuilds the Cookie default header from a name/value collection. With its single entry
		/// it yields "is_api=1"; entries a=1 and b=2 would give "a=1; b=2".
		/// </summary>
		void SetCookieHeader()
		{
			var nvc = new NameValueCollection();
			nvc.Add("is_api", "1");
            var c = string.Join("; ", nvc.AllKeys.Select(x => x + "=" + nvc[x]));
            // Removing first keeps exactly one Cookie header when this runs again, because Add on
            // HttpHeaders appends another value instead of replacing the existing one.
            httpClient.DefaultRequestHeaders.Remove("Cookie");
            httpClient.DefaultRequestHeaders.Add("Cookie", c);
        }

        /// <summary>
        /// Reads one root field of a GraphQL reply. A present "errors" member throws with all its
        /// messages, an absent field yields default(T), and anything else is converted with
        /// ToObject. Callers that request several root fields in one query call this once per field
        /// on the same reply text, so the JSON is parsed again each time.
        /// </summary>
        T GetObjectFromReply<T>(string json, string path)
        {
            // The cast assumes the reply is a JSON object. An array or scalar reply makes it throw
            // InvalidCastException.
            var o = (JObject)JsonConvert.DeserializeObject(json);
            // Errors take precedence over data: even a partial result is discarded when the errors
            // member exists. The message of each entry is joined with line breaks into one
            // Exception.
            var errors = o["errors"];
            if (errors != null)
            {
                var messages = errors.Values<string>("message");
                throw new Exception(string.Join(Environment.NewLine, messages));
            }
            // When the reply has no "errors" member, it must contain a "data" object. If neither
            // exists, indexing the missing data object throws NullReferenceException.
            var data = o["data"][path];
            // An absent key gives null here, so for reference types the caller receives null and
            // must handle it. GetDocument does this for documentHTMLFiles.
            if (data == null)
                return default;
            var obj = data.ToObject<T>();
            // A field that is present but still converts to null counts as a failure. The whole
            // reply text goes into the exception message.
            if (obj == null)
            {
                throw new Exception($"Failed to deserialize data:\n{json}");
            }
            return obj;
        }

        /// <summary>
        /// Posts content and returns the reply only when EnsureSuccessfullStatusCode accepts it. An
        /// HttpRequestException is retried once after 200 ms. Any other exception, including a
        /// status failure, is classified by status code, raises one of the public events and is
        /// rethrown. Two cases throw a more specific exception instead: status 500 with GraphQL
        /// errors, and status 495 with an API message.
        /// </summary>
        async Task<StringServerResponse> PostStringResponseAsync(string serviceUrl, HttpContent content, bool retryHttpRequestException = true)
        {
            // Declared outside the try so the general catch can inspect the status code and body
            // of a reply that failed the status check.
            StringServerResponse response = null;
            try
            {
                // Every post made through this method uses the token of cts, so cancelling it
                // aborts the post. ConfigureAwait(false) lets the rest of the method run on a pool
                // thread; the events below reach handlers only through uiThreadContext.
                using (HttpResponseMessage responseMessage = await httpClient.PostAsync(serviceUrl, content, cts.Token).ConfigureAwait(false))
                {
                    // The response is wrapped before the status check. If the check throws,
                    // response already holds the code and text the catch block needs.
                    response = await GenerateStringServerResponse(responseMessage);
                    response.EnsureSuccessfullStatusCode();
                    return response;
                }
            }
            catch (HttpRequestException ex)
            {
                // Recursion is bounded because the inner call passes false. A second
                // HttpRequestException is logged and rethrown, so there are at most two attempts.
                // The same HttpContent object is posted both times.
                if (retryHttpRequestException)
                {
                    LogManager.LogTrace(LogTag, "Catched HttpRequestException");
                    // A fixed 200 ms pause comes before the single retry. It is not given
                    // cts.Token, so cancellation does not cut it short.
                    await Task.Delay(200);
                    return await PostStringResponseAsync(serviceUrl, content, false);
                }
                else
                {
                    // A throw inside a catch clause is not caught by the sibling general catch
                    // below, so this final failure raises none of the public events.
                    LogManager.LogError(LogTag, $"HttpRequestException: {ex}");
                    throw;
                }
            }
            catch 
            {
                // response is still null when PostAsync or GenerateStringServerResponse threw, for
                // example on cancellation. statusCodeInt then stays null and control falls to the
                // ConnectFailed branch.
                var statusCode = response?.StatusCode;
                int? statusCodeInt = statusCode != null ? (int)statusCode : null;
                // Covers the whole 5xx range: 503 goes to TechnicalWorksReceived, 500 to
                // InternalServerErrorReceived, and any other code such as 502 to
                // ServerUnavailableReceived.
                if (statusCodeInt != null && statusCodeInt >= 500 && statusCodeInt < 600)
                {
                    if (statusCodeInt == TechnicalWorksStatusCode)
                    {
                        // The body is forwarded as is unless it begins with exactly the lowercase
                        // "<html>". A leading space, a doctype or uppercase tags still send the
                        // markup through.
                        string msg = response.ReceivedText;
                        if (response.ReceivedText.StartsWith("<html>"))
                        {
                            msg = null;
                        }
                        // msg is captured in the closure, so the handler sees the value decided
                        // here even if it runs later on the UI context.
                        uiThreadContext.Post(state =>
                        {
                            TechnicalWorksReceived?.Invoke(this, msg);
                        }, null);
                        // A bare throw rethrows the caught exception with its stack trace, so
                        // callers see the status failure rather than a new exception.
                        throw;
                    }
                    else if (statusCodeInt == 500)
                    {
                        // Stays null unless the 500 body parses as a JSON object with an "errors"
                        // member. For example, {"errors":[{"message":"a"},{"message":"b"}]} yields
                        // a ServerResponseException with "a" and "b" on separate lines, carrying
                        // the response.
                        ServerResponseException errorException = null;
                        try
                        {
                            var json = (JObject)JsonConvert.DeserializeObject(response.ReceivedText);
                            var errors = json["errors"];
                            if (errors != null)
                            {
                                var messages = errors.Values<string>("message");
                                errorException = new ServerResponseException(string.Join(Environment.NewLine, messages), response);
                            }
                        }
                        catch (Exception ex2)
                        {
                            // Parse failures, such as an HTML error page, are only logged.
                            // errorException stays null and the caught exception is rethrown
                            // below.
                            LogManager.LogError(LogTag, $"Couldn't parse errors: {ex2}");
                        }
                        // The internal-error event fires in both cases, before the choice of which
                        // exception to throw.
                        uiThreadContext.Post(state =>
                        {
                            InternalServerErrorReceived?.Invoke(this, EventArgs.Empty);
                        }, null);
                        // When available, the exception carrying the server's own messages and the
                        // response is thrown instead of the generic status exception.
                        if (errorException != null)
                        {
                            throw errorException;
                        }
                        throw;
                    }
                    else
                    {
                        // Covers every remaining 5xx code, so 501, 502, 504 and 599 all raise
                        // ServerUnavailableReceived.
                        uiThreadContext.Post(state =>
                        {
                            ServerUnavailableReceived?.Invoke(this, EventArgs.Empty);
                        }, null);
                        throw;
                    }
                }
                else if (statusCodeInt == AuthCertRevokedStatusCode)
                {
                    // A 495 reply is split in two. A JSON body whose "code" is 2 and whose
                    // "message" is non-empty becomes an Exception495 for the caller; anything else
                    // forces a logout.
                    var text = response.ReceivedText;
                    string apiErrorMessage = null;

                    if (!string.IsNullOrEmpty(text))
                    {
                        try
                        {
                            // Only this code value selects the message path. Any other value, such
                            // as 1, leads to the logout path.
                            int statusCodeToken = 2;
                            var responseJson = JObject.Parse(text);

                            // An explicit int conversion of a missing "code" token throws. The
                            // empty catch below turns that, or malformed JSON, into the logout
                            // path.
                            if ((int)responseJson.SelectToken("code") == statusCodeToken)
                            {
                                apiErrorMessage = (string)responseJson.SelectToken("message");
                            }
                        }
                        catch { }
                    }

                    // An empty message counts as no message, just like null, so
                    // {"code":2,"message":""} still logs the user out.
                    if (!string.IsNullOrEmpty(apiErrorMessage))
                    {
                        // This path neither sets ReceivedAuthCertRevokedStatusCode nor raises any
                        // event. Only the exception informs the caller.
                        throw new Exception495(apiErrorMessage);
                    }
                    else
                    {
                        // The flag is set synchronously before the logout request is posted. Code
                        // that catches the rethrown exception can therefore already see it as
                        // true.
                        ReceivedAuthCertRevokedStatusCode = true;
                        uiThreadContext.Post(state =>
                        {
                            ClearDataAndLogoutRequested?.Invoke(this, EventArgs.Empty);
                        }, null);
                        throw;
                    }
                    
                }
                else
                {
                    // Reached when there is no status code at all, and for every non-5xx code
                    // other than 495, for example 401 or 404.
                    uiThreadContext.Post(state =>
                    {
                        ConnectFailed?.Invoke(this, EventArgs.Empty);
                    }, null);
                    throw;
                }
            }
        }

        /// <summary>
        /// Produces both halves of a query's variable wiring from one name/type collection, in
        /// insertion order. With documentId=ID! and context=ContextInput, the query header is
        /// "$documentId: ID!, $context: ContextInput" and the argument header is "documentId:
        /// $documentId, context: $context". Each key must equal a property name of the request's
        /// Variables object, because GraphQL binds $key to that entry.
        /// </summary>
        string GetHeader(NameValueCollection col, bool isQueryHeader)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < col.Count; i++)
            {
                string key = col.Keys[i];
                // In query mode the value is the GraphQL type. In argument mode the value is
                // ignored and the key is written twice, as the argument name and as the variable
                // reference, so argument and variable names must coincide.
                if (isQueryHeader)
                {
                    sb.Append($"${key}: {col[key]}");
                }
                else
                {
                    sb.Append($"{key}: ${key}");
                }
                // The separator goes only between entries. An empty collection returns an empty
                // string, and a single entry returns it without a comma.
                if (i < col.Count - 1)
                {
                    sb.Append(", ");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Loads csdrList for one document. documentId is always declared as ID!. context is
        /// declared only when given, while the Variables object carries it either way, as null when
        /// absent.
        /// </summary>
        public Task<CsdrList> GetCsdrList(string documentId, DocumentContext context)
        {
            var vars = new NameValueCollection { { "documentId", "ID!" }, };
            // context decides the declaration list: with it the query header becomes "$documentId:
            // ID!, $context: ContextInput", and without it just "$documentId: ID!".
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<CsdrList>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
                    csdrList(__header__) {
                        isActive
                        memberIdInPreview
                        initiatorUser {
                            shortName
                        }
                        description
                        startDate
                        versions {
                            number
                            documentId
                            isLast
                        }
                        groups {
						            title
                            type
                            isInterdepartmental
                            members {
                                id
                                parentId
						                    title
                                number
                                user {
                                    id
                                    shortName
                                }
                                replacementUser {
                                    id
                                    shortName
                                }
                                deadlineDay
                                deadlineDate
                                autoExclusion
                                stopControlDate
                                status
                                startDate
                                decisionDate
                                decisionComment
                                decisionFileList {
                                    name
                                    sourceFileName
                                    mimeType
                                    size
                                    url
                                }
                                decisionRequirement
                                hasDigitalSign
                                mandatorySign
                                hasOwnSignature
                                isCompactPresentation
                                actions
                                isInternal
                            }
                        }
                        forwardRestricted
                    } }",
                    Variables = new { documentId, context }
				};

                // __queryHeader__ becomes the variable declarations inside query(...), and
                // __header__ becomes the argument list of csdrList(...). Neither placeholder is a
                // substring of the other, so the two Replace calls can run in either order.
                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                // The path must match the root field name in the query text, here csdrList;
                // otherwise GetObjectFromReply returns null.
                return GetObjectFromReply<CsdrList>(response.ReceivedText, "csdrList");
            });
        }

        /// <summary>
        /// parentId is declared as a nullable ID, so calling without it sends null.
        /// FolderList.Fragment must define FolderListFragment, because the operation spreads that
        /// name.
        /// </summary>
        public Task<FolderList> GetFolders(string parentId = null)
        {
            return SynchronizationActionAsync<FolderList>(async () =>
            {
                var queryStr = new StringBuilder();
                // The fragment text goes before the operation in one string, and both are sent
                // together as a single GraphQL document.
                queryStr.AppendLine(FolderList.Fragment);
                queryStr.AppendLine(@"
query($parentId: ID) {
    folderList(parentId: $parentId) {
        ...FolderListFragment
    }
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { parentId }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<FolderList>(response.ReceivedText, "folderList");
            });
        }

        /// <summary>
        /// Fetches three root fields in one round trip: folderList, featuresList and
        /// createDocumentParams. $parentId is declared, but no Variables are set, so folderList
        /// receives no value for it.
        /// </summary>
        public Task<(FolderList, CreateDocumentParams)> GetFoldersAndInitialData()
        {
            return SynchronizationActionAsync<(FolderList, CreateDocumentParams)>(async () =>
            {
                var queryStr = new StringBuilder();
                queryStr.AppendLine(FolderList.Fragment);
                queryStr.AppendLine(FeaturesList.Fragment);
                queryStr.AppendLine(@"
query($parentId: ID) {
	folderList(parentId: $parentId) {
		...FolderListFragment
	}

	featuresList {
		...FeaturesListFragment
	}

	createDocumentParams {
		autoFiller
		csdrCategories
		hasRoute
		hasUrgency
	}
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString()
                };
                var response = await PostGraphQlRequest(r);
                var folders = GetObjectFromReply<FolderList>(response.ReceivedText, "folderList");
                var features = GetObjectFromReply<FeaturesList>(response.ReceivedText, "featuresList");
                // Save is called on the features list as a side effect before the tuple is
                // returned. This path therefore needs featuresList to be present in the reply.
                features.Save();
                var cdParams = GetObjectFromReply<CreateDocumentParams>(response.ReceivedText, "createDocumentParams");
                // If createDocumentParams is absent, the second tuple item is null while the
                // folders are still returned.
                return (folders, cdParams);
            });
        }

        /// <summary>
        /// Reads one page of a folder. The reply holds the items in list, together with
        /// nextOffsetKey and hasMore. Only folderId is required; pageSize and offsetKey are
        /// nullable in the declaration.
        /// </summary>
        public Task<DocumentList> GetDocuments(string folderId, int pageSize, string offsetKey)
        {
            return SynchronizationActionAsync<DocumentList>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query($folderId: ID!, $pageSize: Int, $offsetKey: String) {
						documentList(folderId: $folderId, pageSize: $pageSize, offsetKey: $offsetKey) {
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
								context {
									transferRightsUserId
									substitutionUserId
									linkedOrganizationId
								}
								isDsp
                                isPinned
							}
							nextOffsetKey
							hasMore
						}
					}",
                    Variables = new { folderId, pageSize, offsetKey }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<DocumentList>(response.ReceivedText, "documentList");
            });
        }

        /// <summary>
        /// Returns the same page shape as GetDocuments, plus search highlights, hints and tags,
        /// read from documentListFiltered. Every declared variable except context is always
        /// present, even when null. context is added last, so it appears at the end of both
        /// headers.
        /// </summary>
        public Task<DocumentList> SearchDocuments(string folderId, int pageSize, string offsetKey, SearchFilter filter, DocumentContext context)
        {
            // Declared types must match the server schema. Here folderId is a nullable ID, unlike
            // the ID! that GetDocuments requires.
            var vars = new NameValueCollection { { "folderId", "ID" }, { "pageSize", "Int" }, { "offsetKey", "String" }, { "filter", "SearchFilter" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<DocumentList>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
						documentListFiltered(__header__) {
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
								searchResultHighlight {
									contentKey
									keywords {
										keyword
										itemId
									}
								}
								searchResultHint
								isCentralizedControl
								consideration {
									date
									result
								}
								context {
									transferRightsUserId
									substitutionUserId
									linkedOrganizationId
								}
								isDsp
								isPinned
								tags {
									id
									color
									backgroundColor
									name
								}
							}
							nextOffsetKey
							hasMore
						}
					}",
                    Variables = new { folderId, pageSize, offsetKey, filter, context }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<DocumentList>(response.ReceivedText, "documentListFiltered");
            });
        }

        /// <summary>
        /// Requests the document and its HTML files in one round trip. The $id variable feeds both
        /// the document root field and documentHTMLFiles(documentId: $id), so id is always declared
        /// as ID!. organizerExecutionTreeOrderId is declared only when non-empty, and context only
        /// when non-null.
        /// </summary>
        public Task<FullDocument> GetDocument(string id, string organizerExecutionTreeOrderId, DocumentContext context)
        {
            var vars = new NameValueCollection { { "id", "ID!" } };
            // An empty string is treated like null here, so "" is not declared even though the
            // Variables object still carries it.
            if (!String.IsNullOrEmpty(organizerExecutionTreeOrderId))
            {
                vars.Add("organizerExecutionTreeOrderId", "ID");
            }
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }

            return SynchronizationActionAsync<FullDocument>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
                    document(__header__) {
                       id
                       globalId
                       pageCount
                       isCsdr
                       hasChildren
                       hasContent
					   contentSwitchMode
                       number
                       regDate
                       authorList {
                           user {
                               shortName
                               organization {
                                   name
                               }
                           }
                       }
                       recipientList {
                           user {
                               shortName
                               organization {
                                   name
                               }
                           }
                       }
                       executorUser {
                           shortName
                           organization {
                               name
                           }
                       }
                       creatorUser {
                           shortName
                           organization {
                               name
                           }
                       }
                       shortContent
                       category
                       categoryName
                       documentKind
                       actions
                       citizenAppeal {
                           dateOfReceipt
                           dateOfApplication
                           ogAuthorsList {
                               name
                               type {
                                   id
                                   name
                               }
                               isAuthor
                               isSubject
                               city
                               address
                               phone
                               email
                               socialGroup {
                                   id
                                   name
                               }
                               privilegedGroup {
                                   id
                                   name
                               }
                           }
                           ogQuestionsList {
                               id
                               number
                               kind {
                                   id
                                   name
                               }
                               category
                               causeOfDiscontent {
                                   id
                                   name
                               }
                               typeOfKind {
                                   id
                                   name
                               }
                               ogObjectRef {
                                   id
                                   name
                               }
                               theme {
                                   id
                                   name
                               }
                               annotation
                               typeReplication
                               ogQuestionObject {
                                   id
                                   name
                                   address
                                   group {
                                       name
                                   }
                               }
                           }
                       }
                       coveringLetterList {
                           signUser {
                              shortName
                              organization {
                                  name
                              }
                           }
                       }
                       linkedDocuments {
                           id
                           number
                           regDate
                           context {
                               linkedOrganizationId
                           }
                       }
                       linkedDocumentsOfMyOrg {
                           id
                           number
                           regDate
                           context {
                               linkedOrganizationId
                           }
                       }
                       permissions {
                           fieldName
                           permission
                           value
                           description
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
					   organizerExecutionTree {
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
					   }
                       folders {
                           id
                           name
                       }
                    }

					documentHTMLFiles(documentId: $id) {
						list {
							name
							sourceFileName
							mimeType
							size
							url
						}
					}
					}",
                    Variables = new { id, organizerExecutionTreeOrderId, context }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
				var document = GetObjectFromReply<FullDocument>(response.ReceivedText, "document");
				var htmlFiles = GetObjectFromReply<SimpleList<HtmlFile>>(response.ReceivedText, "documentHTMLFiles");
				// HtmlFiles is never left null: a missing documentHTMLFiles field or a null list
				// yields an empty list.
				document.HtmlFiles = htmlFiles?.List ?? new List<HtmlFile>();
				return document;
            });
        }

        /// <summary>
        /// Pages are addressed by pageSize and a numeric offset, unlike the key-based document
        /// lists. Both are declared as nullable Int, while documentId is required and context is
        /// added only when non-null.
        /// </summary>
        public Task<List<DocumentPage>> GetDocumentPages(string documentId, int pageSize, int offset, DocumentContext context)
        {
            var vars = new NameValueCollection { { "documentId", "ID!" }, { "pageSize", "Int" }, { "offset", "Int" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<List<DocumentPage>>(async () =>
            {
                var queryStr = new StringBuilder();
                // DocumentPage.Fragment must define DocumentPageFragment, which the operation
                // spreads directly under documentPages.
                queryStr.AppendLine(DocumentPage.Fragment);
                queryStr.AppendLine(@"query(__queryHeader__) {
documentPages(__header__)
{
	...DocumentPageFragment
} }");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { documentId, pageSize, offset, context }
				};
                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                // The reply is deserialized as a SimpleList wrapper and explicitly converted to
                // List<DocumentPage>. Most list results below follow the same wrapper-then-cast
                // pattern; csdrRouteList and organizerSummary are read as plain lists instead.
                return (List<DocumentPage>)GetObjectFromReply<SimpleList<DocumentPage>>(response.ReceivedText, "documentPages");
            });
        }

        /// <summary>
        /// Loads every resolution of a document in a single query, with their orders, executors,
        /// recurring-control periods and references. context is the only optional declaration.
        /// </summary>
        public Task<List<Resolution>> GetResolutions(string documentId, DocumentContext context)
        {
            var vars = new NameValueCollection { { "documentId", "ID!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<List<Resolution>>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
                    resolutionList(__header__) {
                        list {
						    id
						    number
						    date
						    type
						    authorUser {
							    id
							    shortName
						    }
						    behalfUser {
							    id
							    shortName
						    }
						    description
						    parentId
						    isForMyConsideration
						    orders {
							    id
							    number
							    text
							    isPrivate
							    executors {
							        id
							        user {
									    id
							            shortName
							        }
							        execDate
								    execFlag
							        isControl
								    isCentralizedControl
							        isResp
							        isPlus
								    unsetControl
								    action {
									    id
									    type
									    stopDate
								    }
								    displaySettings {
									    name
									    value
									    description
								    }
								    recurrentControl {
										periodType
										periodOffset
										iterations
										lastDate
										periods {
											n
											isCurrent
											execDate
										}
									}
							    }
							    ogQuestion {
							        id
							        number
                                    theme {
                                        id
                                        name
                                    }
							    }
								curatorUser {
									id
									shortName
								}
								reference {
									order {
										id
										number
										text
										executors {
											id
											user {
												id
												shortName
											}
											execDate
											isControl
											isCentralizedControl
											isResp
											isPlus
											unsetControl
										}
									}
									resolutionNumber
									resolutionDate
								}
								addition
								isHidden
								group {
									id
									number
								}
							}
							actions
							displaySettings {
							    name
							    value
							    description
							}
							executionDocuments {
								id
								number
								regDate
							}
						}
                    } }",
                    Variables = new { documentId, context }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return (List<Resolution>)GetObjectFromReply<SimpleList<Resolution>>(response.ReceivedText, "resolutionList");
            });
        }

        /// <summary>
        /// id, parentId and type are always declared as nullable, and documentId is required.
        /// action is declared only when it differs from DocumentAction.Unknown, and context only
        /// when non-null. The Variables object always includes action, so Unknown is serialized
        /// even when the query does not declare it.
        /// </summary>
        public Task<Resolution> GetResolution(string id, string parentId, ResolutionType? type, string documentId, DocumentContext context, DocumentAction action = DocumentAction.Unknown)
        {
            var vars = new NameValueCollection { { "id", "ID" }, { "parentId", "ID" }, { "type", "ResolutionTypeEnum" }, { "documentId", "ID!" } };
            if (action != DocumentAction.Unknown)
            {
                vars.Add("action", "ResolutionActionEnum");
            }
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<Resolution>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
                    resolution(__header__) {
                        id
						number
						date
						type
						authorUser {
							id
						    shortName
						}
						behalfUser {
							id
						    shortName
						}
						description
						parentId
						isForMyConsideration
						orders {
						    id
						    number
						    text
						    executors {
						        id
						        user {
									id
						            shortName
						        }
						        execDate
							    execFlag
						        isControl
								isCentralizedControl
						        isResp
						        isPlus
							    unsetControl
							    action {
									id
									type
									stopDate
								}
							    recurrentControl {
									periodType
									periodOffset
									iterations
									lastDate
									periods {
										n
										isCurrent
										execDate
									}
								}
							}
							ogQuestion {
								id
								number
								kind {
									id
									name
								}
								theme {
									id
									name
								}
							}
							curatorUser {
								id
								shortName
							}
							reference {
								order {
									id
									number
									text
									executors {
										id
										user {
											id
											shortName
										}
										execDate
										isControl
										isCentralizedControl
										isResp
										isPlus
										unsetControl
									}
								}
								resolutionNumber
								resolutionDate
							}
							addition
							group {
								id
								number
							}
						}
						actions
						permissions {
							fieldName
							permission
							value
							description
						}
                    } }",
                    Variables = new { id, parentId, type, documentId, context, action }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Resolution>(response.ReceivedText, "resolution");
            });
        }

        /// <summary>
        /// Asks the server for the items to sign for a decision; each item has key, data and
        /// isHash. CsdrMakeDecision takes the same UserDecision type under the same
        /// CsdrDecisionInput! declaration.
        /// </summary>
        public Task<List<DigitalSignInput>> GetCsdrDecisionSignData(UserDecision data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "CsdrDecisionInput!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<List<DigitalSignInput>>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
						csdrDecisionSignData(__header__) {
						    list {
								key
								data
								isHash
							}
						}
                    }",
                    Variables = new { data, context }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return (List<DigitalSignInput>)GetObjectFromReply<SimpleList<DigitalSignInput>>(response.ReceivedText, "csdrDecisionSignData");
            });
        }

        /// <summary>
        /// The mutation counterpart of GetCsdrDecisionSignData. The result type Simple is inferred
        /// from the lambda, and status, error and action come back from the server.
        /// </summary>
        public Task<Simple> CsdrMakeDecision(UserDecision data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "CsdrDecisionInput!" } };
            if ((context != null))
            {
                vars.Add("context", "ContextInput");
            }

            return SynchronizationActionAsync(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"mutation(__queryHeader__) {
						csdrMakeDecision(__header__) {
							status
							error
							action
    					}
					}",
                    Variables = new { data, context }
				};
                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "csdrMakeDecision");
            });
        }

        /// <summary>
        /// Requests the same sign-data shape for an execution mark. SaveExecutionMark declares the
        /// same ExecutionMarkInput! type.
        /// </summary>
        public Task<List<DigitalSignInput>> GetExecutionMarkSignData(ExecutionMarkInput data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "ExecutionMarkInput!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }

			return SynchronizationActionAsync<List<DigitalSignInput>>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
						executionMarkSignData(__header__) {
						    list {
								key
								data
								isHash
							}
						}
                    }",
                    Variables = new { data, context }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return (List<DigitalSignInput>)GetObjectFromReply<SimpleList<DigitalSignInput>>(response.ReceivedText, "executionMarkSignData");
            });
        }

        /// <summary>
        /// Declarations follow the usual pattern: data is required, and context is added only when
        /// non-null.
        /// </summary>
        public Task<Simple> SaveExecutionMark(ExecutionMarkInput data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "ExecutionMarkInput!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<Simple>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"mutation(__queryHeader__) {
					    saveExecutionMark(__header__) {
					        status
					        error
					        action
					    }
					}",
                    Variables = new { data, context }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "saveExecutionMark");
            });
        }

        /// <summary>
        /// Unlike its neighbours, this method builds the request and fills both headers before
        /// SynchronizationActionAsync runs. GetHeader therefore executes synchronously at call
        /// time, and the lambda only posts and parses.
        /// </summary>
        public Task<List<DigitalSignInput>> ResolutionSignData(ResolutionInput data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "ResolutionInput!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            var r = new GraphQLRequest
            {
                Query = @"query(__queryHeader__) {
					    resolutionSignData(__header__) {
						   list {
								key
								data
								isHash
							}
					    }
					}",
                Variables = new { data, context }
            };

            r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
            r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

			return SynchronizationActionAsync<List<DigitalSignInput>>(async () =>
            {
                var response = await PostGraphQlRequest(r);
                return (List<DigitalSignInput>)GetObjectFromReply<SimpleList<DigitalSignInput>>(response.ReceivedText, "resolutionSignData");
            });
        }

        /// <summary>
        /// Saves a resolution with the same ResolutionInput! shape that ResolutionSignData uses for
        /// the sign data.
        /// </summary>
        public Task<Simple> SaveResolution(ResolutionInput data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "ResolutionInput!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
			return SynchronizationActionAsync<Simple>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"mutation(__queryHeader__) {
						saveResolution(__header__) {
					        status
					        error
							action
					    }
					}",
                    Variables = new { data, context }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "saveResolution");
            });
        }

        /// <summary>
        /// Like SaveResolution, but adds projectId. It is always declared as a nullable ID, so a
        /// null projectId is sent explicitly.
        /// </summary>
        public Task<Simple> ApproveResolution(ResolutionInput data, string projectId, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "ResolutionInput!" }, { "projectId", "ID" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
			return SynchronizationActionAsync<Simple>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"mutation(__queryHeader__) {
						approveResolution(__header__) {
					        status
					        error
							action
					    }
					}",
                    Variables = new { data, projectId, context }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "approveResolution");
            });
        }

        /// <summary>
        /// Uses GraphQL's anonymous query shorthand, a bare {...}, because no variables are needed.
        /// Both lists come from one reply, which is parsed once per field.
        /// </summary>
        public Task<(List<TransferRightsUser>, List<Reference>)> GetTransferRights()
        {
            return SynchronizationActionAsync<(List<TransferRightsUser>, List<Reference>)>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"{
					transferRightsUserList {
						list {
							id
							user {
								id
								fullName
								shortName
							}
							counters {
								all
								new
							}
							context {
								transferRightsUserId
								substitutionUserId
								linkedOrganizationId
							}
						}
					}

					transferRightsFolderList {
					    list {
					      id
					      name
					    }
					}
				}"
				};
                var response = await PostGraphQlRequest(r);
                List<TransferRightsUser> users = (List<TransferRightsUser>)GetObjectFromReply<SimpleList<TransferRightsUser>>(response.ReceivedText, "transferRightsUserList");
                var folders = (List<Reference>)GetObjectFromReply<SimpleList<Reference>>(response.ReceivedText, "transferRightsFolderList");
                return (users, folders);
            });
        }

        /// <summary>
        /// Copies every search option out of searchParams up front, so later changes to that object
        /// do not affect the request. The null check throws before any work is scheduled.
        /// searchTrustees is never sent; it only chooses which user fragment is prepended.
        /// </summary>
        public Task<SearchUser> SearchUser(SearchUserParams searchParams)
        {
            if (searchParams == null) throw new ArgumentNullException(nameof(searchParams));

            string searchString = searchParams.Query,
                blacklistForUserId = searchParams.BlacklistForUserId;
            int pageNumber = searchParams.PageNumber;
            bool isFired = searchParams.IsFired;
            bool onlyConnected = searchParams.OnlyConnected;
            bool withJoinAgreementGroup = searchParams.WithJoinAgreementGroup;
            bool onlyCurrentOrg = searchParams.OnlyCurrentOrg;
            SearchUserSortType sortType = searchParams.SortType;
            DocumentContext context = searchParams.Context;
            bool searchTrustees = searchParams.SearchTrustees, forSending = searchParams.ForSending;

            var vars = new NameValueCollection {
                { "searchString", "String!" }, { "pageNumber", "Int" }, { "isFired", "Boolean" }, { "onlyConnected", "Boolean" },
                { "withJoinAgreementGroup", "Boolean" }, { "onlyCurrentOrg", "Boolean" }, { "sortType", "SearchUserSortTypeEnum" }, {"forSending", "Boolean"}
			};
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            // blacklistForUserId is declared only when non-null, and context follows the usual
            // non-null rule. Both still appear in Variables.
            if (blacklistForUserId != null)
            {
                vars.Add("blacklistForUserId", "ID");
            }
            // Both headers are computed eagerly here, outside the lambda, and reused as plain
            // strings in the Replace calls.
            string queryHeader = GetHeader(vars, true), header = GetHeader(vars, false);

            return SynchronizationActionAsync<SearchUser>(async () =>
            {
                var queryStr = new StringBuilder();
                // Both fragment texts must declare a fragment named ShortUserFragment, because the
                // operation spreads that name whichever text is prepended.
                if (searchTrustees)
                {
                    queryStr.AppendLine(DocumentUser.ShortUserWithTrusteesFragment);
                }
                else
                {
                    queryStr.AppendLine(DocumentUser.ShortUserFragment);
                }
                queryStr.AppendLine(@"
query(__queryHeader__) {
	searchUser(__header__) {
		list {
			user {
				...ShortUserFragment
			}
			joinAgreementGroup {
				id
				name
				users {
					id
					shortName
					fullName
					organization {
						name
					}
				}
			}
			disabled
		}
		hasMore
	}
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { searchString, pageNumber, isFired, onlyConnected, withJoinAgreementGroup, onlyCurrentOrg, sortType, forSending, context, blacklistForUserId }
                };
                r.Query = r.Query.Replace("__queryHeader__", queryHeader);
				r.Query = r.Query.Replace("__header__", header);

				var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<SearchUser>(response.ReceivedText, "searchUser");
            });
        }

        /// <summary>
        /// Downloads through DownloadFileAsync with the caller's token and progress, then checks
        /// the result. A zero-byte file is deleted and FileNotFoundException is thrown, so a
        /// completed task means the file exists and is not empty.
        /// </summary>
        public Task DownloadFile(string localFilePath, string remoteFilePath, CancellationToken ct, IProgress<double> progress = null)
        {
            return SynchronizationActionAsync<object>(async () =>
            {
                await DownloadFileAsync(remoteFilePath, localFilePath, ct, progress);
                FileInfo fileInfo = new FileInfo(localFilePath);
                if (fileInfo.Length == 0)
                {
                    System.IO.File.Delete(localFilePath);
                    throw new FileNotFoundException();
                }
                // null is returned only to satisfy the generic SynchronizationActionAsync<object>;
                // the public Task carries no result.
                return null;
            });
        }

        /// <summary>
        /// The parameter order is reversed: this overload takes the remote path first, while the
        /// other takes the local path first. It calls DownloadFileAsync directly with cts.Token,
        /// skipping SynchronizationActionAsync and the empty-file check.
        /// </summary>
        public Task DownloadFile(string remoteFilePath, string localFilePath)
        {
            return DownloadFileAsync(remoteFilePath, localFilePath, cts.Token);
        }

        /// <summary>
        /// Public entry point for SetCookieHeader. It changes the default headers of the shared
        /// httpClient, so it affects every later request on that client, including the GET in
        /// Revoke.
        /// </summary>
        public void SetAuthData()
        {
            SetCookieHeader();
        }

        /// <summary>
        /// The mutation names its variable $vars, so the Variables&lt;string&gt; wrapper has to
        /// serialize the token under that key. The token is declared String!, so the declared
        /// non-null type rejects a null token.
        /// </summary>
        public Task<Simple> SendPushToken(string token)
        {
            return SynchronizationActionAsync(async () =>
            {
                var variables = new Variables<string>(token);
                var r = new GraphQLRequest(
                    query: @"mutation($vars: String!) {
    setApplicationToken(token: $vars) {
        status
        error
        action
    }
}",
                    variables: variables);
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "setApplicationToken");
            });
                
        }

        /// <summary>
        /// Uses the same request shape as SendPushToken, differing only in the mutation field
        /// sendPushForBadgeCounter.
        /// </summary>
        public Task<Simple> SendPushForBadgeCounter(string token)
        {
            return SynchronizationActionAsync(async () =>
            {
                var variables = new Variables<string>(token);
                var r = new GraphQLRequest(
                    query: @"mutation($vars: String!) {
    sendPushForBadgeCounter(token: $vars) {
        status
        error
        action
    }
}",
                    variables: variables);
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "sendPushForBadgeCounter");
            });

        }

        /// <summary>
        /// Mirrors SearchUser without a search string. type is required, pageNumber is optional,
        /// and searchTrustees again only selects the prepended fragment, which must define
        /// ShortUserFragment.
        /// </summary>
        public Task<SearchUser> QuickUserList(QuickUserList type, int pageNumber, DocumentContext context, bool searchTrustees)
        {
            var vars = new NameValueCollection { { "type", "QuickUserList!" }, { "pageNumber", "Int" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }

            return SynchronizationActionAsync<SearchUser>(async () =>
            {
                var queryStr = new StringBuilder();
                if (searchTrustees)
                {
                    queryStr.AppendLine(DocumentUser.ShortUserWithTrusteesFragment);
                }
                else
                {
                    queryStr.AppendLine(DocumentUser.ShortUserFragment);
                }
                queryStr.AppendLine(@"
query(__queryHeader__) {
	quickUserList(__header__) {
		list {
			user {
				...ShortUserFragment
			}
		}
		hasMore
	}
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { type, pageNumber, context }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<SearchUser>(response.ReceivedText, "quickUserList");
            });
        }

        /// <summary>
        /// An anonymous query with no variables; the three counters come back in one object.
        /// </summary>
        public Task<Counters> GetCounters()
        {
            return SynchronizationActionAsync<Counters>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"{
                    counters {
						allUnreadDocuments
						allUnreadOrders
						badge
                    }
                }"
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Counters>(response.ReceivedText, "counters");
            });
        }

        /// <summary>
        /// type is required, matching the TextTemplateTypeEnum! declaration. Each template carries
        /// parentId and category alongside its title and text.
        /// </summary>
        public Task<List<TextTemplate>> GetTextTemplateList(TextTemplateType type)
        {
            return SynchronizationActionAsync<List<TextTemplate>>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($type: TextTemplateTypeEnum!) {
                    textTemplateList(type: $type) {
                        list {
                            id
							category
							parentId
							title
							text
                        }
                    } }",
                    Variables = new { type }
                };
                var response = await PostGraphQlRequest(r);
                return (List<TextTemplate>)GetObjectFromReply<SimpleList<TextTemplate>>(response.ReceivedText, "textTemplateList");
            });
        }

        /// <summary>
        /// Paged by pageSize and pageNumber, with hasMore in the reply. referenceOrderId is
        /// optional and documentId is required.
        /// </summary>
        public Task<ResolutionOrderReferenceReply> GetResolutionOrderReferenceList(string documentId, string referenceOrderId, int pageSize, int pageNumber, DocumentContext context)
        {
			var vars = new NameValueCollection() { { "documentId", "ID!" }, { "referenceOrderId", "ID" }, { "pageSize", "Int" }, { "pageNumber", "Int" } };

			if (context != null)
			{
				vars.Add("context", "ContextInput");
			}
            return SynchronizationActionAsync<ResolutionOrderReferenceReply>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query(__queryHeader__) {
						resolutionOrderReferenceList(__header__) {
							list {
								order {
									id
									number
									text
									executors {
										id
										user {
											id
											shortName
										}
										execDate
										isControl
										isCentralizedControl
										isResp
										isPlus
										unsetControl
										action {
											id
											type
											stopDate
										}
									}
									curatorUser {
										id
										shortName
									}
									addition
								}
								title
								resolutionNumber
								resolutionDate
							}
							hasMore
						}
					}",
                    Variables = new { documentId, referenceOrderId, pageSize, pageNumber, context }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
				r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

				var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<ResolutionOrderReferenceReply>(response.ReceivedText, "resolutionOrderReferenceList");
            });
        }

        /// <summary>
        /// Takes no arguments. The server's result comes back in the usual status, error and action
        /// fields. This method changes no local state, including the Cookie header.
        /// </summary>
        public Task<Simple> LogOut()
        {
            return SynchronizationActionAsync(async () =>
            {
                var r = new GraphQLRequest(
                    query: @"mutation {
    logout {
        status
        error
        action
    }
}");
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "logout");
            });

        }

        /// <summary>
        /// id is optional and declared as a nullable ID, so calling without it sends null.
        /// </summary>
        public Task<DocumentUser> GetUser(string id = null)
        {
            return SynchronizationActionAsync(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($id: ID) {
                    user(id: $id) {
                        id
                        shortName
                        fullName
                        photoUrl
                        originalPhotoUrl
                        organization {
							id
							name
						}
						department {
							id
							name
						}
                    } }",
                    Variables = new { id }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<DocumentUser>(response.ReceivedText, "user");
            });
        }

        /// <summary>
        /// A plain GET outside the GraphQL pipeline, with no retry, no events and no
        /// SynchronizationActionAsync. A 495 reply counts as success; any other non-success status
        /// makes EnsureSuccessStatusCode throw HttpRequestException.
        /// </summary>
        public async Task Revoke(string revokeUri)
        {
            var request = await httpClient.GetAsync(revokeUri);
            if (request.StatusCode != (HttpStatusCode)AuthCertRevokedStatusCode)
            {
                request.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Returns per-field permissions for a resolution. Unlike in GetResolution, type is a
        /// non-nullable parameter here, and id may be null.
        /// </summary>
        public Task<List<FieldPermission>> ResolutionFieldPermission(string id, string documentId, ResolutionType type, DocumentContext context)
        {
            var vars = new NameValueCollection { { "id", "ID" }, { "documentId", "ID!" }, { "type", "ResolutionTypeEnum" } };

            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<List<FieldPermission>>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query(__queryHeader__) {
                    resolutionFieldPermission(__header__) {
                        list {
							fieldName
							permission
							value
							description
						}
                    } }",
                    Variables = new { id, documentId, type, context }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return (List<FieldPermission>)GetObjectFromReply<SimpleList<FieldPermission>>(response.ReceivedText, "resolutionFieldPermission");
            });
        }

        /// <summary>
        /// The root field is a scalar, so T is string and GetObjectFromReply converts the token
        /// directly. An absent field gives null.
        /// </summary>
        public Task<string> GetDocumentId(string globalId)
        {
            return SynchronizationActionAsync(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($globalId: ID!) {
                     documentId(globalId: $globalId)
                    }",
                    Variables = new { globalId }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<string>(response.ReceivedText, "documentId");
            });
        }

		/// <summary>
		/// Unlike the push token, the certificate data is declared as a nullable String, so null is
		/// passed through to the server.
		/// </summary>
		public Task<Simple> BindCertificate(string certificateData)
        {
			return SynchronizationActionAsync(async () =>
            {
				var variables = new Variables<string>(certificateData);
				var r = new GraphQLRequest(
                    query: @"mutation($vars: String) {
    bindCertificate(certificateData: $vars) {
        status
        error
        action
    }
}",
                    variables: variables);

				var response = await PostGraphQlRequest(r);
				return GetObjectFromReply<Simple>(response.ReceivedText, "bindCertificate");
			});
		}

        /// <summary>
        /// Has the same Save side effect as GetFoldersAndInitialData; both paths call Save on
        /// whatever featuresList the server returned.
        /// </summary>
        public Task<FeaturesList> GetFeaturesList()
        {
            return SynchronizationActionAsync<FeaturesList>(async () =>
            {
                var queryStr = new StringBuilder();
                queryStr.AppendLine(FeaturesList.Fragment);
                queryStr.AppendLine(@"
query {
	featuresList {
		...FeaturesListFragment
	}
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                };
                var response = await PostGraphQlRequest(r);
                var features = GetObjectFromReply<FeaturesList>(response.ReceivedText, "featuresList");
                features.Save();
                return features;
            });
        }

        /// <summary>
        /// Dates are passed exactly as given, so their format is the caller's responsibility.
        /// GetDailyStats, by contrast, formats DateTime values itself.
        /// </summary>
        public Task<List<CalendarDataItem>> DocumentsCountCalendar(string folderId, string dateFrom, string dateTo)
        {
            return SynchronizationActionAsync<List<CalendarDataItem>>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($folderId: ID!, $dateFrom: String!, $dateTo: String!) {
                     documentsCountCalendar(folderId: $folderId, dateFrom: $dateFrom, dateTo: $dateTo) {
                         list {
                             date
                             count
                         }
                     }
                    }",
                    Variables = new { folderId, dateFrom, dateTo }
                };
                var response = await PostGraphQlRequest(r);
                return (List<CalendarDataItem>)GetObjectFromReply<SimpleList<CalendarDataItem>>(response.ReceivedText, "documentsCountCalendar");
            });
        }

        /// <summary>
        /// This query and the mutation in SendPushSettings share the root field name pushSettings,
        /// so both read the reply at the same path.
        /// </summary>
        public Task<PushSettings> GetPushSettings()
        {
            return SynchronizationActionAsync<PushSettings>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query {
						pushSettings {
							documentsEnabled
							textFilter
							textFolders {
								type
								enabled
							}
						}}"
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<PushSettings>(response.ReceivedText, "pushSettings");
            });
        }

        /// <summary>
        /// reset and settings are both nullable in the declaration. The server returns the
        /// resulting settings in the same shape as GetPushSettings.
        /// </summary>
        public Task<PushSettings> SendPushSettings(bool reset, PushSettings settings)
        {
            return SynchronizationActionAsync<PushSettings>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"mutation($reset: Boolean, $settings: PushSettingsInput) {
					pushSettings(reset: $reset, settings: $settings) {
						documentsEnabled
						textFilter
						textFolders {
							type
							enabled
						}
					}}",
                    Variables = new { reset, settings }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<PushSettings>(response.ReceivedText, "pushSettings");
            });
        }

        /// <summary>
        /// parentId and author are optional IDs, and documentId is required. Only id, number and
        /// the theme name are requested.
        /// </summary>
        public Task<List<OgQuestion>> OgQuestionList(string parentId, string documentId, string author)
        {
            return SynchronizationActionAsync<List<OgQuestion>>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($parentId: ID, $documentId: ID!, $author: ID) {
						ogQuestionList(parentId: $parentId, documentId: $documentId, author: $author) {
							list {
                                id
                                number
                                theme {
                                   name
                               }
							}
						}}",
                    Variables = new { parentId, documentId, author }
                };
                var response = await PostGraphQlRequest(r);
                return (List<OgQuestion>)GetObjectFromReply<SimpleList<OgQuestion>>(response.ReceivedText, "ogQuestionList");
            });
        }

        /// <summary>
        /// Formats both dates with a custom year-month-day pattern and drops the time of day.
        /// ToString without a culture argument uses the current culture's calendar. The variables
        /// dateFromString and dateToString are mapped onto the dateFrom and dateTo arguments inside
        /// the query.
        /// </summary>
        public Task<List<DailyStats>> GetDailyStats(DateTime dateFrom, DateTime dateTo)
        {
            string dateFromString = dateFrom.ToString("yyyy-MM-dd");
            string dateToString = dateTo.ToString("yyyy-MM-dd");
            return SynchronizationActionAsync<List<DailyStats>>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($dateFromString: String!, $dateToString: String!) {
						organizerSummary(dateFrom: $dateFromString, dateTo: $dateToString) {
							date
							onControlOrderCount
							offControlOrderCount
							deadlineDocumentCount
						}
					}",
                    Variables = new { dateFromString, dateToString }
                };
                var response = await PostGraphQlRequest(r);
                // organizerSummary is read as a plain JSON array, so List<DailyStats> is
                // deserialized directly instead of through SimpleList.
                return GetObjectFromReply<List<DailyStats>>(response.ReceivedText, "organizerSummary");
            });
        }

        /// <summary>
        /// The date is formatted inside the lambda with the same year-month-day pattern as
        /// GetDailyStats. DocumentList.OrganizerFragment must define OrganizerDocumentListFragment,
        /// which shapes the page.
        /// </summary>
        public Task<DocumentList> GetOrganizerDeadlineDocuments(DateTime date, int pageSize, string offsetKey)
        {
            return SynchronizationActionAsync<DocumentList>(async () =>
            {
                var dateString = date.ToString("yyyy-MM-dd");
                var queryStr = new StringBuilder();
                queryStr.AppendLine(DocumentList.OrganizerFragment);
                queryStr.AppendLine(@"
query($dateString: String!, $pageSize: Int, $offsetKey: String) {
	organizerDeadlineDocumentList(date: $dateString, pageSize: $pageSize, offsetKey: $offsetKey) {
		...OrganizerDocumentListFragment
	}
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { dateString, pageSize, offsetKey }
				};
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<DocumentList>(response.ReceivedText, "organizerDeadlineDocumentList");
            });
        }

        /// <summary>
        /// isAuthor and isControl are nullable booleans and are sent as given, including null.
        /// Paging uses pageSize and offsetKey, as in GetDocuments.
        /// </summary>
        public Task<DocumentList> GetOrganizerControlDocumentList(bool? isAuthor, bool? isControl, DateTime date, int pageSize, string offsetKey)
        {
            return SynchronizationActionAsync<DocumentList>(async () =>
            {
                var dateString = date.ToString("yyyy-MM-dd");
                var queryStr = new StringBuilder();
                queryStr.AppendLine(DocumentList.OrganizerFragment);
                queryStr.AppendLine(@"
query($isAuthor:Boolean, $isControl: Boolean, $dateString: String!, $pageSize: Int, $offsetKey: String) {
	organizerControlDocumentList(isAuthor: $isAuthor, isControl: $isControl, date: $dateString, pageSize: $pageSize, offsetKey: $offsetKey) {
		...OrganizerDocumentListFragment
	}
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { isAuthor , isControl, dateString, pageSize, offsetKey }
				};
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<DocumentList>(response.ReceivedText, "organizerControlDocumentList");
            });
        }

        /// Возвращает документы "На контроле" для типов IncomingTab и OutgoingTab
        public Task<(DocumentList, DocumentList)> GetOrganizerControlDocumentList(bool? isControl, DateTime date, int pageSize)
        {
            // Runs the same field twice in one request, under the aliases incomingDocumentList
            // (isAuthor false) and outgoingDocumentList (isAuthor true). Aliases are needed
            // because one root field cannot appear twice with different arguments under the same
            // response name. offsetKey is fixed to null in the query text, so no continuation key
            // can be passed.
            return SynchronizationActionAsync<(DocumentList, DocumentList)>(async () =>
            {
                var dateString = date.ToString("yyyy-MM-dd");
                var queryStr = new StringBuilder();
                queryStr.AppendLine(DocumentList.OrganizerFragment);
                queryStr.AppendLine(@"
query($isControl: Boolean, $dateString: String!, $pageSize: Int) {
	incomingDocumentList:organizerControlDocumentList(isAuthor: false, isControl: $isControl, date: $dateString, pageSize: $pageSize, offsetKey: null) {
		...OrganizerDocumentListFragment
	}
	outgoingDocumentList:organizerControlDocumentList(isAuthor: true, isControl: $isControl, date: $dateString, pageSize: $pageSize, offsetKey: null) {
		...OrganizerDocumentListFragment
	}
}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { isControl, dateString, pageSize }
				};
                var response = await PostGraphQlRequest(r);
                // Each alias is read as its own path under data, so the alias names in the query
                // and here must stay in sync.
                var incomingDocumentList = GetObjectFromReply<DocumentList>(response.ReceivedText, "incomingDocumentList");
                var outgoingDocumentList = GetObjectFromReply<DocumentList>(response.ReceivedText, "outgoingDocumentList");
                return (incomingDocumentList, outgoingDocumentList);
            });
        }

        /// <summary>
        /// Posts the file with AttachBinary to the relative URL "mont/upload". It returns the
        /// "filename" property of the JSON reply, or null when that property is missing.
        /// </summary>
        public async Task<string> UploadFile(string filePath, string fileName)
        {
            string url = "mont/upload";
            var resultJson = await AttachBinary(filePath, url, fileName);
            // The reply must be a JSON object; JObject.Parse throws on non-JSON text, and an array
            // makes the parse throw as well.
            var json = JObject.Parse(resultJson);
            return (string)json["filename"];
        }

        /// <summary>
        /// Reads processed, pagesCount and error from getFilesInfo. StoreFiles returns the same
        /// FilesInfo shape.
        /// </summary>
        public Task<FilesInfo> GetFilesInfo()
        {
            return SynchronizationActionAsync<FilesInfo>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query {
						getFilesInfo {
							processed
							pagesCount
							error
						}}"
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<FilesInfo>(response.ReceivedText, "getFilesInfo");
            });
        }

        /// <summary>
        /// Requests a page list by pageSize and numeric offset, with text layout spans (start,
        /// length, top, bottom) for each page. Unlike GetDocumentPages, the fields are written
        /// inline rather than through DocumentPage.Fragment.
        /// </summary>
        public Task<List<DocumentPage>> GetFilesPages(int pageSize, int offset)
        {
            return SynchronizationActionAsync<List<DocumentPage>>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($pageSize: Int, $offset: Int) {
                    getFilesPages(pageSize: $pageSize, offset: $offset)
					{
						list
						{
							n
							url
							width
							height
							content
							layout {
							    start
							    length
							    top
							    bottom
							}
						}
                    } }",
                    Variables = new { pageSize, offset }
                };
                var response = await PostGraphQlRequest(r);
                return (List<DocumentPage>)GetObjectFromReply<SimpleList<DocumentPage>>(response.ReceivedText, "getFilesPages");
            });
        }

        /// <summary>
        /// files is declared as a list of DocumentFileInput and autoFiller as a nullable Boolean.
        /// The reply reuses the FilesInfo shape of GetFilesInfo.
        /// </summary>
        public Task<FilesInfo> StoreFiles(bool autoFiller, List<DocumentFileInput> files)
        {
            return SynchronizationActionAsync<FilesInfo>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"mutation($autoFiller: Boolean, $files: [DocumentFileInput]) {
    storeFiles(autoFiller: $autoFiller, files: $files) {
        processed
        pagesCount
        error
    }
}",
                    Variables = new  { autoFiller, files }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<FilesInfo>(response.ReceivedText, "storeFiles");
            });
        }

        /// <summary>
        /// Deserializes a card in two passes: first into the base field types, then each field is
        /// replaced by its concrete subclass, chosen by its Type. The inline fragments alias value
        /// as textValue, personValue and so on, because GraphQL forbids one response name from
        /// carrying different types across fragments.
        /// </summary>
        public Task<Card> Card(string documentId, DocumentCategory category)
        {
            return SynchronizationActionAsync<Card>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($documentId: ID, $category: DocumentCategoryEnum) {
                    card(documentId: $documentId, category: $category)
					{
						sections {
							color
							fields {
								name
								type
								title
								required
								editable
								... on TextField {
								  textValue: value
								}
								... on PersonField {
								  personValue: value {
									user {
									  id
									  fullName
									  shortName
									  post
									  organization {
										name
									  }
									}
								  }
								}
								... on ListOfPersonField {
								  listOfPersonValue: value {
									user {
									  id
									  fullName
									  shortName
									  post
									  organization {
										name
									  }
									}
								  }
								  addTitle
								}
								... on DateField {
								  dateValue: value
								}
								... on SelectField {
								  selectValue: value
								  reference {
								    id
								    name
								  } 
								}
								... on CheckBoxField {
								  checkBoxValue: value
								}
								... on ListOfDocumentField {
								  listOfDocument: value {
								    id
								    number
								    regDate
								    context {
								      transferRightsUserId
								      substitutionUserId
								      linkedOrganizationId
								    }
								  }
								}
								... on ListOfDocumentTagField {
								  listOfDocumentTag: value {
								    id
								    color
								    backgroundColor
								    name
								  }
								  groups {
									id
									name
									tags {
										id
										color
										backgroundColor
										name
									}
								  }
								}
							}
						}
                    } }",
                    Variables = new { documentId, category }
                };
                var response = await PostGraphQlRequest(r);
                var card = GetObjectFromReply<Card>(response.ReceivedText, "card");
                // The same reply text is parsed a second time to reach the raw JSON of each field.
                var jsonSections = ((JObject) JsonConvert.DeserializeObject(response.ReceivedText))
                    .SelectToken("data.card.sections");

                // JSON indices and card.Sections and Fields indices are taken to line up, since
                // both come from the same arrays in the same order. Each replacement keeps its
                // slot.
                for (int sectionIndex = 0; sectionIndex < jsonSections.Count(); sectionIndex++)
                {
                    var jsonFields = jsonSections[sectionIndex].SelectToken("fields");
                    for (int fieldIndex = 0; fieldIndex < jsonFields.Count(); fieldIndex++)
                    {
                        // A Type outside the eight cases leaves the base object from the first
                        // pass in place.
                        switch (card.Sections[sectionIndex].Fields[fieldIndex].Type)
                        {
                            case FieldType.Text:
                                // Each subclass reads the whole field object again, so its aliased
                                // value member and the shared name, title, required and editable
                                // members come from the same JSON token.
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<TextField>();
                                break;
                            case FieldType.Person:
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<PersonField>();
                                break;
                            case FieldType.ListOfPerson:
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<ListOfPersonField>();
                                break;
                            case FieldType.Date:
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<DateField>();
                                break;
                            case FieldType.Select:
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<SelectField>();
                                break;
                            case FieldType.CheckBox:
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<CheckBoxField>();
                                break;
                            case FieldType.ListOfDocument:
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<ListOfDocumentField>();
                                break;
                            case FieldType.ListOfDocumentTag:
                                card.Sections[sectionIndex].Fields[fieldIndex] =
                                    jsonFields[fieldIndex].ToObject<ListOfDocumentTagField>();
                                break;
                        }
                    }
                }
                return card;
            });
        }

        /// <summary>
        /// Loads the editable route data for a document. routeId is an optional ID and documentId
        /// is required. Blocks carry users with permissions and features; blockTemplate and
        /// userTemplate carry their own permissions.
        /// </summary>
        public Task<CsdrListEdit> CsdrListEdit(string documentId, string routeId, DocumentContext context)
        {
            var vars = new NameValueCollection { { "documentId", "ID!" }, { "routeId", "ID" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<CsdrListEdit>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"query(__queryHeader__) {
                    csdrListEdit(__header__) {
                        routeName
                        routeId
                        routeIsAssign
                        routeIsAssignEds
                        permissions
                        blocks {
							name
							cType
							isAuthor
							isTrustee
							permissions
							users {
								id
								name
								groupId
								permissions
								features
								deadline
								isAssign
								isAssignEds
								isInternal
								trusteeForUserId
								deadline
							}
						}
                        comments
                        urgency
                        blockTemplate {
                            permissions
                        }
                        userTemplate {
                            permissions
                            features
                        }
                        forwardRestricted
                    } }",
                    Variables = new { documentId, routeId, context }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<CsdrListEdit>(response.ReceivedText, "csdrListEdit");
            });
        }

        /// <summary>
        /// Returns SimpleWithValidation, which adds per-field validationErrors (name and error) to
        /// status, error and action.
        /// </summary>
        public Task<SimpleWithValidation> CsdrListSave(CsdrListInput data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "CsdrListInput!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<SimpleWithValidation>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"mutation(__queryHeader__) {
						csdrListSave(__header__) {
							status
							error
							action
							validationErrors {
								name
								error
							}
    					}
					}",
                    Variables = new { data, context }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<SimpleWithValidation>(response.ReceivedText, "csdrListSave");
            });
        }

        /// <summary>
        /// Only documentId is declared, so no context variable is sent with this mutation.
        /// </summary>
        public Task<Simple> CsdrListSend(string documentId)
        {
            var vars = new NameValueCollection { { "documentId", "ID!" } };
            return SynchronizationActionAsync(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"mutation(__queryHeader__) {
						csdrListSend(__header__) {
							status
							error
							action
    					}
					}",
                    Variables = new { documentId }
				};

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "csdrListSend");
            });
        }

        /// <summary>
        /// csdrRouteList is read as a plain array of Reference objects, without the list wrapper
        /// used elsewhere.
        /// </summary>
        public Task<List<Reference>> CsdrRouteList(string documentId)
        {
            return SynchronizationActionAsync<List<Reference>>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"query($documentId: ID!) {
                    csdrRouteList(documentId: $documentId) {
                        id
                        name
                    } }",
                    Variables = new { documentId }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<List<Reference>>(response.ReceivedText, "csdrRouteList");
            });
        }

        /// <summary>
        /// category is optional. Each of authors, recipients and executors carries suggestedName,
        /// value, highlights and results. AutoFillerSlice.Fragment must define
        /// AutoFillerSliceFragment for the highlights spreads.
        /// </summary>
        public Task<AutoFillerResult> GetAutoFillerResult(DocumentCategory category)
        {
            return SynchronizationActionAsync(async () =>
            {
                var queryStr = new StringBuilder();
                queryStr.AppendLine(AutoFillerSlice.Fragment);
                queryStr.AppendLine(@"
query($category: DocumentCategoryEnum) {
	getAutoFillerResult(category: $category) {
		processed
		error
		result {
			authors {
				suggestedName
				value {
					user {
						id
						shortName
						organization {
							name
						}
					}
				}
				highlights {
					...AutoFillerSliceFragment
				}
				results {
					user {
						id
						shortName
						organization {
							name
						}
					}
				}
			}
			recipients {
				suggestedName
				value {
					user {
						id
						shortName
						organization {
							name
						}
					}
				}
				highlights {
					...AutoFillerSliceFragment
				}
				results {
					user {
						id
						shortName
						organization {
							name
						}
					}
				}
			}
			executors {
				suggestedName
				value {
					user {
						id
						shortName
						organization {
							name
						}
					}
				}
				highlights {
					...AutoFillerSliceFragment
				}
				results {
					user {
						id
						shortName
						organization {
							name
						}
					}
				}
			}
			annotation {
				text
				highlights {
					...AutoFillerSliceFragment
				}
			}
		}
	}}");
                var r = new GraphQLRequest
                {
                    Query = queryStr.ToString(),
                    Variables = new { category }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<AutoFillerResult>(response.ReceivedText, "getAutoFillerResult");
            });
        }

        /// <summary>
        /// Besides status and error, the reply carries the saved document's id and number, plus
        /// validationErrors.
        /// </summary>
        public Task<SimpleWithValidation> SaveDocument(CardInput data, DocumentContext context)
        {
            var vars = new NameValueCollection { { "data", "CardInput!" } };
            if (context != null)
            {
                vars.Add("context", "ContextInput");
            }
            return SynchronizationActionAsync<SimpleWithValidation>(async () =>
            {
                var r = new GraphQLRequest
                {
                    Query = @"mutation(__queryHeader__) {
                    saveDocument(__header__) {
                        status
                        error
                        id
						number
                        validationErrors {
							name
							error
                        }
                    } }",
                    Variables = new { data, context }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<SimpleWithValidation>(response.ReceivedText, "saveDocument");
            });
        }

        /// <summary>
        /// Declares $data as CsdrCompactPresentation! directly in the text rather than through
        /// GetHeader. context is therefore always declared and sent, even when null.
        /// </summary>
        public Task<Simple> SetCompactPresentation(CsdrCompactPresentationInput data, DocumentContext context)
        {
            return SynchronizationActionAsync(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"mutation($data: CsdrCompactPresentation!, $context: ContextInput) {
                    setCompactPresentation(data: $data, context: $context) {
                        status
                        error
                        action
                    } }",
                    Variables = new { data, context }
                };
                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "setCompactPresentation");
            });
        }
      
        /// <summary>
        /// Reads id and token straight from data.createDeviceToken with SelectToken instead of
        /// GetObjectFromReply. An "errors" member in the reply is therefore not turned into an
        /// exception here.
        /// </summary>
        public Task<(string id, string token)> CreateDeviceToken()
        {
            return SynchronizationActionAsync<(string, string)>(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"mutation {
                    createDeviceToken {
                        id
                        token
                    } }"
                };
                var response = await PostGraphQlRequest(r);
                var data = ((JObject) JsonConvert.DeserializeObject(response.ReceivedText))
                    .SelectToken("data.createDeviceToken");
                var id = (string)data.SelectToken("id");
                var token = (string)data.SelectToken("token");
                return (id, token);
            });
        }

        /// <summary>
        /// documentId and folderId are both required. pinned is declared as a nullable Boolean, but
        /// the bool parameter always sends true or false.
        /// </summary>
        public Task<Simple> SavePinnedDocument(string documentId, string folderId, bool pinned)
        {
            var vars = new NameValueCollection
            {
                { "documentId", "ID!" }, { "folderId", "ID!" }, { "pinned", "Boolean" }
            };
            return SynchronizationActionAsync(async () =>
            {
                var r = new GraphQLRequest()
                {
                    Query = @"mutation(__queryHeader__) {
                        savePinnedDocument(__header__) {
                            status
                            error
                            action
                        }
                    }",
                    Variables = new { documentId, folderId, pinned }
                };

                r.Query = r.Query.Replace("__queryHeader__", GetHeader(vars, true));
                r.Query = r.Query.Replace("__header__", GetHeader(vars, false));

                var response = await PostGraphQlRequest(r);
                return GetObjectFromReply<Simple>(response.ReceivedText, "savePinnedDocument");
            });
        }
    }
}
