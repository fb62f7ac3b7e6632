/*
 * Drives the top-level documents screen. It loads the folder list from dataManager into a
 * DocumentFoldersAdapter, turns the adapter's click events into navigation to child fragments, and
 * shows an error panel when the data manager reports server or connection trouble. UpdateData
 * reloads the folders, and the data is marked stale from OnResume, from document push
 * notifications and from the static RequestUpdate event. Each reload cancels the one before it
 * through loadCts. While retrievedInitialData is false, a load also fetches initial data and
 * applies feature flags. The secure-connection dialog chains certificate import, installation and
 * license-entry fragments, which end by switching the app's connection type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using DocumentManager2.Common.Sign;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;
using Folder = PhoneBook.Core.BusinessLayer.Model.Documents.Folder;

namespace PhoneBook.Droid
{
    using System.Linq;
    using Utility;

    public class DocumentFoldersFragment : BaseUpdatableCollectionFragment<DocumentFoldersAdapter>
    {
        #region private events

        /// <summary>
        /// Static, so one RequestUpdate call reaches every instance that subscribed in OnCreate and
        /// has not yet been destroyed.
        /// </summary>
        private static event Action UpdateRequested;

        #endregion

        #region private fields

        /// <summary>
        /// Replaced on each ReloadFolders call and cancelled on pause or on a certificate error, so
        /// a late result from an abandoned load is dropped.
        /// </summary>
        private CancellationTokenSource loadCts;
        /// <summary>
        /// Start time of the last load that completed. It stays at the default value until one
        /// succeeds, which HasDataEverLoaded checks. OnResume compares it with
        /// dataManager.LastRefreshActionDt.
        /// </summary>
        private DateTime lastUpdateDataDt;
        /// <summary>
        /// The adapter's loader is shown only before the first load of this instance; later reloads
        /// rely on the pull-to-refresh indicator.
        /// </summary>
        private bool loaderShownAtLeastOnce;

        /// <summary>
        /// Static, so it outlives fragment instances. While false, the next load calls
        /// GetFoldersAndInitialData and OnFeaturesUpdated. SetNotRetrievedInitialData clears it to
        /// force that path again.
        /// </summary>
        private static bool retrievedInitialData;

        #endregion

        #region ctor

        public static DocumentFoldersFragment NewInstance()
        {
            return new DocumentFoldersFragment();
        }

        #endregion

        #region private properties

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;
        private bool HasDataEverLoaded => !DateTimeHelper.IsEmpty(lastUpdateDataDt);

        private string LogTag => nameof(DocumentFoldersFragment);

        private PushNotificationHandler PushNotificationHandler => PushNotificationHandler.Instance;

        private bool IsLoaderShown => Adapter.IsLoaderShown;

        #endregion

        #region public properties

        public override bool IsAppBarVisible => false;

        public override bool IsTabBarVisible => true;

        public override int StatusBarColorResId => AppBarColorResId;
        public override int AppBarColorResId => Resource.Color.blueStart;
        protected override int LayoutId => Resource.Layout.fragment_document_folders;

        protected override int SwipeRefreshLayoutId => Resource.Id.swipeRefreshLayout;

        protected override int RecyclerViewId => Resource.Id.recyclerView;

        #endregion

        #region protected properties

        protected override DocumentFoldersAdapter CreateAdapter()
        {
            DocumentFoldersAdapter adapter = new DocumentFoldersAdapter();
            adapter.SecureConnectionClicked += HandleSecureConnectionClicked;
            adapter.SearchButtonClicked += HandleSearchButtonClicked;
            adapter.AllDocumentsClicked += HandleAllDocumentsClicked;
            adapter.NewDocumentsClicked += HandleNewDocumentsClicked;
            adapter.ItemClicked += HandleItemClicked;
            return adapter;
        }

        protected override void UpdateData()
        {
            ReloadFolders();
        }

        #endregion

        #region public methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            UpdateRequested += HandleUpdateRequested;
            this.PushNotificationHandler.DocumentNotificationReceived += HandleDocumentNotificationReceived;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated view is kept and returned on re-attach, so the adapter's recycler view
            // reference is set up only once.
            if (this.view != null)
            {
                return this.view;
            }
            this.view = base.OnCreateView(inflater, container, savedInstanceState);
            // A weak reference lets the adapter reach the recycler view without keeping it alive.
            this.Adapter.RecyclerViewWeakReference = new WeakReference<RecyclerView>(this.RecyclerView);

            return view;
        }

        public override void OnResume()
        {
            // For example, if the data manager refreshed at 10:05 and this screen last loaded data
            // fetched from 10:00, the screen is marked for reload. It is also marked when nothing
            // has loaded yet.
            if (dataManager.LastRefreshActionDt > this.lastUpdateDataDt || !this.HasDataEverLoaded)
            {
                base.SetNeedsUpdateData();
            }
            this.RemoveTransferRightsContext();
            base.OnResume();
        }

        public override void OnPause()
        {
            // Cancelling makes the pending load skip both its result and its finally block, so the
            // refresh indicator and loader are cleared here instead.
            if (loadCts != null)
            {
                loadCts.Cancel();
            }

            if (SwipeRefreshLayout.Refreshing)
            {
                SwipeRefreshLayout.Refreshing = false;
            }

            if (IsLoaderShown)
            {
                HideLoader();
            }

            base.OnPause();
        }

        public override void OnDestroy()
        {
            // The event is static and would otherwise keep calling into this destroyed fragment.
            UpdateRequested -= HandleUpdateRequested;
            this.PushNotificationHandler.DocumentNotificationReceived -= HandleDocumentNotificationReceived;

            base.OnDestroy();
        }

        protected override void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            // Reports an analytics event before the base class handles the pull-to-refresh.
            YandexMetrica.Implementation.ReportEvent("Потянули для обновления на главном экране");

            base.SwipeRefreshLayout_Refresh(sender, e);
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // These data manager notifications fill the adapter's error panel; they are attached
            // and detached together with the base class subscriptions.
            dataManager.TechnicalWorksReceived += DataManager_TechnicalWorksReceived;
            dataManager.InternalServerErrorReceived += DataManager_InternalServerErrorReceived;
            dataManager.ServerUnavailableReceived += DataManager_ServerUnavailableReceived;
            dataManager.ConnectFailed += DataManager_ConnectFailed;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            dataManager.TechnicalWorksReceived -= DataManager_TechnicalWorksReceived;
            dataManager.InternalServerErrorReceived -= DataManager_InternalServerErrorReceived;
            dataManager.ServerUnavailableReceived -= DataManager_ServerUnavailableReceived;
            dataManager.ConnectFailed -= DataManager_ConnectFailed;
        }

        public static void RequestUpdate()
        {
            // Does nothing when no instance is subscribed.
            UpdateRequested?.Invoke();
        }

        public static void SetNotRetrievedInitialData()
        {
            retrievedInitialData = false;
        }

        #endregion

        #region private methods

        private void ReloadFolders()
        {
            // Cancelling the previous load first means only the newest load may apply results or
            // reset indicators.
            if (loadCts != null)
            {
                loadCts.Cancel();
            }
            loadCts = new CancellationTokenSource();
            var token = loadCts.Token;

            // Once the first attempt finishes, successful or not, the continuation retries every
            // second until some load has succeeded or the token is cancelled. Each retry is posted
            // to the main looper because ReloadFolders touches views.
            ReloadFolders(token).ContinueWith(async task =>
            {
                while (!HasDataEverLoaded && !token.IsCancellationRequested)
                {
                    await Task.Delay(1000);
                    using (var handler = new Handler(this.Context.MainLooper))
                    {
                        handler.Post(() =>
                        {
                            ReloadFolders(token); // случай, если после перезапуска приложения сразу в фоне пришло обновление
                        });
                    }
                }
            });
        }

        // UI thread
        private async Task ReloadFolders(CancellationToken ct)
        {
            try
            {
                // During a pull-to-refresh the swipe indicator is already visible, so the
                // adapter's loader is hidden instead of shown.
                if (SwipeRefreshLayout.Refreshing)
                {
                    if (IsLoaderShown)
                    {
                        HideLoader();
                    }
                }
                else if (!loaderShownAtLeastOnce)
                {
                    ShowLoader();
                    loaderShownAtLeastOnce = true;
                }

                // Taken before the request, so a refresh the data manager records while the
                // request runs is newer than this value and causes another reload on the next
                // resume.
                DateTime updateDataDt = DateTime.Now;

                // The first load after a reset uses the call that also brings initial data; later
                // loads only fetch folders.
                FolderList list = retrievedInitialData
                ? await dataManager.DocumentsSynchronization.GetFolders(null)
                : await dataManager.GetFoldersAndInitialData();
                // A cancelled load discards its result and leaves lastUpdateDataDt unchanged.
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                Adapter.HideErrorView();

                var folders = list.List;

                // For example, two folders with Count 3 and 5 and Badge 1 and 0 give a total of 8
                // and a new-documents count of 1. The new count goes to the data manager before
                // the adapter receives the data.
                var totalCount = folders.Sum(x => x.Count);
                var newDocsCount = folders.Sum(x => x.Badge);
                dataManager.SetNewDocumentCounter(newDocsCount);

                Adapter.SetData(folders, totalCount, newDocsCount);
                // Feature-dependent UI is refreshed once per initial-data fetch, and only after
                // the adapter already holds the folders.
                if (!retrievedInitialData)
                {
                    OnFeaturesUpdated();
                    retrievedInitialData = true;
                }

                lastUpdateDataDt = updateDataDt;
            }
            catch (Core.Exception495 ex)
            {
                // The exception text is joined with CrtHelper.PeriodOfValidity and shown in an
                // alert. Cancelling loadCts stops the retry loop and makes the finally block skip
                // its cleanup, so the loader is hidden here.
                var message = ex.Message + " " + CrtHelper.PeriodOfValidity;
                LogManager.LogError(LogTag, message);
                FragmentActivity.Alert("", message, "OK", true);

                loadCts.Cancel();

                if (IsLoaderShown)
                {
                    HideLoader();
                }
            }
            catch (Exception ex)
            {
                // Other failures are only logged. If nothing has loaded yet, the retry loop tries
                // again a second later.
                LogManager.LogError(LogTag, ex.ToString());
            }
            finally
            {
                // A load superseded by a newer one leaves the indicators to that newer load.
                if (!ct.IsCancellationRequested)
                {
                    if (SwipeRefreshLayout.Refreshing)
                    {
                        SwipeRefreshLayout.Refreshing = false;
                    }

                    if (IsLoaderShown)
                    {
                        HideLoader();
                    }
                }
            }
        }

        private void ShowLoader()
        {
            Adapter.ShowLoader();
        }

        private void HideLoader()
        {
            Adapter.HideLoader();
        }

        private void OnFeaturesUpdated()
        {
            Adapter.UpdateTitle();

            // A device token is requested only when the feature allows it and no auth data is
            // stored yet. The call runs without being awaited; AcquireAuthToken logs its own
            // failures.
            if (FeaturesList.Features.Auth.TokenAvailable && string.IsNullOrEmpty(dataManager.GetAuthData()))
            {
                AcquireAuthToken().DoNotAwait();
            }

            // Only MainActivity hosts the screenshot permission update; other hosts skip it.
            if (Activity is MainActivity mainActivity)
            {
                mainActivity.UpdateScreenshotPermission();
            }
        }

        private void UpdateSecureConnection()
        {
            Adapter.UpdateTitle();
        }

        private void RemoveTransferRightsContext()
        {
            // Runs on every resume and resets the shared static highlight of
            // ResolutionExecutorView to the current user, with its fixed colour.
            ResolutionExecutorView.HighlightedUserId = dataManager.MyUserId;
            ResolutionExecutorView.HighlightColor = GetColor(Resource.Color.whiteTwo);
        }

        private async Task AcquireAuthToken()
        {
            try
            {
                var (id, token) = await dataManager.DocumentsSynchronization.CreateDeviceToken();
                // An empty id or token leaves the stored auth data empty, so a later
                // OnFeaturesUpdated call requests a token again.
                if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(token))
                {
                    LogManager.LogError(LogTag, "Received empty id or token");
                    return;
                }
                dataManager.SetAuthData(id, token);
                LogManager.LogInfo(LogTag, "Acquired id and token");
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());
            }
        }


        #endregion

        #region handlers

        // UI thread
        private void HandleItemClicked(object sender, Folder folder)
        {
            LogManager.LogTrace(LogTag, $"Clicked folder {folder.Name} ({folder.ServerId})");
            YandexMetrica.Implementation.ReportEvent("Переход в " + folder.Name);

            // The folder flags are checked in this order, so a folder with several flags opens the
            // first matching screen. Plain folders open as a first-level content list without
            // pinning.
            if (folder.IsWebViewFolder)
            {
                var fragment = new WebViewFolderContentFragment();
                fragment.SetUrl(folder.Web.Url);
                FragmentActivity.AddFragment(fragment);
            }
            else if (folder.IsTransferOfRightsFolder)
            {
                var fragment = new TransferRightsFragment();
                fragment.SetFolder(folder);
                FragmentActivity.AddFragment(fragment);
            }
            else if (folder.IsCreateDocumentFolder)
            {
                var fragment = new DocCreationFoldersFragment();
                fragment.SetFolder(folder);
                FragmentActivity.AddFragment(fragment);
            }
            else
            {
                var fragment = new DocumentFolderContentFragment.Builder()
                    .SetFolder(folder)
                    .SetIsFirstHierarchyLevel(true)
                    .SetCanPinDocuments(false)
                    .Create();
                FragmentActivity.AddFragment(fragment);
            }
        }

        private void HandleUpdateRequested()
        {
            SetNeedsUpdateData();
        }

        private void HandleDocumentNotificationReceived(object sender, PushNotificationHandler.DocumentEventArgs e)
        {
            SetNeedsUpdateData();
        }

        private void HandleSearchButtonClicked(object sender, EventArgs e)
        {
            var logMessage = "Поиск с главной страницы";
            LogManager.LogTrace(LogTag, logMessage);
            YandexMetrica.Implementation.ReportEvent(logMessage);

            var fragment = DocumentSearchFragment.CreateForGlobalSearch();
            FragmentActivity.AddFragment(fragment);
        }

        private void HandleNewDocumentsClicked(object sender, EventArgs e)
        {
            // Tapping does nothing unless the feature flag is on; the same check guards the
            // all-documents handler.
            if (!FeaturesList.Features.AllAndNewDocumentsEnabled)
            {
                return;
            }

            var fragment = new DocumentFolderContentFragment.Builder()
                .SetFolder(Folder.CreateNewDocsFolder())
                .SetIsFirstHierarchyLevel(true)
                .SetCanPinDocuments(false)
                .Create();
            FragmentActivity.AddFragment(fragment);
        }

        private void HandleAllDocumentsClicked(object sender, EventArgs e)
        {
            if (!FeaturesList.Features.AllAndNewDocumentsEnabled)
            {
                return;
            }

            var fragment = new DocumentFolderContentFragment.Builder()
                .SetFolder(Folder.CreateAllDocsFolder())
                .SetIsFirstHierarchyLevel(true)
                .SetCanPinDocuments(false)
                .Create();
            FragmentActivity.AddFragment(fragment);
        }


        private void DataManager_TechnicalWorksReceived(object sender, string message)
        {
            // A non-empty server message replaces the default body text.
            string errorBodyText = "В системе ведутся технические работы";
            if (!string.IsNullOrEmpty(message))
            {
                errorBodyText = message;
            }
            // The adapter decides whether the configured panel is actually shown.
            Adapter.ConfigureErrorView(Resource.Drawable.ic_ophaty, "Технические работы", errorBodyText);
            Adapter.ShowErrorViewIfNeeded();
        }

        private void DataManager_InternalServerErrorReceived(object sender, EventArgs e)
        {
            Adapter.ConfigureErrorView(Resource.Drawable.ic_ophaty_clouds, "Внутренняя ошибка сервера", "Использование приложения\nвременно недоступно");
            Adapter.ShowErrorViewIfNeeded();
        }
        
        private void DataManager_ServerUnavailableReceived(object sender, EventArgs e)
        {
            Adapter.ConfigureErrorView(Resource.Drawable.ic_opaty_unavailable_icon, "Сервер временно недоступен", "Попробуйте подключиться через некоторое время");
            Adapter.ShowErrorViewIfNeeded();
        }

        private void DataManager_ConnectFailed(object sender, EventArgs e)
        {
            Adapter.ConfigureErrorView(Resource.Drawable.ic_ophaty_connect, "Проверьте соединение", "Если для работы с приложением нужен корпоративный VPN (или рабочий Wi-Fi), проверьте соответствующее подключение.\nОтключите VPN для социальных сетей");
            Adapter.ShowErrorViewIfNeeded();
        }

        private void SwitchConnectionToNortaVioTLS()
        {
            // When the import succeeds, the imported alias becomes both the auth and the sign
            // container. The certificate is initialised, and this fragment is replaced by the
            // installation step.
            CertImportFragment createImportFr()
            {
                var f = CertImportFragment.NewInstance();
                f.CertImported += (s, certAlias) =>
                {
                    Settings.Instance.AuthCryptoContainerAlias = certAlias;
                    Settings.Instance.SignCryptoContainerAlias = certAlias;
                    SignNative.Instance.InitCert(certAlias);
                    var fr2 = CreateCertInstFragment(certAlias);
                    FragmentActivity.ReplaceFragment(fr2, null);
                };
                return f;
            }

            var openImportFr = true;
            var certAlias = Settings.Instance.SignCryptoContainerAlias;
            // The import step is skipped only when the stored sign alias exists and its
            // certificate is valid right now, with NotBefore before and NotAfter after the current
            // time.
            if (SignNative.ContainsAlias(certAlias))
            {
                SignNative.Instance.InitCert(certAlias);
                var certInfo = SignNative.Instance.SpecialCertInfo;
                if (certInfo != null && certInfo.NotBefore < DateTime.Now && certInfo.NotAfter > DateTime.Now)
                {
                    openImportFr = false;
                    Settings.Instance.AuthCryptoContainerAlias = certAlias;
                }
            }

            var fr = openImportFr
            ? createImportFr() as BaseFragment
            : CreateCertInstFragment(certAlias);

            FragmentActivity.AddFragment(fr, null);
        }

        private async Task SwitchConnectionToOpenSSL()
        {
            // UpdateSecureConnection then refreshes the adapter title so it reflects the new
            // connection type.
            await PhoneBookApplication.SetConnectionType(ConnectionType.Curl);
            UpdateSecureConnection();
        }

        private void HandleSecureConnectionClicked(object sender, EventArgs e)
        {
            // The dialog's two buttons lead to the two connection paths below: the certificate
            // flow, or the Curl switch.
            var fr = SecureConnectionFragment.NewInstance(FeaturesList.Features.ForeignCertificateAuthentication);
            fr.EnableNortaVioTlsClicked += (object a, EventArgs b) => { SwitchConnectionToNortaVioTLS(); };
            fr.EnableOpenSslClicked += (object a, EventArgs b) => { SwitchConnectionToOpenSSL().DoNotAwait(); };
            FragmentActivity.ShowDialogFragment(fr, nameof(SecureConnectionFragment));
        } 

        private CertInstallationFragment CreateCertInstFragment(string certAlias)
        {
            var fr = CertInstallationFragment.NewInstance(certAlias);
            // After installation the returned base address is stored. When CheckLicense(true)
            // returns an empty string and the current serial number is not in the listed keys,
            // licenseValid turns false. A valid result opens license entry; otherwise the
            // connection is switched at once and the host activity goes back.
            fr.Installed += async (s, baseAddress) =>
            {
                DataManager.Instance.SetNortaVioTlsBaseAddress(baseAddress);
                var licenseValid = true;
                if (string.IsNullOrEmpty(SignNative.Instance.CheckLicense(true)))
                {
                    var currentLicense = SignNative.Instance.Licence.SerialNumber;
                    var existingKeys = new string[]
                    {
                        "<LICENSE_SERIAL_NUMBER>"
                    };
                    if (!existingKeys.Any(t => t.Equals(currentLicense, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        licenseValid = false;
                    }
                }
                if (licenseValid)
                {
                    var fr2 = CreateNortaVioLicEntryFr();
                    FragmentActivity.ReplaceFragment(fr2, null);
                }
                else
                {
                    await SwitchConnectionToNortaVioTLSInternal();
                    (Activity as Android.App.Activity)?.OnBackPressed();
                }
            };
            return fr;
        }

        private NortaVioLicenseEntryFragment CreateNortaVioLicEntryFr()
        {
            var enterLicFr = NortaVioLicenseEntryFragment.NewInstance(true);
            // Once a license is entered, the connection type is switched and the host activity
            // goes back.
            enterLicFr.LicenseEntered += async (a, b) =>
            {
                await SwitchConnectionToNortaVioTLSInternal();
                (Activity as Android.App.Activity)?.OnBackPressed();
            };
            return enterLicFr;
        }

        private async Task SwitchConnectionToNortaVioTLSInternal()
        {
            // Msspi is the connection type used for NortaVio TLS.
            await PhoneBookApplication.SetConnectionType(ConnectionType.Msspi);
            // Refreshes the adapter title after the connection type change.
            UpdateSecureConnection();
        }

        #endregion
    }
}
