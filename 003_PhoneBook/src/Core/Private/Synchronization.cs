/*
 * Pulls the phone book from the server into the local database and uploads the signed-in user's
 * photo. PerformFullSync runs its steps in a fixed order: user profile, phone types, departments,
 * organization units, then subscribers. It stores the department response's sync key only after
 * every step has succeeded. Each server read goes through InvokeMethodAsync, which checks the
 * shared cancellation token before and after the request. Every request starts from a fresh, empty
 * parameter collection. Events for the UI are raised through the UI thread context. The photo
 * upload sends a multipart request and writes the returned URLs into both the user record and the
 * user's subscriber record.
 */
using System;
using System.Runtime.CompilerServices;
using PhoneBook.Core;
using PhoneBook.Core.Messages;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;
using System.Linq.Expressions;
using System.Collections.Specialized;
using System.Web;
using System.IO;
using System.Xml.Serialization;
using Utility.Logger;
using Utility;
using System.Xml.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;

namespace PhoneBook.Core.Private
{
		internal class Synchronization : SynchronizationBase
    {
        /// <summary>
        /// Page size sent as the "limit" parameter on every organization-unit and subscriber
        /// request.
        /// </summary>
        private const int limit = 1000;
        private const string logTag = "sync";

        private readonly DatabaseStorage dbStorage;

        /// <summary>
        /// True from the start of PerformFullSync until it returns. It is also reset when a step
        /// fails, because the exception is caught before the reset.
        /// </summary>
        public bool IsPerformingFullSync { get; private set; }

			public event EventHandler DepartmentsSyncEnded;
			public event EventHandler<User> UserProfileDataUpdated;
			public event EventHandler ClearDataRequested;
			public event EventHandler<string> DownloadPhotoSuccess;

			public event EventHandler FullSyncStarted;

			public Synchronization(DatabaseStorage dbStorage, string baseUrl, string apiPrefix) : base(baseUrl, apiPrefix)
			{
					this.dbStorage = dbStorage;
			}

			public void SetAuthData()
			{
					// Called when auth data is set, so that later requests carry the API cookie.
					SetCookieHeader();
					
			}

			void SetCookieHeader()
			{
					// Builds the header from name/value pairs joined as "name=value" with "; ".
					// With the single pair added here, the header is "is_api=1".
					NameValueCollection nvc = new NameValueCollection();

					nvc.Add("is_api", "1");

					string cookieHeader = string.Join("; ", nvc.AllKeys.Select(x => x + "=" + nvc[x]));

					// Removing the old value first keeps repeated calls from adding a second
					// Cookie default header.
					httpClient.DefaultRequestHeaders.Remove("Cookie");

					httpClient.DefaultRequestHeaders.Add("Cookie", cookieHeader);
			}

			/// <summary>
			/// Поулчение всех данных
			/// </summary>
			/// <returns></returns>
			public async override Task<SynchronizationResult> PerformFullSync()
			{
					// Starts as success and is replaced only if a step throws. A throw skips the
					// remaining steps and SetSyncKey, so the next run starts again from the
					// previously stored key.
					SynchronizationResult syncResult = SynchronizationResult.CreateSuccessful();
					try
					{
							LogManager.LogTrace(logTag, nameof(PerformFullSync));

							IsPerformingFullSync = true;
							// Post does not wait for the handlers, so FullSyncStarted subscribers
							// may run after the sync has already moved on.
							uiThreadContext.Post(state => { FullSyncStarted?.Invoke(this, EventArgs.Empty); }, null);

							string syncKey = dbStorage.GetSyncKey();

							await SyncUserProfileDataAsync();

							await UpdatePhoneTypesAsync();

							// An empty or missing stored key means the server is asked for initial
							// data; otherwise only changes since that key are requested.
							bool initial = string.IsNullOrEmpty(syncKey);
							// The key returned for departments becomes the upper bound
							// (sync_key_to) for organization units and subscribers, so all three
							// are fetched up to the same server key.
							string departmentSyncKey = await UpdateDepartmentsAsync(syncKey, initial);

							await UpdateOrganizationUnitAsync(syncKey, departmentSyncKey, initial);
							await UpdateSubscribersAsync(syncKey, departmentSyncKey, initial);

							// Stored only after all steps finish, and it is the department key
							// that becomes the next run's starting point.
							dbStorage.SetSyncKey(departmentSyncKey);
					}
					catch (Exception e)
					{
							LogManager.LogError(logTag, e.ToString());
							syncResult = GenerateSynchronizationResultFromEx(e);
					}

					IsPerformingFullSync = false;
					return syncResult;
			}

