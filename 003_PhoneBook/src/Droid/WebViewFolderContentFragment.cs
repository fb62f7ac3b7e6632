/*
 * Shows a web page in a WebView fragment whose URL comes from the fragment arguments written by
 * SetUrl. The WebClient page events drive a delayed loader, so the spinner appears only when a
 * page takes longer than LoaderDelayInSeconds to finish. A JavaScript bridge registered as
 * "native" lets the page close the fragment and set the status and navigation bar colours. Those
 * colours are kept in fields, so the StatusBarColor and NavBarColor overrides return them. The
 * view is built once and reused on later OnCreateView calls.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class WebViewFolderContentFragment : CustomizableFragment
    {
        const string FolderUrlArgKey = "folderUrlArg";
        const int LoaderDelayInSeconds = 2;
        const string ScriptHandlerName = "native";
        const string JSGoBackMethodName = "goBack";
        const string JSSetTopBgMethodName = "setTopBackgroundColor";
        const string JSSetBottomBgMethodName = "setBottomBackgroundColor";


        WebClient webViewClient;

        WebView webView;
        ProgressBar loader;
        TextView loaderTextView;
        CancellationTokenSource loaderCts;

        Color? statusBarColor;
        Color? navBarColor;

        private string LogTag => "WebViewFolderContentFragment";

        string FolderUrl => Arguments?.GetString(FolderUrlArgKey);

        BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        /// <summary>
        /// Each call cancels the previous wait and starts a new one. The loader appears only if the
        /// full delay passes without HideLoader or another ShowLoader cancelling the token. For
        /// example, if the page finishes after one second, the cancelled delay throws, the
        /// exception is swallowed, and the loader never shows.
        /// </summary>
        async Task ShowLoader()
        {
            loaderCts?.Cancel();
            loaderCts = new CancellationTokenSource();
            try
            {
                await Task.Delay(TimeSpan.FromSeconds(LoaderDelayInSeconds), loaderCts.Token);
                ViewUtil.MakeVisible(loader);
                ViewUtil.MakeVisible(loaderTextView);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Cancelling first stops a pending ShowLoader from making the loader visible after the
        /// page has already finished.
        /// </summary>
        void HideLoader()
        {
            loaderCts?.Cancel();
            ViewUtil.MakeGone(loader);
            ViewUtil.MakeGone(loaderTextView);
        }

        public override bool IsAppBarVisible { get { return false; } }

        public override Color? StatusBarColor => statusBarColor;

        public override Color? NavBarColor => navBarColor;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returning the existing view skips all the setup below, so the page is not loaded
            // again and the client is not replaced.
            if (view != null)
            {
                return view;
            }

            view = inflater.Inflate(Resource.Layout.web_view_folder_content, container, false);

            view.SetBackgroundResource(Resource.Color.web_back_color);



            webViewClient = new WebClient();

            webView = view.FindViewById<WebView>(Resource.Id.web_view);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            // Script on the page reaches the JSObject methods through this name, using the
            // exported method names.
            webView.AddJavascriptInterface(new JSObject(this), ScriptHandlerName);

            webView.SetWebViewClient(webViewClient);

            WebView.SetWebContentsDebuggingEnabled(true);

            loader = view.FindViewById<ProgressBar>(Resource.Id.web_view_progressbar);
            loaderTextView = view.FindViewById<TextView>(Resource.Id.web_view_progressbar_text_view);
            loaderTextView.Text = "Загрузка данных...";
            // The loader starts hidden; only a PageStarted event followed by the delay can show
            // it.
            HideLoader();

            webView.LoadUrl(FolderUrl);

            return view;
        }

        /// <summary>
        /// The handlers attach to the webViewClient created in OnCreateView, so this needs that
        /// client to exist already.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            webViewClient.ShouldLoadUrlEvent += WebViewClient_ShouldLoadUrlEvent;
            webViewClient.PageStarted += WebViewClient_PageStarted;
            webViewClient.PageFinished += WebViewClient_PageFinished;
            webViewClient.ReceivedError += WebViewClient_ReceivedError;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            webViewClient.ShouldLoadUrlEvent -= WebViewClient_ShouldLoadUrlEvent;
            webViewClient.PageStarted -= WebViewClient_PageStarted;
            webViewClient.PageFinished -= WebViewClient_PageFinished;
            webViewClient.ReceivedError -= WebViewClient_ReceivedError;
        }

        /// <summary>
        /// The URL is kept in the arguments bundle, and FolderUrl reads it back from there. It must
        /// be set before OnCreateView runs, because that is where the page is loaded.
        /// </summary>
        public void SetUrl(string url)
        {
            if (Arguments == null)
                Arguments = new Bundle();

            Arguments.PutString(FolderUrlArgKey, url);
        }

        private bool WebViewClient_ShouldLoadUrlEvent(string url)
        {
            return true;
        }

        private void WebViewClient_PageStarted(object sender, EventArgs e)
        {
            // ShowLoader is started without awaiting, so the event handler returns at once while
            // the delay runs.
            global::Utility.TaskExtensions.DoNotAwait(ShowLoader());
        }

        private void WebViewClient_PageFinished(object sender, EventArgs e)
        {
            HideLoader();
        }

        private void WebViewClient_ReceivedError(object sender, string error)
        {
            HideLoader();

            LogManager.LogError(LogTag, error);
        }

        /// <summary>
        /// The bridge holds only a weak reference, so it does not keep the fragment alive. Each
        /// method does nothing once the fragment is gone. Android calls JavascriptInterface methods
        /// off the UI thread, so every method posts its work to the UI thread.
        /// </summary>
        class JSObject : Java.Lang.Object
        {
            readonly WeakReference<WebViewFolderContentFragment> frWeakRef;

            public JSObject(WebViewFolderContentFragment fr)
            {
                frWeakRef = new WeakReference<WebViewFolderContentFragment>(fr);
            }

            [Java.Interop.Export(JSGoBackMethodName)]
            [JavascriptInterface]
            public void GoBack()
            {
                if (frWeakRef.TryGetTarget(out var fr))
                {
                    Utility.AndroidUtilities.RunOnUIThread(() => fr.FragmentActivity.PopFragment(fr));
                }
            }

            [Java.Interop.Export(JSSetTopBgMethodName)]
            [JavascriptInterface]
            public void SetTopBg(string colorHex)
            {
                if (frWeakRef.TryGetTarget(out var fr))
                {
                    Utility.AndroidUtilities.RunOnUIThread(() =>
                    {
                        var color = ColorConverter.GetColorFromHtml(colorHex, Color.White);
                        // The colour is stored as well as applied, so the StatusBarColor override
                        // reports what the page set.
                        fr.statusBarColor = color;
                        fr.Activity.Window.SetStatusBarColor(color);
                    });
                }
            }

            [Java.Interop.Export(JSSetBottomBgMethodName)]
            [JavascriptInterface]
            public void SetBottomBg(string colorHex)
            {
                if (frWeakRef.TryGetTarget(out var fr))
                {
                    Utility.AndroidUtilities.RunOnUIThread(() =>
                    {
                        var color = ColorConverter.GetColorFromHtml(colorHex, Color.White);
                        // The colour is stored for the NavBarColor override, matching how SetTopBg
                        // handles the status bar.
                        fr.navBarColor = color;
                        fr.Activity.Window.SetNavigationBarColor(color);
                    });
                }
            }
        }
    }
}
