/*
 * Shows a bundled HTML page in a WebView inside a scalable container, with a spinner that appears
 * only if loading takes longer than a second. ScalableHtmlPageView creates one HtmlPageView and
 * forwards SetData to it. HtmlPageView builds the WebView with JavaScript and DOM storage enabled,
 * and wires a WebClient's page start, finish and error events to the spinner logic. SetData loads
 * one fixed asset and skips the load if that URL is already set. While the spinner shows and the
 * page has no height yet, the view reserves 200 dp so the spinner has room.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Utility.Scalable;
using Task = System.Threading.Tasks.Task;

namespace PhoneBook.Droid
{
    public class ScalableHtmlPageView : ScalableContainerLayout
    {
        private HtmlPageView contentView;

        public ScalableHtmlPageView(Context context) : base(context) { }
        public ScalableHtmlPageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScalableHtmlPageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ScalableHtmlPageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ScalableHtmlPageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();

            contentView = new(Context);
            AddView(contentView);
        }
        /// <summary>
        /// Forwards to the inner page view, which loads the page only on the first call.
        /// </summary>
        public void SetData()
        {
            contentView.SetData();
        }
    }

    public class HtmlPageView : BaseViewGroup
    {
        private WebView webView;
        private ProgressBar loader;

        private string url;

        /// <summary>
        /// Cancels a pending delayed show. It is replaced on every ShowLoader call, so only the
        /// latest call can still make the spinner visible.
        /// </summary>
        private CancellationTokenSource loadingIndicatorCts;

        public HtmlPageView(Context context) : base(context) { }

        public HtmlPageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public HtmlPageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public HtmlPageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected HtmlPageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// With a timeout, the spinner appears only if no later ShowLoader or HideLoader cancels
        /// the delay first; a zero timeout shows it at once. A cancelled Task.Delay throws
        /// TaskCanceledException, which derives from OperationCanceledException and is swallowed
        /// here.
        /// </summary>
        private async Task ShowLoader(uint timeoutInSecounds = 0)
        {
            loadingIndicatorCts?.Cancel();
            loadingIndicatorCts = new CancellationTokenSource();

            if (timeoutInSecounds > 0)
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(timeoutInSecounds), loadingIndicatorCts.Token);
                    loader.MakeVisible();
                }
                catch (OperationCanceledException) { }
            }
            else
            {
                loader.MakeVisible();
            }
        }

        /// <summary>
        /// Cancels any pending delayed show and hides the spinner, so a page that finishes within a
        /// second never shows it.
        /// </summary>
        private void HideLoader()
        {
            loadingIndicatorCts?.Cancel();
            loader.MakeGone();
        }
        protected override void Initialize()
        {
            base.Initialize();

            WebClient webClient = new WebClient();
            webClient.ShouldLoadUrlEvent += WebViewClient_ShouldLoadUrlEvent;
            webClient.PageStarted += WebViewClient_PageStarted;
            webClient.PageFinished += WebViewClient_PageFinished;
            webClient.ReceivedError += WebViewClient_ReceivedError;
            
            webView = new WebView(Context)
            {
                Settings = { JavaScriptEnabled = true, DomStorageEnabled = true },
            };
            webView.SetWebViewClient(webClient);
            AddView(webView);

            int loaderWidthHeight = ViewUtil.DpToPxInt(28);
            loader = new ProgressBar(Context)
            {
                Indeterminate = true,
                IndeterminateTintList = GetColorStateList(Resource.Color.textColorAccent),
                IndeterminateTintMode = PorterDuff.Mode.SrcAtop,
                LayoutParameters = new ViewGroup.LayoutParams(loaderWidthHeight, loaderWidthHeight),
            };
            loader.MakeGone();
            AddView(loader);
        }

        /// <summary>
        /// Children are measured only when needLayout is false, and the layout branch reuses those
        /// sizes. Example: with the spinner visible and the web view still 0 high, the height is
        /// 200 dp and the spinner is centred at 100 dp; once the page has a height, that height is
        /// used.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int measuredWidth = size.Width; //This View takes all available width.

            if (!needLayout)
            {
                webView.Measure(measuredWidth);
                loader.Measure();
            }

            int measuredHeight = loader.IsVisible() && webView.MeasuredHeight == 0 ? DpToPxInt(200) : webView.MeasuredHeight;

            if (needLayout)
            {
                webView.Layout(0, 0);
                loader.Layout((measuredWidth - loader.MeasuredWidth) / 2, (measuredHeight - loader.MeasuredHeight) / 2);
            }

            return new Size(measuredWidth, measuredHeight);
        }

        public void SetData()
        {
            string newUrl = "file:///android_asset/1.html";
            // Repeated calls with the URL already set return here, so the page is not reloaded.
            if (url == newUrl)
                return;

            url = newUrl;

            webView.LoadUrl(newUrl);
        }

        #region IWebViewClientEvents
        /// <summary>
        /// Answers true for every URL.
        /// </summary>
        private bool WebViewClient_ShouldLoadUrlEvent(string url)
        {
            return true;
        }

        private void WebViewClient_PageStarted(object sender, EventArgs e)
        {
            // The returned task is handed to DoNotAwait, so this handler returns at once while the
            // one-second delay runs.
            ShowLoader(1).DoNotAwait();
        }

        private void WebViewClient_PageFinished(object sender, EventArgs e)
        {
            HideLoader();
        }

        /// <summary>
        /// Errors hide the spinner just as a finished load does.
        /// </summary>
        private void WebViewClient_ReceivedError(object sender, string e)
        {
            HideLoader();
        }
        #endregion

        /// <summary>
        /// Adapts a .NET delegate to the Java IValueCallback interface; with a null handler,
        /// OnReceiveValue does nothing.
        /// </summary>
        private class ValueCallback : Java.Lang.Object, IValueCallback
        {
            private readonly Action<Java.Lang.Object> handler;

            public ValueCallback(Action<Java.Lang.Object> handler)
            {
                this.handler = handler;
            }

            void IValueCallback.OnReceiveValue(Java.Lang.Object value)
            {
                handler?.Invoke(value);
            }
        }
    }
}