        public async Task SyncUserProfileDataAsync()
        {
					// The same profile JSON is deserialized twice, as User and as
					// SubscriberWithPhones, so one response fills both the user record and the
					// user's own subscriber entry.
					var s = await GetUserProfileData();
					var userData = JsonConvert.DeserializeObject<User>(s);

					var subscriber = JsonConvert.DeserializeObject<SubscriberWithPhones>(s);
					// When the user's department is not stored yet, a department is created from
					// the profile's org name, so the subscriber saved below has a matching
					// department row.
					if (dbStorage.GetDepartment(subscriber.DepartmentServerId) == null) {
						var dep = new Department() { ServerId = subscriber.DepartmentServerId, Name = userData.OrgName };
						dbStorage.UpsertDepartments(new List<Department>() { dep });
					}

					dbStorage.UpsertSubscribersWithPhones(new List<SubscriberWithPhones>() { subscriber });



					dbStorage.UpsertUserDataByServerId(userData);

					// Posted to the UI context, so handlers get the deserialized user after the
					// database writes above.
					uiThreadContext.Post(a => UserProfileDataUpdated?.Invoke(this, userData), null);
        }
				
				/// <summary>
				/// Returns success at once when the preview picture is already in Sync state.
				/// Otherwise it always sends the preview, and sends the original only when its
				/// state is NeedToSend.
				/// </summary>
				private Task<SynchronizationResult> SendUnsentAuthorizedUserPhotoAsync()
        {
            SyncState picSyncState = dbStorage.GetUserPicSyncState();
            if (picSyncState == SyncState.Sync)
                return Task.FromResult(SynchronizationResult.CreateSuccessful());

            string pathToPhotoForAuthorizedUser = GetPathToPhotoForAuthorizedUser();
            var previewPhotoInfo = new UserPhotoInfo(path: pathToPhotoForAuthorizedUser, name: Path.GetFileName(pathToPhotoForAuthorizedUser));

            SyncState profilePicSyncState = dbStorage.GetUserOriginalPicSyncState();

            UserPhotoInfo profilePhotoInfo = null;
            if (profilePicSyncState == SyncState.NeedToSend)
            {
                string pathToProfilePhotoForAuthorizedUser = GetPathToProfilePhotoForAuthorizedUser();
                profilePhotoInfo = new UserPhotoInfo(path: pathToProfilePhotoForAuthorizedUser, name: Path.GetFileName(pathToProfilePhotoForAuthorizedUser));
            }

            return SendAuthorizedUserPhotoAsync(previewPhotoInfo, profilePhotoInfo);
        }
				
        public async Task UpdatePhoneTypesAsync()
        {
            var allPhoneTypes = await GetPhoneTypes();

            dbStorage.UpdatePhoneTypes(allPhoneTypes);
        }

        /// <summary>
        /// Обновление подразделений
        /// </summary>
        /// <param name="syncKey"></param>
        /// <param name="initial"></param>
        /// <returns></returns>
        public async Task<string> UpdateDepartmentsAsync(string syncKey, bool initial)
        {
            Stopwatch watch = Stopwatch.StartNew();
            DepartmentSyncData departmentSyncData = await GetDepartmentsSyncData(syncKey, initial);
            Console.WriteLine($"GetDepartmentsSyncData for {watch.ElapsedMilliseconds} ms");

            // For ClearData, Send blocks until the ClearDataRequested handlers have finished, so
            // clearing completes before the new departments are written. Any other FlushState
            // value skips writing departments, but still raises DepartmentsSyncEnded and returns
            // the key.
            switch (departmentSyncData.FlushState)
            {
                case FlushState.None:
                    ProcessDepartmentData(departmentSyncData);
                    break;
                case FlushState.ClearData:
                    uiThreadContext.Send(a => ClearDataRequested?.Invoke(this, EventArgs.Empty), null);
                    ProcessDepartmentData(departmentSyncData);
                    break;
            }

            // Raised directly on the current thread, not posted to the UI context like the other
            // events.
            OnDepartmentsSyncEnded();

            return departmentSyncData.SyncKey;
        }
        
