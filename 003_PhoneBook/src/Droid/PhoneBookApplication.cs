/*
 * Sets up the Android application process and holds app-wide static helpers for sign-out,
 * connection type, push polling and badge counters. OnCreate starts the App Center and AppMetrica
 * SDKs, loads shared preferences and reports the user profile in every process. Only the main
 * process then copies assets, loads the GOST crypto engine, picks the HTTP transport, opens the
 * core and posts deferred Firebase, push and logging setup to the main looper. Later, activities
 * call ExitAsync to wipe local state and relaunch, SetConnectionType to switch transports, and the
 * Invalidate methods to refresh counters off the UI thread when push events arrive.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Orders;
using PhoneBook.Core.Platform;
using PhoneBook.Droid.Services;
using PhoneBook.Droid.Utility;
using static PhoneBook.Core.ClientMessageHelper;
using static Utility.TaskExtensions;
using Application = Android.App.Application;
using File = Java.IO.File;
using ILogger = Utility.Logger.ILogger;
using Logger = Utility.Logger;
using SignNative = DocumentManager2.Common.Sign.SignNative;
using StorageHelper = Utility.StorageHelper;

namespace PhoneBook.Droid
{
  [Application]
  public class PhoneBookApplication : Application
  {
    /// <summary>
    /// Tab positions stored in Settings.LastSelectedTab; the counter refresh methods compare
    /// against them, and sign-out resets the selection to DocumentsTabIndex.
    /// </summary>
    public const int DocumentsTabIndex = 0;
    public const int PhonebookTabIndex = 1;
    public const int OrderControlTabIndex = 2;
    public const int SettingsTabIndex = 3;
    public const int OrganizerTabIndex = 4;
    const string LogTag = nameof(PhoneBookApplication);
    private const ConnectionType ConnectionTypeDefault = ConnectionType.Curl;

    public PhoneBookApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

    /// <summary>
    /// Assigned in OnCreate of every process, so it is null only before the first OnCreate has run.
    /// </summary>
    public static ISharedPreferences SharedPreferences { get; private set; }
    /// <summary>
    /// Created only in OnCreateMain, so it stays null in secondary processes.
    /// </summary>
    public static Android.OS.Handler ApplicationHandler { get; private set; }
    private static AdditionalAuthentication AdditionalAuth => AdditionalAuthentication.Instance;
    /// <summary>
    /// Android names the default process after the package, so a secondary process, or a null from
    /// GetProcessName, makes this false and skips OnCreateMain.
    /// </summary>
    private bool IsMainProcess => PackageName == GetProcessName();

    public override void OnCreate()
    {
      base.OnCreate();

      Logger.LogManager.LogTrace(LogTag, GetProcessName());

      // Both analytics SDKs must be started before SetUserId, which calls into both of them.
      StartAppCenter();
      StartYandexAppMetrica();

      SharedPreferences = AndroidX.Preference.PreferenceManager.GetDefaultSharedPreferences(Application.Context);

      SetUserId();
      if (IsMainProcess)
        OnCreateMain();
    }

    private void OnCreateMain()
    {
      CopyFilesFromAssets();

      // The handler logs the fatal exception and then stops the log manager.
      AppDomain.CurrentDomain.UnhandledException += async (s, ea) =>
      {
        if (ea.ExceptionObject is Exception ex)
        {
          Logger.LogManager.LogFatal(LogTag, $"Unhandled exception: {ex}");
          await Logger.LogManager.Instance.Stop();
        }
      };

      ApplicationHandler = new Android.OS.Handler(ApplicationContext.MainLooper);

      SetUserAgent();

      // Loading and then checking the engine by id makes startup throw if GOST crypto is
      // unavailable, rather than failing later on the first request.
      Core.Utility.GostEngine.ENGINE_load_gost();

      if (Core.Utility.OpenSSL.ENGINE_by_id("gost") == IntPtr.Zero)
        throw new Exception("Gost engine isn't loaded");

      // The curl client factory is installed before the connection type is chosen, so Curl is
      // usable from the first request.
      HttpHelper.CreateCurlHttpClientFunc = () => new HttpClientCurlTLS(true);

      DataManager.ConnectionType = GetConnectionType();

      bool shouldUpdateBaseUrlGost = false;

      // The MSSPI server is started only when a crypto container with the auth alias exists and
      // the data manager requests MSSPI. The call blocks the startup thread until the start result
      // is known. If the server cannot start, the method returns here and the remaining setup,
      // including the posted Firebase and push work and the notification subscriptions, does not
      // run.
      if (SignNative.ContainsAlias(Settings.Instance.AuthCryptoContainerAlias) && DataManager.UseMsspi)
      {
        var msspi = PhoneBook.Droid.Utility.msspi.TcpServer.Instance;
        if (!msspi.Start(3000).GetAwaiter().GetResult())
        {
          Logger.LogManager.LogError(LogTag, "Couldn't start tcp server");
          return;
        }

        DataManager.Instance.TcpServer = msspi;
        shouldUpdateBaseUrlGost = true;
      }

      // The GOST sync base URLs are refreshed after the core is opened, whenever the MSSPI server
      // started or the transport is Curl.
      if (DataManager.ConnectionType == ConnectionType.Curl)
        shouldUpdateBaseUrlGost = true;

      DataManager.Instance.HasAuthCert = SignNative.ContainsAlias(Settings.Instance.AuthCryptoContainerAlias);
      DataManager.Instance.Settings = Settings.Instance;

      // OpenCore runs only once access exists and only if the core is not already open.
      if (DataManager.Instance.HasAccess() && !DataManager.Instance.IsOpened)
        DataManager.Instance.OpenCore();

      if (shouldUpdateBaseUrlGost)
        DataManager.Instance.UpdateBaseUrlOfGostSynchronizations();

      // Posted to the main looper, so these steps run after OnCreate returns. The TCP server
      // address and alias are assigned here whether or not the server was started above.
      ApplicationHandler.Post(() =>
      {
        var dataManager = DataManager.Instance;

        PhoneBook.Droid.Utility.msspi.TcpServer.Instance.ServerAddress = dataManager.GetBaseAddress();
        PhoneBook.Droid.Utility.msspi.TcpServer.Instance.ContainerAlias = Settings.Instance.AuthCryptoContainerAlias;

        Firebase.FirebaseApp.InitializeApp(this);

        NotificationUtil.CreateChannels(Application.Context);
        StartPushService();
      });

      // Handler.Post takes a plain action, so this async lambda runs fire-and-forget, and an
      // exception after the await is not observed here.
      ApplicationHandler.Post(async () =>
      {
        LogSender.InstallId = await GetAppCenterInstallId();
        LogHelper.Instance.InitialConfigure();
        LogHelper.Instance.ConfigureUserInfo(QrAuthReply.Load());
      });


      PushNotificationHandler.Instance.DocumentNotificationReceived += HandleDocumentNotificationReceived;
      PushNotificationHandler.Instance.OrderNotificationReceived += HandleOrderNotificationReceived;

      Microsoft.Maui.ApplicationModel.VersionTracking.Track();
    }

    public override void OnLowMemory()
    {
      Logger.LogManager.LogTrace(LogTag, "OnLowMemory");

      base.OnLowMemory();
    }

    public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
    {
      Logger.LogManager.LogTrace(LogTag, $"OnTrimMemory: {level}");

      base.OnTrimMemory(level);
    }

    public override void OnTerminate()
    {
      Logger.LogManager.LogTrace(LogTag, "OnTerminate");

      base.OnTerminate();
    }

    /// <summary>
    /// Builds the attachment list App Center sends with a crash report; it stays empty when no log
    /// attachment is available.
    /// </summary>
    private static async Task<List<ErrorAttachmentLog>> GetErrorAttachments()
    {
      var result = new List<ErrorAttachmentLog>();

      var logs = await AppCenterHelper.GetLogsAttachment();

      if (logs is not null)
        result.Add(logs);

      return result;
    }

    private void StartAppCenter()
    {
      // App Center calls this delegate synchronously, so the async attachment lookup is blocked on
      // until it finishes.
      Crashes.GetErrorAttachments = (ErrorReport report) =>
      {
        return GetErrorAttachments().GetAwaiter().GetResult();
      };


      Microsoft.AppCenter.AppCenter.Start("<APP_CENTER_APP_SECRET>", typeof(Analytics), typeof(Crashes));
    }

    private Task<Guid?> GetAppCenterInstallId()
    {
      return Microsoft.AppCenter.AppCenter.GetInstallIdAsync();
    }

    private void StartYandexAppMetrica()
    {
      const string YandexMetricaApiKey = "<APPMETRICA_API_KEY>";

      var configBuilder = new YandexMetricaPCL.YandexMetricaConfig(YandexMetricaApiKey);

      YandexMetricaAndroid.YandexMetricaImplementation.Activate(this, configBuilder, this);
    }

    /// <summary>
    /// Derives one user id from the saved QR auth reply and sends it to App Center and AppMetrica,
    /// together with a profile of server, user, font and lock settings. The scheme prefix is
    /// stripped from the host, so host srv with UserId 42 yields srv+42, and without a UserId just
    /// srv. With no saved reply nothing is reported, and any exception goes to Crashes.TrackError
    /// instead of propagating.
    /// </summary>
    public static void SetUserId()
    {
      try
      {
        var qrAuthReply = QrAuthReply.Load();

        if (qrAuthReply is null)
          return;

        string userId = qrAuthReply.UserId.HasValue ? qrAuthReply.UserId.ToString() : string.Empty;

        string server = qrAuthReply.Host.Replace("https://", string.Empty).Replace("http://", string.Empty);

        string userIdCustom = string.IsNullOrEmpty(userId) ? server : server + "+" + userId;

        Microsoft.AppCenter.AppCenter.SetUserId(userIdCustom);

        YandexMetricaPCL.YandexMetrica.Implementation.SetUserProfileID(userIdCustom);
        var profile = new YandexMetricaPCL.YandexMetricaUserProfile();

        profile.Apply(YandexMetricaPCL.YandexMetricaAttribute
          .CustomString("server")
          .WithValue(server));

        // The user_id attribute is added only when the reply carries a user id.
        if (!string.IsNullOrEmpty(userId))
          profile.Apply(YandexMetricaPCL.YandexMetricaAttribute
            .CustomString("user_id").WithValue(userId));

        string fontFix = Settings.Instance.FontSizeCorrection.ToString();

        profile.Apply(YandexMetricaPCL.YandexMetricaAttribute
          .CustomString("font_fix")
          .WithValue(fontFix));

        profile.Apply(YandexMetricaPCL.YandexMetricaAttribute
          .CustomBoolean("passcode")
          .WithValue(AdditionalAuth.IsEnabled));

        profile.Apply(YandexMetricaPCL.YandexMetricaAttribute
          .CustomBoolean("biometry")
          .WithValue(AdditionalAuth.IsBiometricsEnabled));

        YandexMetricaPCL.YandexMetrica.Implementation.ReportUserProfile(profile);
      }
      catch (Exception ex)
      {
        Crashes.TrackError(ex);
      }
    }

    private string GetClientInfoString()
    {
      var displayMetrics = Resources.DisplayMetrics;

      return $"Android {Build.VERSION.Release} " +
             $"({displayMetrics.WidthPixels}x{displayMetrics.HeightPixels}) " +
             $"({GetAppVersion()})";
    }

    /// <summary>
    /// Returns null instead of throwing when the package lookup fails.
    /// </summary>
    private static string GetAppVersion()
    {
      try
      {
        return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
      }
      catch (PackageManager.NameNotFoundException)
      {
        return null;
      }
    }

    /// <summary>
    /// Shows the dialog and runs pending fragment transactions right away, so it is on screen
    /// before the caller continues. An exception, for example from a fragment manager that has
    /// already saved its state, is only logged.
    /// </summary>
    private static void ShowDialogFrSafe(AndroidX.Fragment.App.FragmentManager fragmentManager,
      AndroidX.Fragment.App.DialogFragment dialogFr, string tag)
    {
      try
      {
        dialogFr.Show(fragmentManager, tag);
        fragmentManager.ExecutePendingTransactions();
      }
      catch (Exception ex)
      {
        Logger.LogManager.LogError(LogTag, ex.ToString());
      }
    }

    private static void DismissDialogFrSafe(AndroidX.Fragment.App.DialogFragment dialogFr)
    {
      try
      {
        // Dismissing while allowing state loss avoids the exception a normal dismiss throws after
        // state has been saved.
        dialogFr.DismissAllowingStateLoss();
      }
      catch (Exception ex)
      {
        Logger.LogManager.LogError(LogTag, ex.ToString());
      }
    }

    /// <summary>
    /// Only Curl and Msspi are accepted; GetConnectionType and SetConnectionType both use this
    /// check.
    /// </summary>
    private static bool IsAvailableConnectionType(PhoneBook.Core.ConnectionType type)
    {
      switch (type)
      {
        case PhoneBook.Core.ConnectionType.Curl:
        case PhoneBook.Core.ConnectionType.Msspi:
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// Runs once per main-process start; the copy is skipped when a file of the same length already
    /// exists.
    /// </summary>
    private static void CopyFilesFromAssets()
    {
      CopyFileFromAssets("obtenor_servers");
    }

    /// <summary>
    /// Returns true only when the asset was written out. When the personal-folder copy has the same
    /// length as the asset (2048 and 2048 bytes), it is left alone and false is returned. A
    /// different length (1500 vs 2048) is overwritten, because FileMode.Create truncates. Any error
    /// is logged at debug level and also gives false.
    /// </summary>
    private static bool CopyFileFromAssets(string assetName)
    {
      try
      {
        string filePath = System.IO.Path.Combine(StorageHelper.GetPersonalPath(), assetName);

        if (System.IO.File.Exists(filePath))
        {
          long assetLength = Android.App.Application.Context.Assets.OpenFd(assetName).Length;
          long existLength = new System.IO.FileInfo(filePath).Length;

          if (assetLength == existLength)
            return false;
        }

        using (var assetStream = Android.App.Application.Context.Assets.Open(assetName))
        using (var outputStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
        {
          // The asset is copied in 1024-byte chunks until Read returns 0.
          byte[] buffer = new byte[1024];
          int lenBuffer = buffer.Length;

          int byteRead;

          while ((byteRead = assetStream.Read(buffer, 0, lenBuffer)) > 0)
            outputStream.Write(buffer, 0, byteRead);
        }

        return true;
      }
      catch (Exception ex)
      {
        Logger.LogManager.LogDebug(LogTag, ex.ToString());
      }

      return false;
    }

    /// <summary>
    /// Finds this process in the ActivityManager list by pid and returns null when it is not
    /// listed.
    /// </summary>
    private string GetProcessName()
    {
      var pid = Process.MyPid();
      var activityManager = (ActivityManager)GetSystemService(ActivityService);

      foreach (var process in activityManager.RunningAppProcesses)
      {
        if (process.Pid == pid)
          return process.ProcessName;
      }

      return null;
    }

    /// <summary>
    /// Builds the User-Agent used by HttpHelper from the app version, device maker and model,
    /// Android release and device idiom, and logs it.
    /// </summary>
    private void SetUserAgent()
    {
      string userAgent =
        $"OBTENOR / {this.PackageManager.GetPackageInfo(PackageName, 0).VersionName} {Build.Manufacturer} {Build.Model}, Android {Build.VERSION.Release}, {DeviceInfo.Idiom}";

      HttpHelper.UserAgent = userAgent;

      Logger.LogManager.LogInfo(LogTag, userAgent);
    }

    /// <summary>
    /// Schedules a broadcast to NotificationService every 30000 ms (30 seconds), starting now and
    /// waking the device (RtcWakeup).
    /// </summary>
    public static void StartPushService()
    {
      Intent intent = new(Application.Context, typeof(NotificationService));

      PendingIntent pInt;
      pInt = PendingIntent.GetBroadcast(Application.Context, 0, intent, PendingIntentFlags.Immutable);

      ((AlarmManager)Application.Context.GetSystemService(AlarmService)).SetRepeating(AlarmType.RtcWakeup,
        Java.Util.Calendar.Instance.TimeInMillis, 30000, pInt);
    }

    /// <summary>
    /// The intent and request code 0 match those in StartPushService, so the PendingIntent is the
    /// same one and Cancel removes that repeating alarm.
    /// </summary>
    public static void StopPushService()
    {
      Intent intent = new(Application.Context, typeof(NotificationService));

      Application.Context.StopService(intent);

      PendingIntent pInt;
      pInt = PendingIntent.GetBroadcast(Application.Context, 0, intent, PendingIntentFlags.Immutable);

      ((AlarmManager)Application.Context.GetSystemService(AlarmService)).Cancel(pInt);
    }

    /// <summary>
    /// Starts as an already finished task, so the first ExitAsync call always begins a new
    /// sign-out.
    /// </summary>
    private static Task<bool> exitTask = Task.FromResult(true);

    /// <summary>
    /// While a sign-out is running, later callers get the same task instead of starting a second
    /// one. For example, two quick taps on exit share one wipe and both receive its result. The
    /// flags of those later calls are then ignored.
    /// </summary>
    public static Task<bool> ExitAsync(AndroidX.Fragment.App.FragmentManager fragmentManager, bool invokeLogOut = true, bool ignoreLogOutException = false)
    {
      if (exitTask.IsCompleted)
        exitTask = ExitInternalAsync(fragmentManager, invokeLogOut, ignoreLogOutException);

      return exitTask;
    }

    /// <summary>
    /// Shows a progress dialog that cannot be cancelled, then optionally logs out on the server,
    /// then wipes notifications, the push token, access data, the certificate file, the saved auth
    /// reply, features, storage, settings, additional auth and the key store, and finally
    /// relaunches the app. Any failure is logged and returns false, and the finally block always
    /// dismisses the dialog.
    /// </summary>
    internal static async Task<bool> ExitInternalAsync(AndroidX.Fragment.App.FragmentManager fragmentManager, bool invokeLogOut, bool ignoreLogOutException)
    {
      Logger.LogManager.LogTrace(LogTag, "ExitAsync");

      var dataManager = DataManager.Instance;

      var pdf = new ProgressDialogFragment(Application.Context.GetString(Resource.String.ExitAppCaption),
        Application.Context.GetString(Resource.String.CancelButtonCaptionFull), (string)null)
      {
        Cancelable = false
      };

      ShowDialogFrSafe(fragmentManager, pdf, "progressTag");

      try
      {
        // Server logout is attempted only when requested and the documents feature is enabled. A
        // failure is rethrown unless ignoreLogOutException is set, and then no local data is
        // cleared.
        if (invokeLogOut && dataManager.IsDocumentsEnabled)
        {
          try
          {
            await dataManager.LogOut();
          }
          catch
          {
            if (!ignoreLogOutException)
              throw;
          }
        }

        NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.App.Application.NotificationService);
        notificationManager.CancelAll();

        DeletePushServiceToken();

        dataManager.DeleteAccess();

        StorageHelper.SafeEraseFile(DataManager.CrtPath);
        QrAuthReply.Delete();
        FeaturesList.Delete();

        await dataManager.ClearStorage();

        DataManager.Instance.ClearMyUserId();

        Settings.Instance.AutoSyncPeriod = SyncValues.AutoSyncPeriodDefaultValue;
        Settings.Instance.LastSelectedTab = DocumentsTabIndex;
        Settings.Instance.AuthCryptoContainerAlias = null;
        // A stored 0 makes GetConnectionType fall back to Curl, and the static value is set to
        // match right away.
        Settings.Instance.ConnectionType = 0;
        Settings.Instance.IgnoreSslErrors = false;
        Settings.Instance.FontSizeCorrection = 0;
        Settings.Instance.ContentSwitchMode = null;
        Settings.Instance.TextScale = Settings.Instance.DefaultTextScale;
        Settings.Instance.NotificationSettingBannerShown = false;
        Settings.Instance.TextTooltipDocIds = null;
        Settings.Instance.TextModeAnimationDocIds = null;
        DataManager.ConnectionType = ConnectionType.Curl;

        AdditionalAuth.Disable();

        DataManager.Instance.ClearKeyStore();
        DataManager.KeyBytes = null;

        // ClearTask together with NewTask starts the launcher activity as a fresh task from the
        // application context and removes the current activities.
        Application.Context.StartActivity(Application.Context.PackageManager!.GetLaunchIntentForPackage(Application.Context.PackageName)!
          .SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));

        return true;
      }
      catch (Exception ex)
      {
        Logger.LogManager.LogError(LogTag, ex.ToString());

        return false;
      }
      finally
      {
        DismissDialogFrSafe(pdf);
      }
    }

    /// <summary>
    /// Only the app version is needed for the cached lookup, so the package name is discarded.
    /// </summary>
    public static ClientMessage GetCachedClientMessage(Core.ClientMessageHelper.Action action)
    {
      string version;

      GetAppInfo(out _, out version);

      return Core.ClientMessageHelper.GetCachedClientMessage(version, action);
    }

    public static void GetAppInfo(out string packageName, out string version)
    {
      packageName = Application.Context.PackageName;
      version = GetAppVersion();
    }

    /// <summary>
    /// Passes this app's package name and version and the Android platform to the shared
    /// client-message request.
    /// </summary>
    public static Task<ClientMessage> GetClientMessage(global::Utility.IHttpClient httpClient, QrAuthReply qrAuthReply,
      Core.ClientMessageHelper.Action action, CancellationToken ct, bool cache = false)
    {
      GetAppInfo(out string packageName, out string version);

      return Core.ClientMessageHelper.GetClientMessage(httpClient, qrAuthReply, packageName, version,
        Core.ClientMessageHelper.Platform.Android, action, cache, ct);
    }

    /// <summary>
    /// Returns true when there is no saved auth reply, since there is nothing to revoke. On success
    /// the local certificate file is erased. On failure the error is logged at info level, false is
    /// returned and the file is kept.
    /// </summary>
    public static async Task<bool> TryToRevokeCert()
    {
      try
      {
        QrAuthReply qrAuthReply = QrAuthReply.Load();
        if (qrAuthReply is null)
          return true;

        await DataManager.Instance.DocumentsSynchronization.Revoke(qrAuthReply.Cert.RevokeUri);

        StorageHelper.SafeEraseFile(DataManager.CrtPath);

        return true;
      }
      catch (Exception e)
      {
        Logger.LogManager.LogInfo(LogTag, $"Failed to revoke certificate. {e}");
        return false;
      }
    }

    /// <summary>
    /// Skipped without access, with documents disabled, or when the documents tab is the last
    /// selected one. Otherwise the unread counter is fetched on the thread pool without waiting,
    /// and the debug line is logged before the fetch completes.
    /// </summary>
    public static void InvalidateDocumentCounterIfNeeded()
    {
      var dataManager = DataManager.Instance;

      if (!dataManager.HasAccess() || !dataManager.IsDocumentsEnabled || Settings.Instance.LastSelectedTab == DocumentsTabIndex)
        return;

      Task.Run(async () =>
      {
        Counters counters = await dataManager.DocumentsSynchronization.GetCounters();
        dataManager.SetNewDocumentCounter(counters.AllUnreadDocuments);
      }).DoNotAwait();

      Logger.LogManager.LogDebug(LogTag, $"{nameof(InvalidateDocumentCounterIfNeeded)}");
    }

    public static void InvalidateOrderCountersIfNeeded()
    {
      var dataManager = DataManager.Instance;

      if (!dataManager.HasAccess() || !dataManager.IsOrdersEnabled || Settings.Instance.LastSelectedTab == OrderControlTabIndex)
        return;

      Task.Run(async () =>
      {
        var metadata = await dataManager.OrderSynchronization.GetOrdersMetadata();
        dataManager.SetOrderCounter(metadata.NewTodoCount, metadata.NewMyCount);
      }).DoNotAwait();

      Logger.LogManager.LogDebug(LogTag, $"{nameof(InvalidateOrderCountersIfNeeded)}");
    }

    /// <summary>
    /// Reads the stored int. A value above 0 is used only if it casts to an available type, and
    /// anything else (0, a negative value or an unavailable type) gives Curl.
    /// </summary>
    public static ConnectionType GetConnectionType()
    {
      int connType = Settings.Instance.ConnectionType;
      try
      {
        if (connType > 0)
        {
          var type = (ConnectionType)connType;

          if (IsAvailableConnectionType(type))
            return type;
        }
      }
      catch (Exception ex)
      {
        Logger.LogManager.LogError(LogTag, ex.ToString());
      }

      return ConnectionType.Curl;
    }


    /// <summary>
    /// Returns false when the requested type equals the current effective type or is unavailable.
    /// For Msspi, the TCP server must start first, and it receives the base address and container
    /// alias before being handed to the data manager. Only after that are the setting, the static
    /// type and the GOST base URLs updated, and true is returned.
    /// </summary>
    public static async Task<bool> SetConnectionType(ConnectionType type)
    {
      if (type == GetConnectionType())
        return false;

      if (!IsAvailableConnectionType(type))
      {
        Logger.LogManager.LogError(LogTag, $"{nameof(SetConnectionType)} (error): {type} is not available");
        return false;
      }

      if (type == ConnectionType.Msspi)
      {
        var msspi = PhoneBook.Droid.Utility.msspi.TcpServer.Instance;
        if (!await msspi.Start(3000))
        {
          Logger.LogManager.LogError(LogTag, "Couldn't start tcp server");
          return false;
        }

        msspi.ServerAddress = DataManager.Instance.GetBaseAddress();
        msspi.ContainerAlias = Settings.Instance.AuthCryptoContainerAlias;

        DataManager.Instance.TcpServer = msspi;
      }

      Logger.LogManager.LogInfo(LogTag, $"{nameof(SetConnectionType)} to {type}");

      Settings.Instance.ConnectionType = (int)type;
      DataManager.ConnectionType = type;
      DataManager.Instance.UpdateBaseUrlOfGostSynchronizations();

      return true;
    }

    public static void OnUserInteraction()
    {
      AdditionalAuth.OnUserInteraction();
    }

    /// <summary>
    /// Retries token deletion when an earlier attempt failed and left the flag set.
    /// </summary>
    public static void DeletePushServiceTokenIfRequired()
    {
      if (Settings.Instance.NeedToDeletePushServiceToken)
        DeletePushServiceToken();
    }

    public static void DeletePushServiceToken()
    {
      DeleteFirebaseToken();
    }

    /// <summary>
    /// Logs the caller's stack trace, then asks Firebase to delete the token asynchronously.
    /// Failure sets NeedToDeletePushServiceToken so DeletePushServiceTokenIfRequired retries later.
    /// Success clears the device token in the data manager and the flag.
    /// </summary>
    private static void DeleteFirebaseToken()
    {
      string stackTrace = new System.Diagnostics.StackTrace().ToString().TrimStart();
      Logger.LogManager.LogTrace(LogTag, nameof(DeleteFirebaseToken) + " - " + stackTrace);

      var task = Firebase.Messaging.FirebaseMessaging.Instance.DeleteToken();

      task.AddOnFailureListener(new FailureListener((Java.Lang.Exception ex) =>
      {
        Logger.LogManager.LogError(LogTag, $"{nameof(DeleteFirebaseToken)} failed - {ex}");
        Settings.Instance.NeedToDeletePushServiceToken = true;
      }));

      task.AddOnSuccessListener(new SuccessListener((Java.Lang.Object result) =>
      {
        Logger.LogManager.LogInfo(LogTag, $"{nameof(DeleteFirebaseToken)} success");

        DataManager.Instance.DeviceToken = null;
        Settings.Instance.NeedToDeletePushServiceToken = false;
      }));
    }

    /// <summary>
    /// Wraps a managed delegate as a Java object, so the Play services task can call back into .NET
    /// on success.
    /// </summary>
    private class SuccessListener : Java.Lang.Object, Android.Gms.Tasks.IOnSuccessListener
    {
      private readonly Action<Java.Lang.Object> handler;
      public SuccessListener(Action<Java.Lang.Object> handler)
      {
          this.handler = handler;
      }

      public void OnSuccess(Java.Lang.Object result)
      {
        handler?.Invoke(result);
      }
    }

    /// <summary>
    /// Failure counterpart of SuccessListener; a null handler makes the callback do nothing.
    /// </summary>
    private class FailureListener : Java.Lang.Object, Android.Gms.Tasks.IOnFailureListener
    {
      private readonly Action<Java.Lang.Exception> handler;

      public FailureListener(Action<Java.Lang.Exception> handler)
      {
          this.handler = handler;
      }

      public void OnFailure(Java.Lang.Exception e)
      {
        handler?.Invoke(e);
      }
    }

    /// <summary>
    /// Wired to push events in OnCreateMain, so document notifications refresh the unread badge.
    /// </summary>
    private void HandleDocumentNotificationReceived(object sender, PushNotificationHandler.DocumentEventArgs e)
    {
      InvalidateDocumentCounterIfNeeded();

      Logger.LogManager.LogDebug(LogTag, $"{nameof(HandleDocumentNotificationReceived)}");
    }

    /// <summary>
    /// Order notifications refresh the order counters through the same checks.
    /// </summary>
    private void HandleOrderNotificationReceived(object sender, PushNotificationHandler.OrderEventArgs e)
    {
      InvalidateOrderCountersIfNeeded();

      Logger.LogManager.LogDebug(LogTag, $"{nameof(HandleOrderNotificationReceived)}");
    }
  }
}
