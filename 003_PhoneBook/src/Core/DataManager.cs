/*
 * Keeps one shared DataManager instance that owns local file and database storage and three server
 * synchronizers (phonebook, documents, errand/orders), and exposes their data and events to the
 * UI. Init loads the encrypted config and rewrites the bundled CA file. It then builds each
 * synchronizer from stored URL and API-prefix settings and subscribes to their events.
 * StoreAndApplyQrAuthReply fills these settings and DeleteAccess clears them. UI-facing
 * notifications are posted to the SynchronizationContext captured at construction, so the instance
 * must first be created on the UI thread.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Connectivity;
using PhoneBook.Core.Orders;
using PhoneBook.Core.Private;
using PhoneBook.Core.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;
using SynchronizationBase = PhoneBook.Core.Private.SynchronizationBase;

namespace PhoneBook.Core
{
    /// <summary>
    /// The members used here but not declared in this class come from DataManagerBase: config,
    /// Schedule, ClearStorage, OpenCore and SetSynchronizationObject. The overrides of Open, Close,
    /// PathToStorage and OnStorageCleared connect this class's file storage and database to that
    /// base class.
    /// </summary>
    public class DataManager : DataManagerBase
    {
        /// <summary>
        /// Passed together with cryptKey to InitConfig in Init; every config read and write below
        /// goes through the store built from them.
        /// </summary>
        private const string configInitializationVector = "hr13and9";
        private const string cryptKey = "<CRYPT_KEY>";
        public static bool DocumentIdVisible;
        /// <summary>
        /// Captured once in the constructor. Counter, department and photo notifications are sent
        /// through Post on this context, so handlers run on the thread that created the instance
        /// rather than on a sync or download thread.
        /// </summary>
        protected readonly SynchronizationContext uiThreadContext;

        private Storage fileStorage;
        private DatabaseStorage dbStorage;

        private Synchronization synchronization;
        private OrderSynchronization orderSynchronization;
        private DocumentsSynchronization documentsSynchronization;

        const string configAuthDataKey = "auth_data";
        const string configUserGlobalIdKey = "user_global_id";
        const string configMainBaseUriKey = "baseUri_data";
        const string configNortaVioTlsBaseUriKey = "nortaVioTLS_baseUri_data";
        const string configSyncResultSeenKey = "sync_result_seen";
        /// <summary>
        /// Both the writer (SetSyncResultSeenDateTime) and the reader
        /// (IsSyncResultSeenDateTimeEqual) format with this pattern, so the stored string and the
        /// fresh one compare exactly, at whole-second precision.
        /// </summary>
        const string configSyncResultSeenDtFormat = "s"; // 2019-11-20T13:49:16 (Sortable date/time pattern.)

        const string logTag = "dm";
        const string photoLogTag = "photo";

        public event EventHandler ClearDataAndLogoutRequested;
        public event EventHandler<string> DownloadPhotoSuccess;

        /// <summary>
        /// The accessor attaches handlers directly to the documents synchronizer built in Init, so
        /// a subscriber stays bound to that object. The constructor always runs Init, so the field
        /// is set by the time callers can reach Instance.
        /// </summary>
        public event EventHandler<string> TechnicalWorksReceived
        {
            add => documentsSynchronization.TechnicalWorksReceived += value;
            remove => documentsSynchronization.TechnicalWorksReceived -= value;
        }

        public event EventHandler InternalServerErrorReceived
        {
            add => documentsSynchronization.InternalServerErrorReceived += value;
            remove => documentsSynchronization.InternalServerErrorReceived -= value;
        }

        public event EventHandler ServerUnavailableReceived
        {
            add => documentsSynchronization.ServerUnavailableReceived += value;
            remove => documentsSynchronization.ServerUnavailableReceived -= value;
        }

        public event EventHandler ConnectFailed
        {
            add => documentsSynchronization.ConnectFailed += value;
            remove => documentsSynchronization.ConnectFailed -= value;
        }

        /// <summary>
        /// Forwarded to the phonebook synchronizer in the same way; Init also subscribes its own
        /// handler to FullSyncEnded, and that handler stores the result.
        /// </summary>
        public event EventHandler FullSyncStarted
        {
            add => synchronization.FullSyncStarted += value;
            remove => synchronization.FullSyncStarted -= value;
        }

        public event EventHandler<SynchronizationResult> FullSyncEnded
        {
            add => synchronization.FullSyncEnded += value;
            remove => synchronization.FullSyncEnded -= value;
        }

        /// <summary>
        /// Filled on the first read of Instance and reused after that.
        /// </summary>
        private static DataManager instance;

        /// <summary>
        /// These strings are compared with Module.Name in the QR auth reply to find each module's
        /// settings and certificate.
        /// </summary>
        public string DocsModuleKey => "documents";
        public string PhonebookModuleKey => "phonebook";
        public string OrdersModuleKey => "errand";

        public SearchHistoryManager SubscriberSearchHistoryManager => dbStorage.SubscriberSearchHistoryManager;
        public SearchHistoryManager OrderSearchHistoryManager => dbStorage.OrderSearchHistoryManager;
        internal OrderSynchronization OrderSynchronization => orderSynchronization;
        internal DocumentsSynchronization DocumentsSynchronization => documentsSynchronization;
        internal Synchronization PhonebookSynchronization => synchronization;
        public TcpServerBase TcpServer { get; set; }
        public bool HasAuthCert { get; set; }
        public string DeviceToken { get; set; }

        public List<Order> sendingIncomingOrders = new List<Order>();
        public List<Order> sendingOutgoingOrders = new List<Order>();
        public List<OrderComment> sendingOrderComments = new List<OrderComment>();
        public List<OrderMark> sendingOrderMarks = new List<OrderMark>();

        const string ordersTokenKey = "orders_token_key";
        const string ordersUriKey = "orders_uri_key";
        const string ordersApiPrefixKey = "orders_api_prefix_key";

        const string docsUrlKey = "docs_url_key";
        const string docsApiPrefixKey = "docs_api_prefix_key";
        const string configDocsSentPushTokenKey = "docs_sent_push_token";

        const string phonebookUrlKey = "phonebook_url_key";
        const string phonebookApiPrefixKey = "phonebook_api_prefix_key";

        /// <summary>
        /// The minimum number of hours UpdateUserProfileDataIfNeeded waits between profile syncs,
        /// and, when the phonebook is enabled, since the last full sync.
        /// </summary>
        const int profileSyncBreakInHours = 4;

        public string PathToTemp => Storage.Instance.PathToTemp;
        public bool IsPerformingFullSync => synchronization.IsPerformingFullSync;

        System.Reflection.Assembly ThisAssembly => typeof(DataManager).GetTypeInfo().Assembly;
        /// <summary>
        /// Static and computed when the type is first used; the key, CSR and certificate paths
        /// below are all files inside this folder.
        /// </summary>
        static readonly string PathToKeyStore = System.IO.Path.Combine(StorageHelper.GetPersonalPath(), "keystore");

        /// <summary>
        /// Fails fast when no SynchronizationContext is current, because every Post on
        /// uiThreadContext would otherwise throw later. After a failure, instance stays null, so a
        /// later Instance call from the UI thread can try again.
        /// </summary>
        private DataManager()
        {
            uiThreadContext = SynchronizationContext.Current;
            if (uiThreadContext == null)
            {
                throw new Exception("SynchronizationContext.Current is null. Call Core from MainThread or try to use it later.");
            }


            Init();
        }

        /// <summary>
        /// The order of steps matters: the config store is set up before any Get*Url or
        /// Get*ApiPrefix read; the storage path is known before the database path is derived from
        /// it; and each synchronizer exists before its events are hooked and before SetAuthData and
        /// UpdateOrdersToken use it.
        /// </summary>
        void Init()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            InitConfig(StorageHelper.GetPersonalPath(), cryptKey, configInitializationVector);

            fileStorage = Storage.Instance;
            LogDebug(this.PathToStorage);

            // Runs before DatabaseStorage is constructed over the "data" path inside the same
            // storage folder.
            DataRemover.RemoveDataIfRequired(Path.Combine(StorageHelper.GetPersonalPath(), "v"), PathToStorage, 18);

            var dbPath = System.IO.Path.Combine(PathToStorage, "data");

            dbStorage = new DatabaseStorage(dbPath);
            dbStorage.NeedRemovePhoto += DbStorage_NeedRemovePhoto;

            // The key store has to exist before KeyPath, CsrPath or CrtPath files are written or
            // checked.
            StorageHelper.CreateFolderIfNo(PathToKeyStore, isBackup: true);

            // always rewrite CA.pem
            StorageHelper.SafeEraseFile(CAPemPath);
            // First throws InvalidOperationException when no embedded resource name ends with the
            // CA file name, so a missing resource stops Init here.
            var resourceName = ThisAssembly.GetManifestResourceNames().First(x => x.EndsWith(CAPemName));
            var caPem = GetManifestResourceString(resourceName);
            System.IO.File.WriteAllText(CAPemPath, caPem);

            // Load can return null when no reply has been saved yet; CheckModuleHasCert then
            // returns false, and each module gets its stored URL.
            var qrAuthReply = QrAuthReply.Load();

            // When the documents module has a matching certificate in the saved reply, the
            // synchronizer starts with a null URL. UpdateBaseUrlOfGostSynchronizations is the
            // method here that later sets a base URL for such certificate modules.
            var docUrl = CheckModuleHasCert(qrAuthReply, DocsModuleKey) ? null : GetDocumentsUrl();

            documentsSynchronization = new DocumentsSynchronization(docUrl, GetDocumentsApiPrefix());
            documentsSynchronization.ClearDataAndLogoutRequested += Synchronization_ClearDataAndLogoutRequested;

            var phonebookUrl = CheckModuleHasCert(qrAuthReply, PhonebookModuleKey) ? null : GetPhonebookUrl();
            synchronization = new Synchronization(dbStorage, phonebookUrl, GetPhonebookApiPrefix());
            synchronization.DepartmentsSyncEnded += Synchronization_DepartmentsSyncEnded;
            synchronization.FullSyncEnded += Synchronization_FullSyncEnded;
            synchronization.ClearDataRequested += Synchronization_ClearDataRequested;
            synchronization.DownloadPhotoSuccess += Synchronization_DownloadPhotoSuccess;
            synchronization.UserProfileDataUpdated += Synchronization_UserProfileDataUpdated;
            // Runs only after both the phonebook and documents synchronizers exist, because
            // SetAuthData calls into each of them.
            SetAuthData();

            SetSynchronizationObject(synchronization);


            var ordersUrl = CheckModuleHasCert(qrAuthReply, OrdersModuleKey) ? null : GetOrdersUrl();
            orderSynchronization = new OrderSynchronization(ordersUrl, GetOrdersApiPrefix());

            // Runs last because it needs orderSynchronization. It pushes whatever token is stored,
            // which can be null after DeleteAccess.
            UpdateOrdersToken();
        }

        void SetAuthData()
        {
            synchronization.SetAuthData();
            documentsSynchronization.SetAuthData();
        }

        /// <summary>
        /// Returns true only when all four checks pass: a reply exists, it has a module with this
        /// name, that module has a non-empty CertificateKey, and Certs has an entry with that key.
        /// A module whose CertificateKey is "k" returns false unless some cert in Certs has Key
        /// "k".
        /// </summary>
        static bool CheckModuleHasCert(QrAuthReply qrAuthReply, string moduleKey)
        {
            if (qrAuthReply == null)
            {
                return false;
            }
            var phonebookModule = qrAuthReply.Modules.FirstOrDefault(x => x.Name == moduleKey);
            if (phonebookModule == null)
            {
                return false;
            }
            var certKey = phonebookModule.CertificateKey;
            if (string.IsNullOrEmpty(certKey))
            {
                return false;
            }
            return qrAuthReply.Certs.Any(c => c.Key == certKey);
        }

        Stream GetManifestResourceStream(string name)
        {
            return ThisAssembly.GetManifestResourceStream(name);
        }

        /// <summary>
        /// Reads the whole embedded resource as text and disposes the reader, which also closes the
        /// stream.
        /// </summary>
        string GetManifestResourceString(string name)
        {
            using (var reader = new StreamReader(GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Creates the storage directories before opening the database, because the database file
        /// lives under PathToStorage.
        /// </summary>
        protected override void Open()
        {
            LogManager.LogTrace(logTag, nameof(Open));

            fileStorage.CreateStorageDirectories();

            dbStorage.OpenDB();
        }

        protected override void Close()
        {
            LogManager.LogTrace(logTag, nameof(Close));

            dbStorage.CloseDB();
        }

        protected override string PathToStorage => fileStorage.PathToStorage;

        /// <summary>
        /// Resetting the profile-sync throttle means the first UpdateUserProfileDataIfNeeded call
        /// after a clear syncs right away.
        /// </summary>
        protected override void OnStorageCleared()
        {
            OnUserProfileDataCleared();
        }

        /// <summary>
        /// Creates the instance on first access. That first access must come from a thread with a
        /// SynchronizationContext, or the constructor throws.
        /// </summary>
        public static DataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataManager();
                }
                return instance;
            }
        }

        public SearchHistoryManager CreateDocumentSearchHistoryManager(string folderId)
        {
            return dbStorage.CreateDocumentSearchHistoryManager(folderId);
        }

        /// <summary>
        /// Returns false when there is no last sync result, or when the seen marker was never
        /// stored, because then item is null. Otherwise it compares both times at second precision,
        /// so a sync ending half a second after the marked second still counts as seen.
        /// </summary>
        public bool IsSyncResultSeenDateTimeEqual()
        {
            var item = config.GetItem(configSyncResultSeenKey);
            var syncResult = GetLastSyncResult();
            if (syncResult == null)
            {
                return false;
            }
            var lastSyncDateTimeStr = syncResult.LastSyncDateTime.ToString(configSyncResultSeenDtFormat);
            return item == lastSyncDateTimeStr;
        }

        /// <summary>
        /// Assumes a last sync result exists. GetLastSyncResult() returns null when none is stored,
        /// and the dereference then throws, so callers should check first, as
        /// IsSyncResultSeenDateTimeEqual does.
        /// </summary>
        public void SetSyncResultSeenDateTime()
        {
            config.SetItem(configSyncResultSeenKey, GetLastSyncResult().LastSyncDateTime.ToString(configSyncResultSeenDtFormat));
        }

        /// <summary>
        /// When NortaVio TLS is used but no TLS address is stored, this falls back to the main
        /// address.
        /// </summary>
        public string GetBaseAddress()
        {
            // UseNortaVioTLS is true for both the Msspi and NortaVioCurl connection types.
            if (UseNortaVioTLS)
            {
                return GetNortaVioTlsBaseAddress() ?? GetMainBaseAddress();
            }
            return GetMainBaseAddress();
        }

        public string GetMainBaseAddress()
        {
            return config.GetItem(configMainBaseUriKey);
        }

        public bool SetMainBaseAddress(string baseAddress)
        {
            return config.SetItem(configMainBaseUriKey, baseAddress);
        }

        public string GetNortaVioTlsBaseAddress()
        {
            return config.GetItem(configNortaVioTlsBaseUriKey);
        }

        public bool SetNortaVioTlsBaseAddress(string baseAddress)
        {
            return config.SetItem(configNortaVioTlsBaseUriKey, baseAddress);
        }

        /// <summary>
        /// In CSR mode (Durl or Curl) access means the signed certificate file exists in the key
        /// store. In every other mode it is the HasAuthCert flag, which callers set.
        /// </summary>
        public bool HasAccess()
        {
            if (UseCsr)
            {
                return System.IO.File.Exists(CrtPath);
            }

            return HasAuthCert;
        }

        /// <summary>
        /// Must be assigned before any of the properties below or ScheduleUpdatesIfNeeded is used,
        /// since they read it without a null check.
        /// </summary>
        public ISettings Settings { get; set; }
        public bool IgnoreSslErrors
        {
            get => Settings.IgnoreSslErrors;
            set => Settings.IgnoreSslErrors = value;
        }

        public bool IndicateFoldersLoadCompletion
        {
            get => Settings.IndicateFoldersLoadCompletion;
            set => Settings.IndicateFoldersLoadCompletion = value;
        }

        public static ConnectionType ConnectionType { get; set; }
        /// <summary>
        /// Msspi makes both UseNortaVioTLS and UseMsspi true, while UseCsr is true only for Durl
        /// and Curl, so no connection type is both CSR and NortaVio TLS.
        /// </summary>
        public static bool UseNortaVioTLS => ConnectionType == ConnectionType.Msspi || ConnectionType == ConnectionType.NortaVioCurl;

        public static bool UseMsspi => ConnectionType == ConnectionType.Msspi;

        public static bool UseCsr => ConnectionType == ConnectionType.Durl || ConnectionType == ConnectionType.Curl;


        public static string KeyPath => System.IO.Path.Combine(PathToKeyStore, "my.key");
        public static byte[] KeyBytes { get; set; }
        public static string CsrPath => System.IO.Path.Combine(PathToKeyStore, "my.csr");
        public static string CrtPath => System.IO.Path.Combine(PathToKeyStore, "my.crt");
        public static string CAPemName => "cacert.pem";
        public static string CAPemPath => Path.Combine(StorageHelper.GetPersonalPath(), CAPemName);

        /// <summary>
        /// Nulls all access-related settings in one SetItems call: auth data, both base addresses,
        /// each module's URL and API prefix, the orders token and the sent push token. The user
        /// global id and the sync-seen marker are not in the list. UpdateOrdersToken then pushes
        /// the now-null token to the orders synchronizer.
        /// </summary>
        public void DeleteAccess()
        {
            var list = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(configAuthDataKey, null),
                new KeyValuePair<string, string>(configMainBaseUriKey, null),
                new KeyValuePair<string, string>(configNortaVioTlsBaseUriKey, null),
                new KeyValuePair<string, string>(ordersTokenKey, null),
                new KeyValuePair<string, string>(ordersUriKey, null),
                new KeyValuePair<string, string>(ordersApiPrefixKey, null),
                new KeyValuePair<string, string>(phonebookUrlKey, null),
                new KeyValuePair<string, string>(phonebookApiPrefixKey, null),
                new KeyValuePair<string, string>(docsUrlKey, null),
                new KeyValuePair<string, string>(docsApiPrefixKey, null),
                new KeyValuePair<string, string>(configDocsSentPushTokenKey, null)
            };
            config.SetItems(list);
            UpdateOrdersToken();
        }

        public void UpdateOrdersToken()
        {
            var token = GetOrdersToken();
            orderSynchronization.UpdateAuthHeader(token);
        }

        public string GetUserGlobalId()
        {
            return config.GetItem(configUserGlobalIdKey);
        }

        /// <summary>
        /// Erases the files inside the key store but keeps the folder itself, so the key, CSR and
        /// certificate paths stay valid for writing again.
        /// </summary>
        public bool ClearKeyStore()
        {
            return StorageHelper.SafeEraseContentOfDirectory(PathToKeyStore);
        }

        #region AuthData

        public string GetAuthData()
        {
            return config.GetItem(configAuthDataKey);
        }

        /// <summary>
        /// Stored as one string with a single space between device id and token, in that order.
        /// </summary>
        public bool SetAuthData(string deviceId, string authToken)
        {
            return config.SetItem(configAuthDataKey, $"{deviceId} {authToken}");
        }

        #endregion

        /// <summary>
        /// Computes the first delay from the last full sync time. With a one-hour period and a last
        /// sync 20 minutes ago, dueSeconds is 2400 and periodSeconds 3600. With no stored result,
        /// lastSync is DateTime.MinValue, the elapsed time exceeds any period, and dueSeconds stays
        /// 0, so a sync is due at once.
        /// </summary>
        public void ScheduleUpdatesIfNeeded()
        {
            var syncPeriod = Settings.AutoSyncPeriodTimeSpan;

            if (!IsPhonebookEnabled || syncPeriod == TimeSpan.FromSeconds(0))
            {
                //не планируем авто-синхронизацию, если отсутствует телефонный справочник или выбран период обновления как "Вручную"
                return;
            }

            var lastSync = GetLastSyncResult()?.LastSyncDateTime ?? DateTime.MinValue;
            var timeSpanFromLastSync = DateTime.Now - lastSync;

            var dueSeconds = 0d;
            if (timeSpanFromLastSync < syncPeriod)
            {
                dueSeconds = (lastSync.Add(syncPeriod) - DateTime.Now).TotalSeconds;
            }

            this.Schedule(dueSeconds, syncPeriod.TotalSeconds);
        }

        public string GetPathToPhotoForAuthorizedUser()
        {
            return Storage.Instance.GetPathToPhotoForAuthorizedUser();
        }

        public string GetPathToProfilePhotoForAuthorizedUser()
        {
            return Storage.Instance.GetPathToProfilePhotoForAuthorizedUser();
        }

        public LastSyncResult GetLastSyncResult()
        {
            return dbStorage.GetLastSyncResult(1);
        }

        /// <summary>
        /// Removes both the preview and the original-size photo for the subscriber the database
        /// reports.
        /// </summary>
        void DbStorage_NeedRemovePhoto(object sender, string serverId)
        {
            dbStorage.photoStorage.Delete(serverId);
            dbStorage.originalPhotoStorage.Delete(serverId);
        }

        void Synchronization_ClearDataAndLogoutRequested(object sender, EventArgs e)
        {
            ClearDataAndLogoutRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Overwrites the preview file and marks it NeedToSend before sending, so the pending state
        /// is in the database even if the send fails. The full-size photo is handled the same way
        /// only when given. File writes sit outside the try, so their exceptions reach the caller;
        /// only send failures become a SynchronizationResult.
        /// </summary>
        public async Task<SynchronizationResult> SaveUserProfilePhotos(byte[] previewPhotoByteArray, byte[] newProfilePhotoByteArray)
        {
            var pathToFile = GetPathToPhotoForAuthorizedUser();
            using (var fileStream = new FileStream(pathToFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                fileStream.Write(previewPhotoByteArray, 0, previewPhotoByteArray.Length);
            }

            dbStorage.UpdateUserPicSyncState(SyncState.NeedToSend);
            var photoInfo = new UserPhotoInfo(pathToFile, Path.GetFileName(pathToFile));

            UserPhotoInfo photoInfo2 = null;
            if (newProfilePhotoByteArray != null)
            {
                var pathToFile2 = GetPathToProfilePhotoForAuthorizedUser();
                using (var fileStream = new FileStream(pathToFile2, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    fileStream.Write(newProfilePhotoByteArray, 0, newProfilePhotoByteArray.Length);
                }
                dbStorage.UpdateUserOriginalPicSyncState(SyncState.NeedToSend);
                photoInfo2 = new UserPhotoInfo(pathToFile2, Path.GetFileName(pathToFile2));
            }
            try
            {

                var sendResult = await synchronization.SendAuthorizedUserPhotoAsync(photoInfo, photoInfo2);
                return sendResult;
            }
            catch (Exception ex)
            {
                var serverResponseEx = ex as ServerResponseException;

                // A string body that parses as a JSON object with an "error" field becomes
                // OtherError with that text. For example, {"error":"too large"} gives OtherError
                // "too large". Any other failure becomes ServerError with the exception message.
                if (serverResponseEx != null && serverResponseEx.Response is StringServerResponse stringResponse)
                {
                    JObject responseObj = null;
                    try
                    {
                        // The as-cast turns a JSON array or a scalar value into null, and the
                        // catch below does the same for text that isn't JSON. Both fall through to
                        // the ServerError result.
                        responseObj = JsonConvert.DeserializeObject(stringResponse.ReceivedText) as JObject;
                    }
                    catch (JsonException)
                    {
                    }
                    if (responseObj != null && responseObj.TryGetValue("error", out var errMessage))
                    {
                        return SynchronizationResult.CreateFromMessage(SynchronizationState.OtherError, errMessage.Value<string>());
                    }
                }
                var result = SynchronizationResult.CreateFromMessage(SynchronizationState.ServerError, ex.Message);
                return result;
            }
        }

        public override void Schedule(double dueSeconds, double periodSeconds)
        {
            LogManager.LogDebug(logTag, $"Schedule dueSeconds = {dueSeconds}, periodSeconds = {periodSeconds}");
            base.Schedule(dueSeconds, periodSeconds);
        }

        /// <summary>
        /// Does not call the base Unschedule. It stops a pending original-photo download and
        /// unschedules the phonebook synchronizer directly.
        /// </summary>
        public override void Unschedule()
        {
            CancelOriginalPhotoDownload();
            synchronization.Unschedule();
        }

        /// <summary>
        /// Cancels the original-photo download and every request of the phonebook synchronizer; the
        /// documents and orders synchronizers are not touched here.
        /// </summary>
        public override void StopUpdating()
        {
            CancelOriginalPhotoDownload();
            synchronization.CancelAllRequests();
        }

        public string SearchCleanText(string searchQuery)
        {
            return dbStorage.SearchCleanText(searchQuery);
        }

        /// <summary>
        /// Saves the reply first, so later QrAuthReply.Load calls
        /// (UpdateBaseUrlOfGostSynchronizations, LogOut, MyUserId) see it. Each module is applied
        /// only when present and Enabled; otherwise its stored settings stay as they were.
        /// </summary>
        public void StoreAndApplyQrAuthReply(QrAuthReply qrAuthReply)
        {
            qrAuthReply.Save();

            void configureIfNeeded(
                string moduleKey,
                SynchronizationBase sync,
                Func<string, bool> storeModuleApiPrefix,
                Func<string, bool> storeModuleHost,
                Action<Module> completion)
            {
                // Handles all three modules, not only documents. The API prefix is stored and
                // applied even when no host is known.
                var docModule = qrAuthReply.Modules.FirstOrDefault(x => x.Name == moduleKey);
                if (docModule?.Enabled == true)
                {
                    var oApiStr = docModule.Api;
                    storeModuleApiPrefix?.Invoke(oApiStr);
                    sync.SetApiPrefix(oApiStr);
                    // The module's own host wins; the reply-wide host is used only when the module
                    // has none.
                    var host = docModule.Host ?? qrAuthReply.Host;
                    if (host != null)
                    {
                        storeModuleHost?.Invoke(host);
                        var hasCert = CheckModuleHasCert(qrAuthReply, moduleKey);
                        if (UseMsspi && hasCert)
                        {
                            var moduleHttpServer = host.Replace("https://", string.Empty);
                            sync.SetBaseUrl(TcpServer.HttpUrl, moduleHttpServer);
                        }
                        else
                        {
                            sync.SetBaseUrl(host);
                        }
                    }
                    completion?.Invoke(docModule);
                }
            }

            configureIfNeeded(PhonebookModuleKey, PhonebookSynchronization, SetPhonebookApiPrefix, SetPhonebookUrl, null);
            configureIfNeeded(DocsModuleKey, DocumentsSynchronization, SetDocumentsApiPrefix, SetDocumentsUrl, null);
            // Only the orders module has a completion step. It stores the user global id and
            // token, then refreshes the orders auth header so the new token takes effect at once.
            configureIfNeeded(OrdersModuleKey, OrderSynchronization, SetOrdersApiPrefix, SetOrdersUrl, (ordersModule) =>
            {
                this.config.SetItem(configUserGlobalIdKey, ordersModule.UserId);
                SetOrdersToken(ordersModule.Token);
                UpdateOrdersToken();
            });
        }

        public void UpdateBaseUrlOfGostSynchronizations()
        {
            string gostServerAddr = UseMsspi ? TcpServer.HttpUrl : ("https://" + GetBaseAddress());

            var qrAuthReply = QrAuthReply.Load();

            void configureIfNeeded(SynchronizationBase sync, string moduleKey, string host)
            {
                if (!CheckModuleHasCert(qrAuthReply, moduleKey))
                {
                    return;
                }

                if (host != null)
                {
                    // Removes the scheme so the synchronizer gets a bare host as its second
                    // argument, which is how StoreAndApplyQrAuthReply calls the same overload.
                    var moduleHttpServer = host.Replace("https://", string.Empty);
                    sync.SetBaseUrl(gostServerAddr, moduleHttpServer);
                }
            }

            configureIfNeeded(DocumentsSynchronization, DocsModuleKey, GetDocumentsUrl());
            configureIfNeeded(PhonebookSynchronization, PhonebookModuleKey, GetPhonebookUrl());
            configureIfNeeded(OrderSynchronization, OrdersModuleKey, GetOrdersUrl());

            SetAuthData();
        }

        #region Order counters

        string LogTag => "DataManager";
        public int TodoOrderCounter { get; private set; }
        public int MyOrderCounter { get; private set; }
        /// <summary>
        /// Always computed from the two parts: 3 to-do plus 2 own orders gives 5.
        /// </summary>
        public int OrderCounter => TodoOrderCounter + MyOrderCounter;

        public event EventHandler<int> TodoOrderCounterUpdated;
        public event EventHandler<int> MyOrderCounterUpdated;
        public event EventHandler<int> OrderCounterUpdated;

        /// <summary>
        /// Orders count as enabled whenever a non-empty orders URL is stored; DeleteAccess clears
        /// it, which makes this false.
        /// </summary>
        public bool IsOrdersEnabled
        {
            get
            {
                var value = config.GetItem(ordersUriKey);
                return !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// The lambda reads MyOrderCounter when the UI thread runs it, not when it is posted. If
        /// the value changes twice before delivery, both handlers receive the later value.
        /// </summary>
        private void OnMyOrderCounterUpdated()
        {
            uiThreadContext.Post(state => MyOrderCounterUpdated?.Invoke(this, MyOrderCounter), null);
        }

        private void OnTodoOrderCounterUpdated()
        {
            uiThreadContext.Post(state => TodoOrderCounterUpdated?.Invoke(this, TodoOrderCounter), null);
        }

        private void OnOrderCounterUpdated()
        {
            uiThreadContext.Post(state => OrderCounterUpdated?.Invoke(this, OrderCounter), null);
        }

        /// <summary>
        /// fireTotalEvent lets SetOrderCounter change both parts while raising the total event only
        /// once.
        /// </summary>
        private void SetTodoOrderCounter(int newTodoCount, bool fireTotalEvent)
        {
            TodoOrderCounter = newTodoCount;
            OnTodoOrderCounterUpdated();

            if (fireTotalEvent)
            {
                OnOrderCounterUpdated();
            }
        }

        private void SetMyOrderCounter(int newMyCount, bool fireTotalEvent)
        {
            MyOrderCounter = newMyCount;
            OnMyOrderCounterUpdated();

            if (fireTotalEvent)
            {
                OnOrderCounterUpdated();
            }
        }

        /// <summary>
        /// Returns null rather than a folder path when no file name is given.
        /// </summary>
        public string GetAudioPath(string audioFilename)
        {
            if (String.IsNullOrEmpty(audioFilename))
            {
                return null;
            }

            return Path.Combine(fileStorage.PathToAudio, audioFilename);
        }   




        /// <summary>
        /// Unlike GetAudioPath there is no empty check here; Path.Combine throws on a null name.
        /// </summary>
        public string FilePath(string fileName)
        {
            return Path.Combine(fileStorage.PathToFiles, fileName);
        }

        public void SetOrderCounter(int newTodoCount, int newMyCount)
        {
            LogManager.LogDebug(logTag, $"{nameof(SetOrderCounter)}, todo = {newTodoCount}, my = {newMyCount}");

            SetTodoOrderCounter(newTodoCount, fireTotalEvent: false);
            SetMyOrderCounter(newMyCount, fireTotalEvent: false);
            OnOrderCounterUpdated();
        }

        #endregion

        #region Errand module

        public string GetOrdersToken()
        {
            var value = config.GetItem(ordersTokenKey);
            return value;
        }

        public bool SetOrdersToken(string token)
        {
            return config.SetItem(ordersTokenKey, token);
        }

        public string GetOrdersUrl()
        {
            var value = config.GetItem(ordersUriKey);
            return value;
        }

        public bool SetOrdersUrl(string baseUrl)
        {
            return config.SetItem(ordersUriKey, baseUrl);
        }

        /// <summary>
        /// Defaults to "api" when nothing is stored, while the documents and phonebook prefix
        /// getters return null in that case.
        /// </summary>
        public string GetOrdersApiPrefix()
        {
            return config.GetItem(ordersApiPrefixKey) ?? "api";
        }

        public bool SetOrdersApiPrefix(string apiPrefix)
        {
            return config.SetItem(ordersApiPrefixKey, apiPrefix);
        }

        #endregion

        public List<PhoneType> GetPhoneTypes()
        {
            return dbStorage.GetPhoneTypes();
        }


        #region Documents

        /// <summary>
        /// Returns this same instance, so document calls and phonebook calls reach one object.
        /// </summary>
        public DataManager Documents => this;

        /// <summary>
        /// Enabled exactly when a non-empty documents URL is stored.
        /// </summary>
        public bool IsDocumentsEnabled
        {
            get
            {
                var value = config.GetItem(docsUrlKey);
                return !string.IsNullOrEmpty(value);
            }
        }

        public DateTime LastRefreshActionDt { get; set; }
        public int NewDocumentCounter { get; private set; }
        public CreateDocumentParams CreateDocumentParams { get; private set; }

        public event EventHandler<int> NewDocumentCounterUpdated;

        public string PathToDocScan => Storage.Instance.PathToDocScan;

        bool DocumentsSetSendPushToken(string pushToken)
        {
            return config.SetItem(configDocsSentPushTokenKey, pushToken);
        }

        /// <summary>
        /// As with the order counters, NewDocumentCounter is read when the posted callback runs on
        /// the UI thread.
        /// </summary>
        private void OnNewDocumentCounterUpdated()
        {
            uiThreadContext.Post(state => NewDocumentCounterUpdated?.Invoke(this, NewDocumentCounter), null);
        }

        public string GetDocumentsUrl()
        {
            var value = config.GetItem(docsUrlKey);
            return value;
        }

        public bool SetDocumentsUrl(string baseUrl)
        {
            return config.SetItem(docsUrlKey, baseUrl);
        }

        public string GetDocumentsApiPrefix()
        {
            var value = config.GetItem(docsApiPrefixKey);
            return value;
        }

        public bool SetDocumentsApiPrefix(string apiPrefix)
        {
            return config.SetItem(docsApiPrefixKey, apiPrefix);
        }

        public string DocumentsGetSentPushToken()
        {
            var value = config.GetItem(configDocsSentPushTokenKey);
            return value;
        }

        /// <summary>
        /// Starts true so the first call in each process sends even if the stored token matches. It
        /// is cleared before the send, so after a failed first try, later calls resend only if the
        /// current token differs from the stored one.
        /// </summary>
        bool needForceSendPushTokenDuringThisLaunch = true;


        /// <summary>
        /// Does nothing without a device token, and does nothing when the token equals the last one
        /// sent successfully, unless this is the first call since launch. A non-empty Error in the
        /// response is thrown and then caught, so every failure is only logged. The token is stored
        /// only when Status is true.
        /// </summary>
        public async Task DocumentsSendPushTokenIfNeeded(bool requestBadgePushIfNeeded = false)
        {
            var token = DeviceToken;
            if (string.IsNullOrEmpty(token))
            {
                return;
            }
            if(token == DocumentsGetSentPushToken() && !needForceSendPushTokenDuringThisLaunch)
            {
                // токен не изменился с прошлого раза, значит уже было передано успешно
                return;
            }
            needForceSendPushTokenDuringThisLaunch = false;

            try
            {
                var resp = await documentsSynchronization.SendPushToken(token);
                if (!string.IsNullOrEmpty(resp.Error))
                {
                    throw new Exception(resp.Error);
                }
                if (resp.Status)
                {
                    if (requestBadgePushIfNeeded)
                    {
                        // чтобы Android умел на лету обновлять счетчик на иконке приложения
                        if (string.IsNullOrEmpty(DocumentsGetSentPushToken())) // не переотправлять 
                        {
                            await documentsSynchronization.SendPushForBadgeCounter(token);
                        }
                    }
                    DocumentsSetSendPushToken(token);
                    LogManager.LogInfo(logTag, $"Updated documents push token");
                }
                else
                {
                    LogManager.LogError(logTag, $"{nameof(DocumentsSendPushTokenIfNeeded)} returned false status");
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError(logTag, $"{nameof(DocumentsSendPushTokenIfNeeded)}: {ex}");
            }
        }

        public void SetNewDocumentCounter(int newCount)
        {
            NewDocumentCounter = newCount;
            OnNewDocumentCounterUpdated();
        }


        /// <summary>
        /// Throws when no QR auth reply is saved. With no logout route, the documents synchronizer
        /// logs out. Otherwise the returned task is the POST itself, so the response status is not
        /// checked here.
        /// </summary>
        public Task LogOut()
        {
            var qrAuthReply = QrAuthReply.Load();
            if (qrAuthReply == null)
            {
                throw new Exception("QrAuthReply is null");
            }
            var logoutRout = qrAuthReply.Routes.GetLogoutRoute();

            if (string.IsNullOrEmpty(logoutRout))
            {
                return documentsSynchronization.LogOut();
            }
            else
            {
                //Туда же передавать пустой пост запрос без заголовков.
                LogManager.LogTrace(nameof(LogOut), "Logout route is " + logoutRout);
                var httpClient = HttpHelper.CreateNewHttpClientCurlTLS();
                return httpClient.PostAsync(logoutRout, null);
            }
        }

        /// <summary>
        /// Replaces a null CreateDocumentParams with a default object, so after a successful call
        /// the property is never null.
        /// </summary>
        public async Task<FolderList> GetFoldersAndInitialData()
        {
            var (folders, createDocumentParams) = await documentsSynchronization.GetFoldersAndInitialData();
            this.CreateDocumentParams = createDocumentParams ?? new CreateDocumentParams();
            return folders;
        }

        #endregion


        #region Phonebook

        public Department CurrentDepartment { get; private set; }
        public bool IsDepartmentSyncEnded { get; private set; }
        public event EventHandler DepartmentsSyncEnded;

        public void SetCurrentDepartment(Department department)
        {
            CurrentDepartment = department;
        }

        /// <summary>
        /// Enabled exactly when a non-empty phonebook URL is stored. This also decides which
        /// synchronizer downloads photos and which path UpdateUserProfileDataIfNeeded takes.
        /// </summary>
        public bool IsPhonebookEnabled
        {
            get
            {
                var value = config.GetItem(phonebookUrlKey);
                return !string.IsNullOrEmpty(value);
            }
        }

        public bool SetPhonebookUrl(string baseUrl)
        {
            return config.SetItem(phonebookUrlKey, baseUrl);
        }

        public bool SetPhonebookApiPrefix(string apiPrefix)
        {
            return config.SetItem(phonebookApiPrefixKey, apiPrefix);
        }

        public string GetPhonebookUrl()
        {
            var value = config.GetItem(phonebookUrlKey);
            return value;
        }

        public string GetPhonebookApiPrefix()
        {
            var value = config.GetItem(phonebookApiPrefixKey);
            return value;
        }

        public Department GetDepartmentByServerId(string serverId)
        {
            var department = dbStorage.GetDepartment(serverId);
            return department;
        }

        public Department GetDepartmentByGroupId(string groupId)
        {
            return dbStorage.GetDepartmentByGroupId(groupId);
        }

        /// <summary>
        /// Without a stored user profile, the list comes back unchanged. When the user's GroupId
        /// matches a department, the list is also unchanged. Otherwise the user's own subscriber
        /// record is looked up, and the root department matching its DepartmentServerId is removed
        /// from the list.
        /// </summary>
        public List<Department> GetRootDepartments()
        {
            var list = dbStorage.GetRootDepartments();
            var user = GetUserData();
            if (user == null)
            {
                return list;
            }
            var userGroupId = user.GroupId;
            var rootCurrentDepartment = GetDepartmentByGroupId(userGroupId);
            if (rootCurrentDepartment == null)
            {
                var sub = GetSubscriber(user.ServerId);
                rootCurrentDepartment = list.FirstOrDefault(x => x.ServerId == sub.DepartmentServerId);
                if (rootCurrentDepartment != null)
                {
                    list.Remove(rootCurrentDepartment);
                }
            }
            return list;
        }

        public List<Department> GetDepartmentsBySearchQuery(CancellationToken ct, string searchQuery)
        {
            var list = dbStorage.GetDepartmentsBySearchQuery(ct, searchQuery);
            return list;
        }

        public List<Department> GetDirectChildsOfDepartmentByParentId(string serverId)
        {
            var list = dbStorage.GetDirectChildsOfDepartment(serverId);
            return list;
        }

        public List<SubscriberBase> GetSubscriberBaseListByDepartmentServerId(string departmentServerId)
        {
            var list = dbStorage.GetSubscriberBaseListByDepartmentServerId(departmentServerId);
            return list;
        }

        public SubscriberBaseWithPhotoState GetSubscriberBaseWithPhotoState(string serverId)
        {
            var subscriber = dbStorage.GetSubscriberBaseWithPhotoState(serverId);
            return subscriber;
        }

        public Subscriber GetSubscriber(string serverId)
        {
            var subscriber = dbStorage.GetSubscriber(serverId);
            return subscriber;
        }

        /// <summary>
        /// Fetches profile JSON for one subscriber and upserts it with its phones. It returns null
        /// when the JSON deserializes to null or when any step throws; errors are logged, not
        /// rethrown.
        /// </summary>
        public async Task<SubscriberWithPhones> UpdateSubscriber(string serverId)
        {
            try
            {
                var json = await synchronization.GetUserProfileData(serverId);
                SubscriberWithPhones subscriber = JsonConvert.DeserializeObject<SubscriberWithPhones>(json);
                if (subscriber != null)
                {
                    dbStorage.UpsertSubscribersWithPhones(new List<SubscriberWithPhones> { subscriber });
                }
                return subscriber;
            }
            catch (Exception ex)
            {
                LogManager.LogError(logTag, $"{nameof(UpdateSubscriber)}: {ex}");
                return null;
            }
        }

        public List<SubscriberForSearch> Search(CancellationToken ct, string searchQuery, Department department, int limit)
        {
            var result = dbStorage.Search(ct, searchQuery, department, limit);

            return result;
        }

        /// <summary>
        /// Task.Run moves the database query off the calling thread.
        /// </summary>
        public Task<List<SubscriberForSearch>> GetSubscriberForSearchTaskAsync(string serverId)
        {
            return Task.Run(() => GetSubscriberForSearch(serverId));
        }

        public List<SubscriberForSearch> GetSubscriberForSearch(string departmentServerId)
        {
            return dbStorage.GetSubscriberForSearch(departmentServerId);
        }

        public Task<bool> DownloadSubscriberPhoto(SubscriberBaseWithPhotoState subscriber)
        {
            return DownloadPhoto(subscriber, dbStorage.photoStorage);
        }

        public Task<bool> DownloadSubscriberOriginPhoto(SubscriberBaseWithPhotoState subscriber)
        {
            return DownloadPhoto(subscriber, dbStorage.originalPhotoStorage);
        }

        /// <summary>
        /// Marks the stored state DownloadingNow before starting, so DownloadPhotoBySubscriberAsync
        /// skips subscribers already in progress. The phonebook synchronizer downloads when the
        /// phonebook is enabled, otherwise the documents one. A zero-length file counts as
        /// DownloadError. A missing file makes FileInfo.Length throw, which the catch also records
        /// as DownloadError.
        /// </summary>
        async Task<bool> DownloadPhoto(SubscriberBaseWithPhotoState subscriber, DatabaseStorage.PhotoStorage photoStorage)
        {
            try
            {
                photoStorage.UpdateDownloadState(subscriber, DownloadState.DownloadingNow);
                string pathToFile = photoStorage.GetPath(subscriber.ServerId);
                var url = photoStorage.GetUrl(subscriber);
                if (IsPhonebookEnabled)
                {
                    await synchronization.DownloadFile(url, pathToFile);
                }
                else
                {
                    await documentsSynchronization.DownloadFile(url, pathToFile);
                }
                var file = new FileInfo(pathToFile);
                if (file.Length == 0)
                {
                    photoStorage.UpdateDownloadState(subscriber, DownloadState.DownloadError);
                    return false;
                }
                photoStorage.UpdateDownloadState(subscriber, DownloadState.Downloaded);
                return true;
            }
            catch (Exception ex)
            {
                photoStorage.UpdateDownloadState(subscriber, DownloadState.DownloadError);
                LogManager.LogError(logTag, $"{nameof(DownloadPhoto)} error for subscriber {subscriber.ServerId}, {ex}");
                return false;
            }
        }

        public async Task DownloadPhotoBySubscriberAsync(SubscriberBaseWithPhotoState subscriber)
        {
            // An empty PhotoUrl means the subscriber has no photo, so any local preview file is
            // erased instead of downloaded.
            if (string.IsNullOrEmpty(subscriber.PhotoUrl))
            {
                var photoPath = GetPathPhotoBySubscriberServerId(subscriber.ServerId);
                if (File.Exists(photoPath))
                {
                    StorageHelper.SafeEraseFile(photoPath);
                }
                return;
            }
            // Starts a download only when the subscriber's PhotoLoaded is neither Downloaded nor
            // DownloadingNow. Success is raised on the UI thread with the subscriber's server id.
            if (subscriber != null
                && subscriber.PhotoLoaded != DownloadState.Downloaded
                && subscriber.PhotoLoaded != DownloadState.DownloadingNow)
            {
                var isSuccess = await DownloadSubscriberPhoto(subscriber);

                if (isSuccess)
                {
                    uiThreadContext.Post(state => DownloadPhotoSuccess?.Invoke(this, subscriber.ServerId), null);
                }
            }
        }

        /// <summary>
        /// Sets the stored preview state back to NotLoaded, so a later download check no longer
        /// treats the photo as present.
        /// </summary>
        public void ResetPhotoDownloadState(SubscriberBaseWithPhotoState subscriber)
        {
            dbStorage.photoStorage.UpdateDownloadState(subscriber, DownloadState.NotLoaded);
        }

        /// <summary>
        /// Holds at most one original-photo task and the subscriber it belongs to. Cancel cancels
        /// the current token source, replaces it with a fresh one for the next download, and
        /// empties the slot, but only when a task is present.
        /// </summary>
        class PhotoDownload
        {
            public void Cancel()
            {
                lock (this)
                {
                    if (Task != null)
                    {
                        cts.Cancel();
                        cts = new CancellationTokenSource();
                        SetTask(null, null);
                    }
                }
            }
            public Task Task { get; private set; }
            public string ServerId { get; private set; }
            public CancellationToken Token => cts.Token;

            CancellationTokenSource cts = new CancellationTokenSource();

            public void SetTask(string serverId, Task task)
            {
                ServerId = serverId;
                Task = task;
            }
        }

        readonly PhotoDownload originalPhotoDownload = new PhotoDownload();

        /// <summary>
        /// Takes the same lock as GetOriginalPhotoBySubscriber. Monitor locks are reentrant, so the
        /// call made inside that method's lock does not deadlock.
        /// </summary>
        public void CancelOriginalPhotoDownload()
        {
            lock (this)
            {
                originalPhotoDownload.Cancel();
            }
        }

        /// <summary>
        /// Returns a cached path when the original is already marked Downloaded and its file
        /// exists, and null when there is no original URL. Otherwise one download is shared per
        /// subscriber: a request for another subscriber cancels and replaces the current one, and a
        /// repeat request for the same subscriber awaits the running task.
        /// </summary>
        public async Task<string> GetOriginalPhotoBySubscriber(SubscriberBaseWithPhotoState subscriber)
        {
            if (String.IsNullOrEmpty(subscriber?.OriginalPhotoUrl))
            {
                return null;
            }

            var photoPath = dbStorage.originalPhotoStorage.GetPath(subscriber.ServerId);
            if (subscriber.OriginalPhotoLoaded == DownloadState.Downloaded && File.Exists(photoPath))
            {
                return photoPath;
            }
            Task task;
            lock (this)
            {
                if (originalPhotoDownload.Task != null && originalPhotoDownload.ServerId != subscriber.ServerId)
                {
                    CancelOriginalPhotoDownload();
                }
                if (originalPhotoDownload.Task == null)
                {

                    originalPhotoDownload.SetTask(subscriber.ServerId,
                        DownloadSubscriberOriginPhoto(subscriber));
                }
                task = originalPhotoDownload.Task;
            }
            // The await sits outside the lock because C# does not allow await inside a lock block.
            await task;
            lock (this)
            {
                // Clears the slot only if it still holds this task. A download for another
                // subscriber started meanwhile stays in place.
                if (task == originalPhotoDownload.Task)
                {
                    originalPhotoDownload.SetTask(null, null);
                }
            }
            // The result depends only on whether the file exists, not on the download state.
            return File.Exists(photoPath) ? photoPath : null;
        }

        public string GetPathPhotoBySubscriberServerId(string subscriberServerId)
        {
            return dbStorage.photoStorage.GetPath(subscriberServerId);
        }

        public List<SubscriberBaseWithLastCalled> GetSubscriberLastCalledList()
        {
            return dbStorage.GetSubscriberLastCalledList();
        }

        public Task<List<SubscriberForSearch>> SearchSubscriberByShortNameTaskAsync(string searchText)
        {
            return Task.Run(() => dbStorage.SearchSubscriberByShortName(searchText));
        }

        public void UpdateLastCalled(int subscriberId, DateTime? lastCalled)
        {
            dbStorage.UpdateLastCalled(subscriberId, lastCalled);
        }

        #region OrganizationUnit with Subscribers

        public OrganizationUnit GetOrganizationUnit(string serverId)
        {
            return dbStorage.GetOrganizationUnit(serverId);
        }

        public List<OrganizationUnit> GetOrganizationUnitWithSubscribers(string groupId)
        {
            return dbStorage.GetOrganizationUnitsByGroupId(groupId, true);
        }
        #endregion

        void Synchronization_DepartmentsSyncEnded(object sender, EventArgs e)
        {
            // The flag is set before the event is posted, so UI handlers see IsDepartmentSyncEnded
            // as true.
            IsDepartmentSyncEnded = true;
            OnDepartmentsSyncEnded(e);
        }

        void Synchronization_FullSyncEnded(object sender, SynchronizationResult e)
        {
            // Stored under id 1, the same id GetLastSyncResult reads, with the local time at which
            // the end event arrived.
            dbStorage.SetLastSyncResult(new LastSyncResult(1, DateTime.Now, e));
        }

        /// <summary>
        /// Reopens the core only after ClearStorage finishes, so the database and directories are
        /// recreated over the cleared storage.
        /// </summary>
        async void Synchronization_ClearDataRequested(object sender, EventArgs e)
        {
            await ClearStorage();
            OpenCore();
        }

        /// <summary>
        /// Raised on the synchronizer's thread, unlike the posted DownloadPhotoSuccess in
        /// DownloadPhotoBySubscriberAsync.
        /// </summary>
        void Synchronization_DownloadPhotoSuccess(object sender, string subscriberServerId)
        {
            DownloadPhotoSuccess?.Invoke(this, subscriberServerId);
        }

        /// <summary>
        /// Downloads the user's preview photo unless it is already marked Downloaded.
        /// UserProfileDataUpdated is raised from finally, so it fires on every path, including the
        /// early return and a logged error.
        /// </summary>
        private async void Synchronization_UserProfileDataUpdated(object sender, User newUserProfileData)
        {
            try
            {
                var subscriber = dbStorage.GetSubscriberBaseWithPhotoState(newUserProfileData.ServerId);
                if (subscriber != null)
                {
                    if (subscriber.PhotoLoaded == DownloadState.Downloaded)
                    {
                        return;
                    }

                    await DownloadPhotoBySubscriberAsync(subscriber);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError(photoLogTag, $"{nameof(Synchronization_UserProfileDataUpdated)}: {ex}");
            }
            finally
            {
                OnUserProfileDataUpdated();
            }
        }

        protected virtual void OnDepartmentsSyncEnded(EventArgs e)
        {
            uiThreadContext.Post(state => DepartmentsSyncEnded?.Invoke(this, e), null);
        }

        #region User Profile Data
        public static bool OnlyValidate = false;

        /// <summary>
        /// Caches the first non-null of the profile's ServerId and the saved reply's UserId. A null
        /// result is not cached, so it is looked up again next time; ClearMyUserId forces a fresh
        /// lookup.
        /// </summary>
        string myUserId = null;
        public string MyUserId
        {
            get
            {
                if (myUserId == null)
                {
                    myUserId = GetUserData()?.ServerId ?? QrAuthReply.Load()?.UserId?.ToString();
                }
                return myUserId;
            }
        }

        public User GetUserData()
        {
            var user = dbStorage.GetUserProfileData();
            return user;
        }

        /// <summary>
        /// These two fields throttle UpdateUserProfileDataIfNeeded: one is the running or last sync
        /// task, the other the time of the last successful phonebook profile sync.
        /// OnUserProfileDataCleared resets both.
        /// </summary>
        Task userProfileDataSyncTask = Task.CompletedTask;
        DateTime userProfileDataLastSyncDt = DateTime.MinValue;

        /// <summary>
        /// Skips the call while a sync is still running, or when less than profileSyncBreakInHours
        /// have passed since the last profile sync. With the phonebook enabled it also skips if a
        /// full sync ended within that window. For example, a profile sync 5 hours ago but a full
        /// sync 1 hour ago means no sync. Without the phonebook, the documents user is fetched
        /// instead.
        /// </summary>
        public void UpdateUserProfileDataIfNeeded()
        {
            if (!userProfileDataSyncTask.IsCompleted)
            {
                return;
            }

            var timeFromLastSync = DateTime.Now - userProfileDataLastSyncDt;
            if (timeFromLastSync.TotalHours < profileSyncBreakInHours)
            {
                return;
            }

            if (IsPhonebookEnabled)
            {
                var lastSync = GetLastSyncResult()?.LastSyncDateTime ?? DateTime.MinValue;
                var timeSpanFromLastSync = DateTime.Now - lastSync;

                if (timeSpanFromLastSync.TotalHours < profileSyncBreakInHours)
                {
                    return;
                }
                userProfileDataSyncTask = Task.Run(() => SyncPhonebookUserProfileDataAsyncSafe());
            }
            else
            {
                userProfileDataSyncTask = Task.Run(() => SyncDocumentUserProfileDataAsyncSafe());
            }
            userProfileDataSyncTask.DoNotAwait();
        }

        public void ClearMyUserId()
        {
            myUserId = null;
        }

        /// <summary>
        /// The timestamp is set only on success, so after a failure the next eligible call tries
        /// again.
        /// </summary>
        private async Task SyncPhonebookUserProfileDataAsyncSafe()
        {
            try
            {
                await synchronization.SyncUserProfileDataAsync();
                userProfileDataLastSyncDt = DateTime.Now;
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());
            }
        }

        /// <summary>
        /// Builds phonebook-style records from the documents user so that GetUserData,
        /// GetSubscriber and department lookups work without the phonebook module. It writes the
        /// user, then the user's organization as a department, then a subscriber with an empty
        /// phone list. The update event is posted to the UI thread only after all three writes; an
        /// error partway is logged, and the earlier writes remain.
        /// </summary>
        private async Task SyncDocumentUserProfileDataAsyncSafe()
        {
            try
            {
                var user = await documentsSynchronization.GetUser();
                var userData = new User
                {
                    ServerId = user.ServerId,
                    Fio = user.FullName,
                    ShortName = user.ShortName,
                    Pic = user.PhotoUrl,
                    OriginalPic = user.OriginalPhotoUrl
                };
                dbStorage.UpsertUserDataByServerId(userData);

                var department = new Department
                {
                    ServerId = user.Organization.Id,
                    Name = user.Organization.Name
                };
                dbStorage.UpsertDepartments(new List<Department> { department });

                var subscriber = new SubscriberWithPhones
                {
                    ServerId = user.ServerId,
                    Post = user.Post,
                    Fio = user.FullName,
                    ShortName = user.ShortName,
                    OriginalPhotoUrl = user.OriginalPhotoUrl,
                    PhotoUrl = user.PhotoUrl,
                    PhoneList = new List<SubscriberPhone>()
                };
                dbStorage.UpsertSubscribersWithPhones(new List<SubscriberWithPhones> { subscriber });

                uiThreadContext.Post(state => OnUserProfileDataUpdated(), null);
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());
            }
        }

        /// <summary>
        /// Resets the throttle but leaves the cached MyUserId as it is.
        /// </summary>
        void OnUserProfileDataCleared()
        {
            userProfileDataSyncTask = Task.CompletedTask;
            userProfileDataLastSyncDt = DateTime.MinValue;
        }

        /// <summary>
        /// Runs on the caller's thread: on the UI thread from the documents sync, and on whatever
        /// thread the phonebook synchronizer raises its update from.
        /// </summary>
        void OnUserProfileDataUpdated()
        {
            UserProfileDataUpdated?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler UserProfileDataUpdated;
        #endregion

        #endregion
    }
}