        /// <summary>
        /// Pages through subscriber changes up to syncKeyTo. Each answer's SyncKey becomes the next
        /// request's sync_key_from until More is false. For example, two answers with More=true
        /// followed by one with More=false make three requests.
        /// </summary>
        public async Task UpdateSubscribersAsync(string syncKeyFrom, string syncKeyTo, bool initial)
        {
            bool hasMore;
            do
            {
                Stopwatch watch = Stopwatch.StartNew();
                SubscriberSyncData subscribersSyncData = await GetSubscribersSyncData(syncKeyFrom, syncKeyTo, limit, initial);
                Console.WriteLine($"LoadSubscribers for {watch.ElapsedMilliseconds} ms");

                // The database writes run on a pool thread. Each page's upserts and deletions go
                // through a single ExecuteInTransaction call.
                await Task.Run(() =>
                {
                    dbStorage.ExecuteInTransaction(() =>
                    {
                        dbStorage.UpsertSubscribersWithPhones(subscribersSyncData.Subscribers);
                        dbStorage.DeleteSubscribers(subscribersSyncData.DeletedIds);
                    });
                });


                // The stopwatch is not restarted, so this figure covers both the download and the
                // write for the page.
                Console.WriteLine($"ProcessSubscribers {subscribersSyncData.Subscribers.Count} {subscribersSyncData.DeletedIds.Count} for {watch.ElapsedMilliseconds} ms");

                hasMore = subscribersSyncData.More;
                syncKeyFrom = subscribersSyncData.SyncKey;
            }
            while (hasMore);
        }
        
        /// <summary>
        /// Uses the same paging as subscribers, but writes on the current thread.
        /// ClearUnnecessaryOrganizationUnits runs once, after the last page.
        /// </summary>
        public async Task UpdateOrganizationUnitAsync(string syncKeyFrom, string syncKeyTo, bool initial)
        {
            bool hasMore;
            do
            {
                Stopwatch watch = Stopwatch.StartNew();
                OrganizationUnitSyncData unitSyncData = await GetOrganizationUnitsSyncData(syncKeyFrom, syncKeyTo, limit, initial);
                Console.WriteLine($"LoadOrganizationUnits for {watch.ElapsedMilliseconds} ms");

                dbStorage.ExecuteInTransaction(() =>
                {
                    dbStorage.UpsertOrganizationUnits(unitSyncData.Units);
                    dbStorage.RemoveOrganizationUnits(unitSyncData.DeletedIds);
                });

                Console.WriteLine($"ProcessOrganizationUnitData {unitSyncData.Units.Count} {unitSyncData.DeletedIds.Count} for {watch.ElapsedMilliseconds} ms");

                hasMore = unitSyncData.More;
                syncKeyFrom = unitSyncData.SyncKey;
            }
            while (hasMore);

            dbStorage.ClearUnnecessaryOrganizationUnits();
        }

        /// <summary>
        /// Upserts and removals go through a single ExecuteInTransaction call. It is used for both
        /// the None and ClearData flush states.
        /// </summary>
        private void ProcessDepartmentData(DepartmentSyncData departmentSyncData)
        {
            Stopwatch watch2 = Stopwatch.StartNew();
            dbStorage.ExecuteInTransaction(() =>
            {
                dbStorage.UpsertDepartments(departmentSyncData.Departments);
                dbStorage.RemoveDepartments(departmentSyncData.DeletedIds);
            });
            Console.WriteLine($"ProcessDepartmentData {departmentSyncData.Departments.Count} {departmentSyncData.DeletedIds.Count} for {watch2.ElapsedMilliseconds} ms");
        }

        #region Synchronization data

        /// <summary>
        /// Получение личные данных
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public Task<string> GetUserProfileData(string userId = null)
        {
            Func<Task<string>> getDataFunc = async () =>
            {
                string pathToRelationUrl = GetApiRelativeUrl("user_profile");
                NameValueCollection nvc = GetAdditionalParams();
                if (userId != null)
                {
                    // Sent only when a user id is given; without it the request carries no user_id
                    // parameter.
                    nvc["user_id"] = userId;
                }
                var response = await GetStringResponseAsync(pathToRelationUrl, nvc);
                // A failed status throws here, and in a full sync the throw reaches
                // PerformFullSync's catch.
                response.EnsureSuccessfullStatusCode();
                return response.ReceivedText;
            };

            return InvokeMethodAsync(getDataFunc);
        }

