/*
 * Drives the sign-in screen: it takes a login and password, finds the server for them, polls that
 * server until the login is confirmed, then gets and checks a client certificate and moves on to
 * PIN setup and the main screen. Login passes the typed text to GetLoginInfo, which runs the whole
 * sequence in the background while IsBusy puts the screen into its progress look, and
 * WaitSuccessfullResponse does the polling. While the server answers Locked, the polling shows
 * either LoginVerifyFragment with a three-digit code or a web password entry screen. A shared
 * TaskCompletionSource lets those screens cancel the wait. CancelVerificationIfCan removes those
 * screens and resets the fields, and waits for the next resume to do so when the activity is not
 * started. Failures shown to the user go through ShowLoggedAlert, which logs, restores the form
 * and shows an alert, usually with a numbered error code.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;

using YandexMetricaPCL;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using GraphQL.Client;

using Utility;
using Utility.Logger;


using Android.Runtime;
using Microsoft.Maui.Networking;
using System.Diagnostics;
using Android.Content;
using PhoneBook.Core;
using PhoneBook.Droid.Views;
using System.IO.Compression;

using Font = PhoneBook.Droid.Font;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Also serves as the soft-keyboard listener of its frame layout and as the view factory of the
    /// status switcher.
    /// </summary>
    public class LoginFragment : CustomizableFragment, IKeyboardListner, Android.Widget.ViewSwitcher.IViewFactory
    {
        /// <summary>
        /// Bundle key under which NewInstance(string) stores a server name; OnCreateView reads it
        /// back to prefill the login field.
        /// </summary>
        const string serverArgKey = "server";

        public static LoginFragment NewInstance()
        {
            var fragment = new LoginFragment();

            return fragment;
        }

        /// <summary>
        /// Passes the server through fragment arguments so OnCreateView can read it. For example,
        /// "srv" prefills the login field with "srv/", and Login later splits that prefix off as
        /// the host override.
        /// </summary>
        public static LoginFragment NewInstance(string server)
        {
            var fragment = new LoginFragment()
            {
                Arguments = new Bundle()
            };
            fragment.Arguments.PutString(serverArgKey, server);

            return fragment;
        }

        FrameLayoutThatDetectsSoftKeyboard frameLayout;
        ScrollView scrollView;
        ViewGroup loginPanel;
        EditText loginField;
        ViewGroup passwordPanel;
        EditText passwordField;
        Button infoBtn;
        Button loginBtn;
        TextSwitcher statusSwitcher;
        ProgressBar btnLoader;
        TextView bottomTextView;

        /// <summary>
        /// Typing this text as the login, in any letter case, and pressing the login button opens
        /// debug settings instead of signing in.
        /// </summary>
        readonly string strOpenSettings = "showdebugsettings";

        bool isBusy;
        CertInstallLoaderViewHolder certInstallLoaderViewHolder;

        /// <summary>
        /// Set when verification screens have to be removed while the activity is not started;
        /// OnResume then empties both fields once and resets the flag.
        /// </summary>
        bool clearFieldsWhenResumed = false;

        AuthorizationActivity AuthActivity => Activity as AuthorizationActivity;

        /// <summary>
        /// The verification screen currently shown, or null. The Locked branch uses these to add
        /// each screen only once, and CancelVerificationIfCan uses them to tell whether anything
        /// must be removed.
        /// </summary>
        LoginVerifyFragment verifyFragment;
        WebPasswordEntryFragment webPasswordEntryFragment;

        string LogTag => "LoginFragment";

        /// <summary>
        /// Every assignment, even of the same value, reapplies the busy or idle look through
        /// OnModeChanged. GetLoginInfo's finally block always sets it back to false.
        /// </summary>
        bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;

                OnModeChanged();
            }
        }

        /// <summary>
        /// Three-digit code sent with each poll and shown in LoginVerifyFragment. codeHash is the
        /// hash of the login and password the code was made for, so the code changes only when
        /// those change.
        /// </summary>
        string code;
        int codeHash;
        /// <summary>
        /// Password from the web password screen, kept until the next poll sends it once as
        /// "user_password" and clears it.
        /// </summary>
        string webPassword;

        /// <summary>
        /// One client shared by server lookup, polling, client messages and certificate requests; a
        /// single poll is cancelled through its own token.
        /// </summary>
        global::Utility.IHttpClient httpClient =
            HttpHelper.CreateNewHttpClientCurlTLS();

        public LoginFragment()
            : base()
        {
        }

        public override bool IsTransparentStatusBar { get => false; }
        public override bool IsLightStatusBar { get => true; }
        public override bool IsAppBarVisible { get => false; }

        /// <summary>
        /// The view is built once and cached in view. Later calls return it unchanged, so the
        /// lookups and setup below run only on the first call.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Rounded light background for the input panels. The 10 is in dp, so on a screen with
            // density 3 the corner radius is 30 pixels.
            Drawable getFieldBg()
            {
                var background = new GradientDrawable();
                background.SetColor(new Color(236, 240, 243));
                background.SetCornerRadius(10 * Context.Resources.DisplayMetrics.Density);

                return background;
            }

            if (view != null)
                return view;

            view = inflater.Inflate(Resource.Layout.fragment_login, container, false);

            frameLayout = view.FindViewById<FrameLayoutThatDetectsSoftKeyboard>(Resource.Id.frame_layout);
            // Keyboard show and hide events from the frame layout arrive in OnSoftKeyboardShown.
            frameLayout.SetListner(this);

            scrollView = view.FindViewById<ScrollView>(Resource.Id.scroll_view);
            loginPanel = scrollView.FindViewById<ViewGroup>(Resource.Id.login_panel);
            loginPanel.Background = getFieldBg();
            loginField = scrollView.FindViewById<EditText>(Resource.Id.login_field);
            // The filter rejects any typed or pasted text that contains whitespace; see
            // InputFilter.
            loginField.SetFilters(new IInputFilter[] { new InputFilter() });
            loginField.LetterSpacing = 0.5f;

            // A server passed through NewInstance(string) is shown with a trailing '/', and the
            // keyboard opens so the user can type the login after it.
            var server = Arguments?.GetString(serverArgKey);
            if (!string.IsNullOrEmpty(server))
            {
                loginField.Text = server + '/';

                Utility.KeyboardHelper.ShowKeyboard(loginField);
            }

            passwordPanel = scrollView.FindViewById<ViewGroup>(Resource.Id.password_panel);
            passwordPanel.Background = getFieldBg();
            passwordField = scrollView.FindViewById<EditText>(Resource.Id.password_field);
            passwordField.SetFilters(new IInputFilter[] { new InputFilter() });
            passwordField.LetterSpacing = 0.5f;

            infoBtn = scrollView.FindViewById<Button>(Resource.Id.info_btn);
            loginBtn = scrollView.FindViewById<Button>(Resource.Id.login_btn);
            statusSwitcher = scrollView.FindViewById<TextSwitcher>(Resource.Id.status_switcher);
            // The switcher gets its text views from MakeView, so the factory has to be set before
            // any text is given to it.
            statusSwitcher.SetFactory(this);

            statusSwitcher.SetInAnimation(Context, Resource.Animation.fade_in_delayed);
            statusSwitcher.SetOutAnimation(Context, Resource.Animation.fade_out);

            var certInstallView = view.FindViewById<FrameLayout>(Resource.Id.cert_install_loader);
            certInstallLoaderViewHolder = new CertInstallLoaderViewHolder(certInstallView);

            btnLoader = scrollView.FindViewById<ProgressBar>(Resource.Id.btn_loader);

            // The button starts disabled unless both fields already hold text.
            UpdateLoginBtn();

            bottomTextView = view.FindViewById<TextView>(Resource.Id.bottom_text);

            return view;
        }

        /// <summary>
        /// This method and UnsubscribeEvents must stay mirror images, so that no handler stays
        /// attached after unsubscribing.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            loginField.TextChanged += LoginField_TextChanged;
            passwordField.TextChanged += PasswordField_TextChanged;

            infoBtn.Click += InfoBtn_Click;
            loginBtn.Click += LoginBtn_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            loginField.TextChanged -= LoginField_TextChanged;
            passwordField.TextChanged -= PasswordField_TextChanged;

            infoBtn.Click -= InfoBtn_Click;
            loginBtn.Click -= LoginBtn_Click;
        }

        /// <summary>
        /// Applies the deferred reset requested by CancelVerificationIfCan when it ran while the
        /// activity was not started.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            if (clearFieldsWhenResumed)
            {
                clearFieldsWhenResumed = false;

                loginField.Text = string.Empty;
                passwordField.Text = string.Empty;
            }
        }

        public override bool OnBackPressed()
        {
            return false;
        }

        /// <summary>
        /// Enabled only when both fields are non-empty. It is checked again on every text change in
        /// either field.
        /// </summary>
        void UpdateLoginBtn()
            => loginBtn.Enabled = (!string.IsNullOrEmpty(loginField.Text)
                && !string.IsNullOrEmpty(passwordField.Text));

        /// <summary>
        /// Busy mode hides the info button, blanks the login caption and shows the spinner and
        /// status line. Idle mode reverses this and clears the status text without animation, so an
        /// old message is not left behind for the next attempt.
        /// </summary>
        void OnModeChanged()
        {
            // report progress if busy
            if (IsBusy)
            {
                ViewUtil.SetVisibility(infoBtn, false);
                loginBtn.Text = string.Empty;
                ViewUtil.SetVisibility(btnLoader, true);
                ViewUtil.SetVisibility(statusSwitcher, true);
                return;
            }

            ViewUtil.SetVisibility(infoBtn, true);
            loginBtn.Text = GetText(Resource.String.login_btn_caption);
            ViewUtil.SetVisibility(btnLoader, false);
            ViewUtil.SetVisibility(statusSwitcher, false);
            statusSwitcher.SetCurrentText(string.Empty);
        }

        /// <summary>
        /// Hides the form while the certificate loader animates; EndAnimation shows the form again
        /// and passes the outcome and handler to the loader.
        /// </summary>
        void BeginAnimation()
        {
            ViewUtil.SetVisibility(scrollView, false);

            certInstallLoaderViewHolder.BeginAnimation();
        }

        void EndAnimation(bool success, Action completionHandler)
        {
            ViewUtil.SetVisibility(scrollView, true);

            certInstallLoaderViewHolder.EndAnimation(success, completionHandler);
        }

        /// <summary>
        /// Logs logMessage when it is present, then ends any certificate animation as failed so the
        /// form is visible again. With showInfoButton it uses the Alert overload with three labels
        /// and ShowInstruction and WriteToSupport as actions; otherwise it uses the two-label
        /// overload with WriteToSupport only.
        /// </summary>
        void ShowLoggedAlert(string title, string message, string logMessage, bool showInfoButton = false)
        {
            if (!string.IsNullOrEmpty(logMessage))
                LogManager.LogError(LogTag, logMessage);

            EndAnimation(false, null);

            var close = GetText(Resource.String.dialog_close);
            var supportMail = GetText(Resource.String.settings_how_to_contact_support_menu_item);
            var info = GetText(Resource.String.dialog_info);

            if (showInfoButton)
            {
                AuthActivity.Alert(title, message, info, supportMail, close, ShowInstruction, WriteToSupport, null);
            }
            else
            {
                AuthActivity.Alert(title, message, supportMail, info, WriteToSupport, null);
            }
        }

        /// <summary>
        /// Runs after a successful certificate setup. It sets the user id, opens the data core and
        /// schedules updates, then starts PIN code setup with the main activity intent as an
        /// argument. NewTask with ClearTask on both intents starts a fresh task without the sign-in
        /// screens.
        /// </summary>
        void OnAuthSuccess()
        {
            LogManager.LogDebug(LogTag, "Going to main activity");

            PhoneBookApplication.SetUserId();

            dataManager.OpenCore();
            dataManager.ScheduleUpdatesIfNeeded();

            var mainActivityIntent = new Intent(Context, typeof(MainActivity))
                .AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);

            var intent = PinCodeActivity.GetPinCodeSettingIntent(Context, true, mainActivityIntent)
                .AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);

            StartActivity(intent);
        }

        /// <summary>
        /// The screen gets the same TaskCompletionSource the polling loop waits on, so completing
        /// it from that screen stops the loop.
        /// </summary>
        void ShowVerifyFragment(TaskCompletionSource<bool> verifyTcs)
        {
            verifyFragment = LoginVerifyFragment.NewInstance(verifyTcs, code);
            AuthActivity.AddFragment(verifyFragment);
        }

        /// <summary>
        /// Does nothing when no verification screen is shown. If the activity is at least Started,
        /// the top fragment is popped right away. Otherwise both screens are allowed to go back,
        /// the activity is told to pop them when resumed, and this fragment clears its fields on
        /// resume. In both cases the references are dropped, the password-screen handler is
        /// detached and the fields are emptied.
        /// </summary>
        void CancelVerificationIfCan()
        {
            if (verifyFragment == null && webPasswordEntryFragment == null)
            {
                return;
            }

            if (AuthActivity.Lifecycle.CurrentState.IsAtLeast(AndroidX.Lifecycle.Lifecycle.State.Started))
            {
                AuthActivity.GoToPreviousFragment();
            }
            else
            {
                if (verifyFragment != null)
                {
                    verifyFragment.CanGoBack = true;
                }

                if (webPasswordEntryFragment != null)
                {
                    webPasswordEntryFragment.CanGoBack = true;
                }

                AuthActivity.PopVerifyFragmentWhenResumed = true;
                clearFieldsWhenResumed = true;
            }

            verifyFragment = null;

            if (webPasswordEntryFragment != null)
            {
                webPasswordEntryFragment.LoginClicked -= WebPasswordEntryFragment_LoginClicked;
                webPasswordEntryFragment = null;
            }

            loginField.Text = string.Empty;
            passwordField.Text = string.Empty;

            AuthActivity.UpdateActionBar();
        }

        /// <summary>
        /// Tells whether the active network uses a VPN transport; its only use is as a detail in
        /// the connection-check analytics events.
        /// </summary>
        bool IsVPNConnected()
        {
            var connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);

            var networkCapabilities = connectivityManager.GetNetworkCapabilities(connectivityManager.ActiveNetwork);
            return networkCapabilities.HasTransport(global::Android.Net.TransportType.Vpn);
        }

        /// <summary>
        /// SetText swaps the text with the fade animations set in OnCreateView.
        /// </summary>
        void SetStatusMessage(string message) => statusSwitcher.SetText(message);

        /// <summary>
        /// The dictionary initializer adds the three pairs with Add, so two equal keys throw
        /// ArgumentException; null values are allowed.
        /// </summary>
        void ReportEvent(string message, string k1, object v1, string k2, object v2, string k3, object v3)
        {
            var dict = new Dictionary<string, object>()
                        {
                            { k1, v1 },
                            { k2, v2 },
                            { k3, v3 }
                        };

            YandexMetrica.Implementation.ReportEvent(message, dict);
        }

        void ShowInstruction() => AuthActivity.ShowDialogFragment(new InstructionLoginFragment(), nameof(InstructionLoginFragment));

        void WriteToSupport()
            => MailHelper.SendMail(AuthActivity, PhoneBook.Core.Constants.DefaultSupportMailAddress,
                GetText(Resource.String.dialog_header_support_message), MailHelper.GetMailTemplate(Context));

        /// <summary>
        /// Subscribes to LoginClicked so the typed password reaches webPassword;
        /// CancelVerificationIfCan removes this subscription.
        /// </summary>
        void ShowWebPasswordEntryFragment(TaskCompletionSource<bool> verifyTcs, string orgName, string userName)
        {
            webPasswordEntryFragment = WebPasswordEntryFragment.NewInstance(
                    verifyTcs, orgName, userName);

            webPasswordEntryFragment.LoginClicked += WebPasswordEntryFragment_LoginClicked;

            AuthActivity.AddFragment(webPasswordEntryFragment);
        }

        #region event handlers

        void LoginField_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            UpdateLoginBtn();
        }

        void PasswordField_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            UpdateLoginBtn();
        }

        private void InfoBtn_Click(object sender, EventArgs e)
        {
            ShowInstruction();
        }

        /// <summary>
        /// The keyboard is hidden before the busy check, so a tap during a running login still
        /// closes it.
        /// </summary>
        void LoginBtn_Click(object sender, EventArgs e)
        {
            Utility.KeyboardHelper.HideKeyboard(Context, view.WindowToken);

            if (IsBusy)
                return;

            // Compared after ToLower, so "ShowDebugSettings" also matches.
            if (loginField.Text.ToLower() == strOpenSettings) // debug and service cmd
            {
                AuthActivity.AddFragment(DebugSettingsFragment.NewInstance());
                return;
            }

            Login();
        }

        /// <summary>
        /// Only stores the password; the polling loop picks it up on its next pass.
        /// </summary>
        void WebPasswordEntryFragment_LoginClicked(object sender, string password)
        {
            webPassword = password;
        }

        public void OnSoftKeyboardShown(bool isShowing)
        {
            ViewUtil.SetVisibility(bottomTextView, !isShowing);
        }

        /// <summary>
        /// Called by the status switcher to create its text views: centered, regular font, 15 sp,
        /// dark gray.
        /// </summary>
        public View MakeView()
        {
            var textView = new TextView(Context);
            textView.TextAlignment = TextAlignment.Center;
            textView.Typeface = Font.Regular;
            textView.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 15);
            textView.SetTextColor(GetColor(Resource.Color.colorGrayDark));

            return textView;
        }

        /// <summary>
        /// Any access level other than None counts as reachable, so a local-only network passes
        /// this check.
        /// </summary>
        bool IsInternetReachable => Connectivity.Current.NetworkAccess != NetworkAccess.None;

        Utility.AuthContainerImporter AuthContainerImporter => Utility.AuthContainerImporter.Instance;

        /// <summary>
        /// Runs only when idle and marks the screen busy before starting, so a second tap cannot
        /// start a parallel attempt. GetLoginInfo is not awaited; its own catch and finally handle
        /// errors and reset IsBusy.
        /// </summary>
        void Login()
        {
            if (IsBusy == false)
            {
                IsBusy = true;

                string overrideHost = null;

                // if user entered server with '/' at the end, separate server name and webui name
                var loginText = loginField.Text;
                if (loginText.Contains('/'))
                {
                    // For example, "srv/user" gives host override "srv" and login "user". A
                    // leading '/' at index 0 stays in the login, and only the first '/' splits, so
                    // "a/b/c" gives "a" and "b/c".
                    var idx = loginText.IndexOf('/');
                    if (idx > 0)
                    {
                        overrideHost = loginText[0..idx];
                        loginText = loginText[(idx + 1)..];
                    }
                }

                var login = loginText;
                var password = passwordField.Text;

                GetLoginInfo(login, password, overrideHost).DoNotAwait();
            }
        }

        /// <summary>
        /// Works in this order: network check (code 001), server lookup for the credentials (002),
        /// URL build, verification polling, client message check, then certificate creation and
        /// check (004, 005) and storing the reply. Any exception not handled inside ends in the
        /// outer catch (code 000), and the finally block always returns the screen to idle.
        /// </summary>
        async Task GetLoginInfo(string login, string password, string overrideHost)
        {
            // Kept for analytics in the outer catch; it is set only once the server is known.
            string host = null;
            try
            {
                if (IsInternetReachable == false)
                {
                    YandexMetrica.Implementation.ReportEvent("Ошибка с кодом 001");
                    ShowLoggedAlert(
                        "Подключение не выполнено",
                        "Ваше устройство не подключено к интернету. Проверьте соединение и повторите попытку\nКод ошибки 001",
                        "No internet connection");

                    return;
                }

                SetStatusMessage("Проверяем логин и пароль...");

                // get server list and check where we should connect
                var serversJson = await
                    ServerListHelper.GetServerInfo(httpClient, login, password, 
                    System.IO.Path.Combine(StorageHelper.GetPersonalPath(), "obtenor_servers"));

                // A null lookup result is reported as a wrong login or password.
                if (serversJson == null)
                {
                    YandexMetrica.Implementation.ReportEvent("Ошибка с кодом 002");
                    ShowLoggedAlert(
                        "Подключение не выполнено",
                        "Неверный логин/пароль\nКод ошибки 002",
                        "Server not found");

                    return;
                }

                var projectUri = serversJson.Host;

                // A host typed before '/' in the login field replaces the host from the server
                // list; protocol and path still come from the list.
                if (!string.IsNullOrEmpty(overrideHost))
                {
                    projectUri = overrideHost;
                }

                host = projectUri;

                // Joins protocol, "://", host and path with nothing between host and path, so the
                // path from the server list has to carry its own leading '/'.
                var fullQueryUri = $"{serversJson.Proto}://{projectUri}{serversJson.Path}";
                LogManager.LogTrace(LogTag, $"Url: {fullQueryUri}");
                if (!System.Uri.IsWellFormedUriString(fullQueryUri, UriKind.Absolute))
                {
                    LogManager.LogWarning(LogTag, "Not well formed uri string");
                    return;
                }

                // Keeps the same verification code across retries with unchanged credentials.
                UpdateCodeIfNeeded(login, password);

                var response = await WaitSuccessfullResponse(fullQueryUri, login, password);
                // Null covers cancellation, used-up retries and failures the polling loop has
                // already shown as alerts.
                if (response == null)
                {
                    CancelVerificationIfCan();
                    return;
                }

                // The final response body is read as QrAuthReply, which supplies the certificate
                // URLs, host and device number used below.
                var stringResult = await response.Content.ReadAsStringAsync();
                var qrAuthReply = JsonConvert.DeserializeObject<QrAuthReply>(stringResult);

                var clientMessage = await PhoneBookApplication.GetClientMessage(httpClient, qrAuthReply,
                    PhoneBook.Core.ClientMessageHelper.Action.Login, System.Threading.CancellationToken.None);
                // A non-empty client message is shown instead of going on; the attempt stops
                // there.
                if (clientMessage.IsEmpty)
                {
                    LogManager.LogInfo(LogTag, $"{nameof(GetLoginInfo)}: no client message");
                }
                else
                {
                    var dlg = new ClientMessageDialogFragment(clientMessage);
                    AuthActivity.ShowDialogFragment(dlg, nameof(ClientMessageDialogFragment));
                    LogManager.LogInfo(LogTag, $"{nameof(GetLoginInfo)}: client message is shown");
                    return;
                }

                // Certificate setup. Any exception other than the two handled below clears the key
                // store and access, is logged, and is rethrown to the outer catch.
                if (qrAuthReply.Cert != null)
                {
                    try
                    {
                        BeginAnimation();

                        try
                        {
                            await PhoneBook.Core.Utility.CsrHelper.CreateKeyAndCsr(httpClient, qrAuthReply.Cert.GenerateUrl, qrAuthReply.Cert.ConfigUrl, true);
                        }
                        catch (Exception e)
                        {
                            // The key store is cleared before the alert; returning here skips the
                            // outer catch.
                            dataManager.ClearKeyStore();
                            YandexMetrica.Implementation.ReportEvent("Ошибка с кодом 004", "host", host, "error", e.Message);
                            ShowLoggedAlert(
                                "Ошибка скачивания SSL-сертификата",
                                "Если для работы с приложением нужен корпоративный VPN или Wi-Fi, пожалуйста, включите их, если нет, пожалуйста, отключите VPN и Wi-Fi.\nКод ошибки 004",
                                $"Error requesting SSL certificate: {e}");
                            return;
                        }

                        var baseAddress = qrAuthReply.Cert.Host;

                        try
                        {
                            await AuthContainerImporter.CheckCert(qrAuthReply.Host.Replace("https://", string.Empty), baseAddress,
                                qrAuthReply.Cert.CheckUri, qrAuthReply.DeviceNumber);
                        }
                        catch (Exception e)
                        {
                            ReportEvent("Ошибка с кодом 005", "host", host, "baseAddress", baseAddress, "error", e.Message);
                            dataManager.ClearKeyStore();
                            ShowLoggedAlert(
                                "Ошибка проверки SSL-сертификата",
                                "Если для работы с приложением нужен корпоративный VPN или Wi-Fi, пожалуйста, включите их, если нет, пожалуйста, отключите VPN и Wi-Fi.\nКод ошибки 005",
                                $"SSL certificate verification error: {e}");
                            return;
                        }

                        // The base address and the reply are stored, and sync URLs updated, only
                        // after both certificate steps succeed.
                        dataManager.SetMainBaseAddress(baseAddress);
                        dataManager.StoreAndApplyQrAuthReply(qrAuthReply);
                        dataManager.UpdateBaseUrlOfGostSynchronizations();

                        // Awaited before the success animation ends, so the feature list is
                        // requested before OnAuthSuccess runs.
                        await dataManager.DocumentsSynchronization.GetFeaturesList();

                        LogHelper.Instance.ConfigureUserInfo(qrAuthReply);

                        PhoneBookApplication.DeletePushServiceTokenIfRequired();

                        // Passes OnAuthSuccess to the loader as its completion handler.
                        EndAnimation(true, OnAuthSuccess);

                        return;
                    }
                    catch (Exception e)
                    {
                        dataManager.ClearKeyStore();
                        dataManager.DeleteAccess();
                        LogManager.LogError(LogTag, e.ToString());
                        throw;
                    }
                }

                return;
            }
            catch (Exception e)
            {
                // Removes any verification screen before the alert so the form is visible behind
                // it.
                CancelVerificationIfCan();

                var k = new Dictionary<string, object>();
                // The host key is added only when known, because failures before the server lookup
                // leave it null.
                if (!string.IsNullOrEmpty(host))
                    k["host"] = host;
                k["error"] = e.Message;

                YandexMetrica.Implementation.ReportEvent("Ошибка с кодом 000", k);

                ShowLoggedAlert(
                    "Подключение не выполнено",
                    "Обратитесь в службу технической поддержки (контакты указаны в заголовке веб-версии документооборота) и повторите попытку авторизации позже\nКод ошибки 000",
                    e.ToString());

                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Posts credentials and code to url again and again until the server gives a final answer.
        /// Each pass uses one of retryCount tries, and the loop returns null when they run out.
        /// Completing verifyTcs from a verification screen's cancel button or back press cancels
        /// the pending post, or the wait between polls, and returns null.
        /// </summary>
        async Task<HttpResponseMessage> WaitSuccessfullResponse(string url, string login, string password)
        {
            var verifyTcs = new TaskCompletionSource<bool>();
            var cts = new CancellationTokenSource();
            var retryIntervalMs = 1000;
            var retryCount = 100;
            ShortAuthReply shortAuthReply = null;
            // Request body. "config" goes only with the first post, and "user_password" only with
            // the pass right after a new web password arrives, because both are removed once the
            // post has started.
            var jobj = new JObject
            {
                { "login", login },
                { "password", password },
                { "code", code },
                { "config", 1 }
            };

            do
            {
                retryCount -= 1;

                // Added only after an Accepted reply said a password is needed; webPassword is
                // cleared so the same password is not sent twice.
                if (shortAuthReply != null && shortAuthReply.IsPasswordNeeded && !string.IsNullOrEmpty(webPassword))
                {
                    jobj.TryAdd("user_password", webPassword);
                    webPassword = null;
                }

                using var content = new JsonContent(jobj);
                using var postTask = httpClient.PostAsync(url, content, cts.Token);
                {
                    jobj.Remove("config");
                    jobj.Remove("user_password");

                    // if user canceled verification
                    if (await Task.WhenAny(postTask, verifyTcs.Task) == verifyTcs.Task)
                    {
                        cts.Cancel();
                        CancelVerificationIfCan();
                        return null;
                    }

                    var response = await postTask;

                    // Accepted asks for the connection check. The reply gives the certificate host
                    // and whether a password is needed; if parsing or the check throws, canConnect
                    // stays true and polling goes on.
                    if (response.StatusCode == HttpStatusCode.Accepted)
                    {
                        SetStatusMessage("Проверяем возможность установить защищенное соединение...");

                        var canConnect = true;
                        var gostHost = "";
                        string checkDescr = "";
                        // retryCount is set back to 300 on every Accepted reply that needs a
                        // password, not only on the first.
                        try
                        {
                            var stringResult = await response.Content.ReadAsStringAsync();
                            shortAuthReply = JsonConvert.DeserializeObject<ShortAuthReply>(stringResult);
                            gostHost = shortAuthReply.Cert.Host;

                            if (shortAuthReply.IsPasswordNeeded)
                                retryCount = 300; // check password 5 min instead of 1 min

                            (canConnect, checkDescr) = await PhoneBook.Core.Utility.GostHelper.CheckConnection($"https://{gostHost}");
                        }
                        catch (Exception e)
                        {
                            LogManager.LogError(LogTag, e.ToString());
                            YandexMetrica.Implementation.ReportEvent("Ошибка проверки гост-соединения",
                                "ex", e.ToString());
                        }

                        // On success the loop posts again at once, with no delay, while tries
                        // remain.
                        if (canConnect)
                        {
                            LogManager.LogInfo(LogTag, $"Can connect to {gostHost}");
                            ReportEvent("гост-соединение доступно", "host", gostHost,
                                "descr", checkDescr,
                                "vpn", IsVPNConnected());
                            continue;
                        }

                        LogManager.LogError(LogTag, $"Can't connect to {gostHost}");
                        ReportEvent("гост-соединение недоступно", "host", gostHost,
                            "descr", checkDescr,
                            "vpn", IsVPNConnected());

                        YandexMetrica.Implementation.ReportEvent("Ошибка с кодом 003", "host", new System.Uri(url).Host);

                        ShowLoggedAlert(
                            "Проверьте сетевое подключение",
                            "Если для работы с приложением нужен корпоративный VPN или Wi-Fi, пожалуйста, включите их, если нет, пожалуйста, отключите VPN и Wi-Fi.\nКод ошибки 003",
                            "Can't connect to gost");
                        return null;
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        var obj = JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                        if (((JObject)obj).TryGetValue("error", out var errorObj))
                        {
                            CancelVerificationIfCan();
                            var error = errorObj.Value<string>();

                            YandexMetrica.Implementation.ReportEvent(error, "host", new System.Uri(url).Host);

                            ShowLoggedAlert("Ошибка", error, error, true);
                            return null;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        CancelVerificationIfCan();
                        var stringResult = await response.Content.ReadAsStringAsync();

                        YandexMetrica.Implementation.ReportEvent("Сервер недоступен", "host", new System.Uri(url).Host);

                        ShowLoggedAlert(
                                "Сервер недоступен",
                                "Обратитесь в службу технической поддержки (контакты указаны в заголовке веб-версии документооборота) и повторите попытку авторизации позже",
                                "Internal Server Error: " + stringResult);

                        return null;
                    }
                    else if (response.StatusCode == HttpStatusCode.Locked)
                    {
                        if (shortAuthReply?.IsPasswordNeeded ?? false)
                        {
                            if (webPasswordEntryFragment == null)
                            {
                                ShowWebPasswordEntryFragment(verifyTcs, shortAuthReply?.OrgName, shortAuthReply?.UserName);
                            }
                        }
                        else
                        {
                            if (verifyFragment == null)
                            {
                                ShowVerifyFragment(verifyTcs);
                            }
                        }

                        if (await Task.WhenAny(Task.Delay(retryIntervalMs), verifyTcs.Task) == verifyTcs.Task)
                        {
                            CancelVerificationIfCan();
                            return null;
                        }

                        continue;
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        YandexMetrica.Implementation.ReportEvent("Неверный пароль", "host", new System.Uri(url).Host);

                        if (webPasswordEntryFragment != null)
                        {
                            webPasswordEntryFragment.ShowInvalidPasswordError();
                            continue;
                        }
                    }

                    // Any other non-success status throws here. A success status other than
                    // Accepted ends verification and returns the response for GetLoginInfo to
                    // read.
                    response.EnsureSuccessStatusCode();

                    CancelVerificationIfCan();
                    return response;
                }
            }
            while (retryCount > 0);

            return null;
        }

        /// <summary>
        /// Makes a new code only when the hash of login + password changes. The two strings are
        /// joined first, so "ab" + "c" and "a" + "bc" hash the same and keep the code. GetInt32(0,
        /// 1000) gives 0 to 999 and "D3" pads it, so 7 becomes "007" and the code always has three
        /// digits.
        /// </summary>
        private void UpdateCodeIfNeeded(string login, string password)
        {
            var inputDataHash = (login + password).GetHashCode();
            if (codeHash != inputDataHash)
            {
                code = System.Security.Cryptography.RandomNumberGenerator.GetInt32(0, 1000).ToString("D3");
                codeHash = inputDataHash;
            }
        }

        /// <summary>
        /// Rejects an insertion as a whole when any of its characters is whitespace, by returning
        /// an empty string; returning null keeps the input as typed. Pasting "a b" therefore
        /// inserts nothing.
        /// </summary>
        class InputFilter : Java.Lang.Object, Android.Text.IInputFilter
        {
            public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                for (var i = start; i < end; i++)
                {
                    if (char.IsWhiteSpace(source.CharAt(i)))
                    {
                        return new Java.Lang.String(string.Empty);
                    }
                }

                return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// Shows the three-digit code from the login screen during verification. Its cancel button and
    /// back press complete the shared TaskCompletionSource with false, which stops the polling
    /// loop.
    /// </summary>
    public class LoginVerifyFragment : CustomizableFragment
    {
        /// <summary>
        /// Set by CancelVerificationIfCan when the pop is deferred; it makes OnBackPressed return
        /// true.
        /// </summary>
        public bool CanGoBack { get; set; } = false;

        public static LoginVerifyFragment NewInstance(TaskCompletionSource<bool> tcs, string code)
        {
            var fragment = new LoginVerifyFragment(tcs, code);

            return fragment;
        }

        /// <summary>
        /// Leaves tcs and code null, so no digits are filled in and OnBackPressed returns true.
        /// </summary>
        public LoginVerifyFragment() : base()
        { }

        private LoginVerifyFragment(TaskCompletionSource<bool> tcs, string code) : base()
        {
            this.tcs = tcs;
            this.code = code;
        }

        public override IEnumerable<ToolbarBaseItem> LeftButtonItems => new[]
        {
            cancelButtonItem
        };

        ToolbarTextButtonItem cancelButtonItem;

        TextView firstCode, secondCode, thirdCode;

        readonly string code;
        readonly TaskCompletionSource<bool> tcs;
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // TrySetResult has no further effect once the source is completed, so repeated taps
            // change nothing.
            cancelButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.dialog_cancel))
            {
                ClickAction = () => tcs?.TrySetResult(false)
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            TextView getTextView(int id)
            {
                var t = view.FindViewById<TextView>(id);
                t.Background = getFieldBg();
                return t;
            }

            Drawable getFieldBg()
            {
                var background = new GradientDrawable();
                background.SetColor(GetColor(Resource.Color.colorGrayLight1));
                background.SetCornerRadius(10 * Context.Resources.DisplayMetrics.Density);

                return background;
            }

            if (view != null)
                return view;

            view = inflater.Inflate(Resource.Layout.fragment_login_verify, container, false);

            firstCode = getTextView(Resource.Id.verify_first_code_number);
            secondCode = getTextView(Resource.Id.verify_second_code_number);
            thirdCode = getTextView(Resource.Id.verify_third_code_number);

            // Indexes 0 to 2 rely on the code having three characters, which UpdateCodeIfNeeded
            // always produces.
            if (code != null)
            {
                firstCode.Text = code[0].ToString();
                secondCode.Text = code[1].ToString();
                thirdCode.Text = code[2].ToString();
            }

            return view;
        }

        /// <summary>
        /// Always tries to complete the source; returns true only when CanGoBack is set or there is
        /// no source.
        /// </summary>
        public override bool OnBackPressed()
        {
            tcs?.TrySetResult(false);
            return CanGoBack || tcs == null;
        }
    }
}