        /// <summary>
        /// Checks the status first, so deserialization only ever sees the text of a successful
        /// response.
        /// </summary>
        internal static TResult ProcessResponse<TResult>(StringServerResponse serverResponse)
        {
            serverResponse.EnsureSuccessfullStatusCode();
            TResult result = JsonConvert.DeserializeObject<TResult>(serverResponse.ReceivedText);
            return result;
        }

        /// <summary>
        /// The token is captured once and checked before and after the request. A cancel that
        /// arrives during the request makes the result be discarded with an
        /// OperationCanceledException.
        /// </summary>
        private async Task<T> InvokeMethodAsync<T>(Func<Task<T>> getDataFunc)
        {
            var tokenLocal = cts.Token;
            tokenLocal.ThrowIfCancellationRequested();

            T result = await getDataFunc();

            tokenLocal.ThrowIfCancellationRequested();
            return result;
        }

        /// <summary>
        /// Returns a new empty collection on each call, so keys added for one request never carry
        /// over to another.
        /// </summary>
        private NameValueCollection GetAdditionalParams()
        {
            return new NameValueCollection();
        }

        /// <summary>
        /// Получение типов телефонов
        /// </summary>
        /// <returns></returns>
        public Task<List<PhoneType>> GetPhoneTypes()
        {
            return InvokeMethodAsync(async () =>
            {
                string pathToRelationUrl = GetApiRelativeUrl("phonetypes");
                NameValueCollection nvc = GetAdditionalParams();

                var receivedPhoneTypeList = await GetStringResponseAsync(pathToRelationUrl, nvc);
                return ProcessResponse<List<PhoneType>>(receivedPhoneTypeList);
            });
        }

        /// <summary>
        /// Получение подразделений
        /// </summary>
        /// <returns></returns>
        public Task<DepartmentSyncData> GetDepartmentsSyncData(string syncKey, bool initial)
        {
            return InvokeMethodAsync(async () =>
            {
                string pathToRelationUrl = GetApiRelativeUrl("departments");
                NameValueCollection additionalParams = GetAdditionalParams();
                // In PerformFullSync, initial is true exactly when the key is empty. So a request
                // carries either sync_key or initial=1, never both.
                if (!string.IsNullOrEmpty(syncKey))
                {
                    additionalParams["sync_key"] = syncKey;
                }
                if (initial)
                {
                    additionalParams["initial"] = "1";
                }

                var receivedDepartmentSyncData = await GetStringResponseAsync(pathToRelationUrl, additionalParams);
                return ProcessResponse<DepartmentSyncData>(receivedDepartmentSyncData);
            });
        }

        /// <summary>
        /// Получение управлений
        /// </summary>
        /// <returns></returns>
        public Task<OrganizationUnitSyncData> GetOrganizationUnitsSyncData(string syncKeyFrom, string syncKeyTo, int limit, bool initial)
        {
            return InvokeMethodAsync(async () =>
            {
                string pathToRelationUrl = GetApiRelativeUrl("orgs");
                NameValueCollection nvc = GetAdditionalParams();

                if (!string.IsNullOrEmpty(syncKeyFrom))
                {
                    nvc["sync_key_from"] = syncKeyFrom;
                }
                if (initial)
                {
                    nvc["initial"] = "1";
                }
                // Always set, even when the upper key is null or empty, unlike sync_key_from.
                nvc["sync_key_to"] = syncKeyTo;
                nvc["limit"] = limit.ToString();

                var receivedOrganizationUnitSyncData = await GetStringResponseAsync(pathToRelationUrl, nvc);
                return ProcessResponse<OrganizationUnitSyncData>(receivedOrganizationUnitSyncData);
            });
        }

        /// <summary>
        /// Получение подписчиков
        /// </summary>
        /// <returns></returns>
        public Task<SubscriberSyncData> GetSubscribersSyncData(string syncKeyFrom, string syncKeyTo, int limit, bool initial)
        {
            return InvokeMethodAsync(async () =>
            {
                string pathToRelationUrl = GetApiRelativeUrl("subscribers");
                NameValueCollection nvc = GetAdditionalParams();

                if (!string.IsNullOrEmpty(syncKeyFrom))
                {
                    nvc["sync_key_from"] = syncKeyFrom;
                }
                if (initial)
                {
                    nvc["initial"] = "1";
                }
                nvc["sync_key_to"] = syncKeyTo;
                nvc["limit"] = limit.ToString();

                var receivedSubscriberSyncData = await GetStringResponseAsync(pathToRelationUrl, nvc);
                return ProcessResponse<SubscriberSyncData>(receivedSubscriberSyncData);
            });
        }

        public Task<PicUrl> GetPicUrl(Subscriber subscriber)
        {
            Func<Task<PicUrl>> getDataFunc = async () =>
            {
                NameValueCollection getParams = GetAdditionalParams();
                // The subscriber's server id is sent as user_id.
                getParams["user_id"] = subscriber.ServerId;

                string pathToRelationUrl = GetApiRelativeUrl("get-pic-url");
                var serverResponse = await GetStringResponseAsync(pathToRelationUrl, getParams);

                serverResponse.EnsureSuccessfullStatusCode();
                return JsonConvert.DeserializeObject<PicUrl>(serverResponse.ReceivedText);
            };

            return InvokeMethodAsync(getDataFunc);
        }

        /// <summary>
        /// Does not go through InvokeMethodAsync; cancellation reaches it only through the token
        /// passed to DownloadFileAsync.
        /// </summary>
        public async Task DownloadFile(string remoteFilePath, string localFilePath)
        {
            NameValueCollection getParams = GetAdditionalParams();

            var requestUri = UrlHelper.GetQueryWithGetParams(remoteFilePath, getParams);

            await DownloadFileAsync(requestUri, localFilePath, cts.Token);
        }

        /// <summary>
        /// The lambda is invoked immediately, so this behaves like DownloadFile with an absolute
        /// URL.
        /// </summary>
        public Task DownloadUserPhoto(string absoluteUrl, string localPath)
        {
            Func<Task> getDataFunc = async () =>
            {
                NameValueCollection getParams = GetAdditionalParams();
                var requestUri = UrlHelper.GetQueryWithGetParams(absoluteUrl, getParams);

                await DownloadFileAsync(requestUri, localPath, cts.Token);
            };

            return getDataFunc();
        }

        /// <summary>
        /// Sync states change only after the upload returns without throwing. The original photo's
        /// state is updated only when an original was actually sent.
        /// </summary>
        public async Task<SynchronizationResult> SendAuthorizedUserPhotoAsync(
            UserPhotoInfo previewPhotoInfo, UserPhotoInfo profilePhotoInfo)
        {
            await SendUserPhotoAsync(previewPhotoInfo, profilePhotoInfo);
            dbStorage.UpdateUserPicSyncState(SyncState.Sync);
            if (profilePhotoInfo != null)
            {
                dbStorage.UpdateUserOriginalPicSyncState(SyncState.Sync);
            }
            
            return SynchronizationResult.CreateSuccessful();
        }
      

        public async Task<StringServerResponse> SendUserPhotoAsync(UserPhotoInfo previewPhotoInfo, UserPhotoInfo profilePhotoInfo)
        {
            Func<Task<StringServerResponse>> getDataFunc = async () =>
            {
                // Multipart parts are keyed "preview" and, optionally, "original". These match the
                // part names set in GetFileStreamPhotoToContent.
                Dictionary<string, HttpContent> collection = new Dictionary<string, HttpContent>();

                UserPhotoStream profilePhotoStreamInfo = null;
                UserPhotoStream previewPhotoStreamInfo = GetFileStreamPhotoToContent(previewPhotoInfo, "preview");
                collection.Add("preview", previewPhotoStreamInfo.StreamContent);

                if (profilePhotoInfo != null)
                {
                    profilePhotoStreamInfo = GetFileStreamPhotoToContent(profilePhotoInfo, "original");
                    collection.Add("original", profilePhotoStreamInfo.StreamContent);
                }

                NameValueCollection getParams = GetAdditionalParams();
                // ConfigureAwait(false) lets the rest of the lambda, including the stream
                // disposal, run off the captured context.
                StringServerResponse response = await PostStringResponseAsyncWidthGetParams(GetApiRelativeUrl("upload_pic"), collection, getParams)
                    .ConfigureAwait(continueOnCapturedContext: false);

                response.EnsureSuccessfullStatusCode();

                // The file streams are closed once the response has been checked.
                previewPhotoStreamInfo?.Dispose();
                profilePhotoStreamInfo?.Dispose();

                return response;
            };

            StringServerResponse responseAnswer = await InvokeMethodAsync(getDataFunc);

            // Both URLs default to an empty string. "original" is read only when an original was
            // uploaded, so otherwise an empty string is saved for it.
            string previewPhotoUrl = string.Empty;
            string profilePhotoUrl = string.Empty;

            var jsonResult = (Newtonsoft.Json.Linq.JObject) JsonConvert.DeserializeObject(responseAnswer.ReceivedText);

            Newtonsoft.Json.Linq.JToken photoUrl = null;

            if (jsonResult.TryGetValue("preview", out photoUrl))
            {
                previewPhotoUrl = photoUrl.Value<string>();
            }

            if (profilePhotoInfo != null && jsonResult.TryGetValue("original", out photoUrl))
            {
                profilePhotoUrl = photoUrl.Value<string>();
            }
            

            SaveNewUserUrlPhotos(previewPhotoUrl, profilePhotoUrl);

            return responseAnswer;
        }

        /// <summary>
        /// Overwrites both picture fields on the user, even with empty strings. If a subscriber
        /// with the user's ServerId exists, it gets the same URLs and is marked Downloaded in both
        /// photo storages.
        /// </summary>
        private void SaveNewUserUrlPhotos(string previewPhotoUrl, string profilePhotoUrl)
        {
            var user = dbStorage.GetUserProfileData();
            user.Pic = previewPhotoUrl;
            user.OriginalPic = profilePhotoUrl;
            dbStorage.UpsertUserDataByServerId(user);

            Subscriber serverSubscriber = dbStorage.GetSubscriber(user.ServerId);
            if (serverSubscriber != null)
            {
                serverSubscriber.OriginalPhotoUrl = profilePhotoUrl;
                serverSubscriber.PhotoUrl = previewPhotoUrl;
                dbStorage.UpsertSubscriber(serverSubscriber);
                dbStorage.photoStorage.UpdateDownloadState(serverSubscriber, DownloadState.Downloaded);
                dbStorage.originalPhotoStorage.UpdateDownloadState(serverSubscriber, DownloadState.Downloaded);
            }
        }

        /// <summary>
        /// Opens the file read-only and wraps it as PNG content. The upload file name is the given
        /// name plus ".png": a file "me.jpg" is sent as "me.jpg.png". The returned wrapper keeps
        /// the stream so it can be closed after sending.
        /// </summary>
        private UserPhotoStream GetFileStreamPhotoToContent(UserPhotoInfo photoInfo, string name)
        {
            FileStream fileStream = new FileStream(photoInfo.Path, FileMode.Open, FileAccess.Read);
            StreamContent profilePhotoContent = new StreamContent(fileStream);
            profilePhotoContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
            {
                FileName = photoInfo.Name + ".png",
                Name = name
            };
            profilePhotoContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/png");

            return new UserPhotoStream(fileStream, profilePhotoContent);
        }

        #endregion

        #region Presenter

        /// <summary>
        /// Возвращает путь к файлу фото авторизованного пользователя
        /// </summary>
        private string GetPathToPhotoForAuthorizedUser()
        {
            return Storage.Instance.GetPathToPhotoForAuthorizedUser();
        }

        /// <summary>
        /// Возвращает путь к файлу фото профиля авторизованного пользователя
        /// </summary>
        public string GetPathToProfilePhotoForAuthorizedUser()
        {
            return Storage.Instance.GetPathToProfilePhotoForAuthorizedUser();
        }

        #endregion

        protected virtual void OnDepartmentsSyncEnded()
        {
            DepartmentsSyncEnded?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Pairs an open file stream with the HTTP content built on it. Dispose closes only the file
    /// stream.
    /// </summary>
    internal class UserPhotoStream : IDisposable
    {
        private FileStream fileStream;
        public readonly StreamContent StreamContent;

        public UserPhotoStream(FileStream fileStream, StreamContent streamContent)
        {
            this.fileStream = fileStream;
            StreamContent = streamContent;
        }

        public void Dispose()
        {
            fileStream?.Dispose();
        }
    }

    /// <summary>
    /// Holds the local path of a photo and the name used for it in the upload.
    /// </summary>
    internal class UserPhotoInfo
    {
        public UserPhotoInfo(string path, string name)
        {
            Path = path;
            Name = name;
        }

        public readonly string Path;
        public readonly string Name;
    }
}
