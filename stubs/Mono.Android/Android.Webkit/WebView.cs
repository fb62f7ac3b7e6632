// Stand-in for Android.Webkit.WebView and WebViewClient: the stand-in has no browser engine, so a
// loaded page is remembered (a page of the network fetched, its title kept) and its client hears
// that it started and finished, or the error of a page that did not come.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Webkit
{
	[Register("android/webkit/WebView", DoNotGenerateAcw = true)]
	public class WebView : Android.Widget.FrameLayout
	{
		WebViewClient client;
		readonly Dictionary<string, Java.Lang.Object> interfaces = new();

		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		public string Title { get; private set; }

		public void SetWebViewClient(WebViewClient client) => this.client = client;
		/// <summary>
		/// Ignored here; Android passes the page's title, progress and dialogs to this client.
		/// </summary>
		public void SetWebChromeClient(WebChromeClient client) { }
		public void AddJavascriptInterface(Java.Lang.Object @object, string name) => interfaces[name] = @object;
		public void RemoveJavascriptInterface(string name) => interfaces.Remove(name);
		public static void SetWebContentsDebuggingEnabled(bool enabled) { }

		static readonly HttpClient http = new();

		public void LoadUrl(string url)
		{
			Url = url;
			Post(() => client?.OnPageStarted(this, url, null));
			// A URL not starting with "http" gives an empty page and so an empty title. Android
			// would load file and data URLs too.
			var page = url.StartsWith("http") ? http.GetStringAsync(url) : Task.FromResult("");
			page.ContinueWith(_ => Post(() => {
				if (page.IsFaulted)
					client?.OnReceivedError(this, new WebResourceRequest { Url = Android.Net.Uri.Parse(url), IsForMainFrame = true },
						new WebResourceError { DescriptionFormatted = new Java.Lang.String(page.Exception.InnerException.Message) });
				else
					Title = System.Text.RegularExpressions.Regex.Match(page.Result, "<title>(.*?)</title>").Groups[1].Value;
				client?.OnPageFinished(this, url);
			}));
		}

		/// <summary>
		/// The data is dropped and the Url becomes "data:" plus the MIME type; Android renders the
		/// given data.
		/// </summary>
		public void LoadData(string data, string mimeType, string encoding) => LoadUrl("data:" + mimeType);
		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => LoadUrl(baseUrl);
		/// <summary>
		/// The script never runs: the callback hears "null" at once, before this returns. On
		/// Android the result comes back later on the main thread.
		/// </summary>
		public void EvaluateJavascript(string script, IValueCallback resultCallback) => resultCallback?.OnReceiveValue(new Java.Lang.String("null"));
		public void Reload() => LoadUrl(Url);
		/// <summary>
		/// No history is kept, so this is always false and GoBack does nothing.
		/// </summary>
		public bool CanGoBack() => false;
		public void GoBack() { }
		public void StopLoading() { }
		public void ClearCache(bool includeDiskFiles) { }
		public void ClearHistory() { }
		public void Destroy() { }
	}

	[Register("android/webkit/WebSettings", DoNotGenerateAcw = true)]
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool DisplayZoomControls { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool AllowFileAccess { get; set; }
		public string UserAgentString { get; set; }
		public int TextZoom { get; set; } = 100;
		public CacheModes CacheMode { get; set; }
	}

	public enum CacheModes
	{
		Default = -1,
		NoCache = 2,
	}

	[Register("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
		public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
		public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
		public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) { }
	}

	[Register("android/webkit/WebChromeClient", DoNotGenerateAcw = true)]
	public class WebChromeClient : Java.Lang.Object
	{
	}

	[Register("android/webkit/WebResourceRequest", DoNotGenerateAcw = true)]
	public interface IWebResourceRequest : IJavaObject
	{
		Android.Net.Uri Url { get; }
		bool IsForMainFrame { get; }
	}

	class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
	{
		public Android.Net.Uri Url { get; set; }
		public bool IsForMainFrame { get; set; }
	}

	[Register("android/webkit/WebResourceError", DoNotGenerateAcw = true)]
	public class WebResourceError : Java.Lang.Object
	{
		public int ErrorCode { get; set; }
		public Java.Lang.ICharSequence DescriptionFormatted { get; set; }
	}

	[Register("android/webkit/WebResourceResponse", DoNotGenerateAcw = true)]
	public class WebResourceResponse : Java.Lang.Object
	{
		public int StatusCode { get; set; }
	}

	[Register("android/webkit/SslErrorHandler", DoNotGenerateAcw = true)]
	public class SslErrorHandler : Java.Lang.Object
	{
		public void Cancel() { }
		public void Proceed() { }
	}

	[Register("android/webkit/ValueCallback", DoNotGenerateAcw = true)]
	public interface IValueCallback : IJavaObject
	{
		void OnReceiveValue(Java.Lang.Object value);
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class JavascriptInterfaceAttribute : Attribute
	{
	}
}

namespace Android.Net.Http
{
	[Register("android/net/http/SslError", DoNotGenerateAcw = true)]
	public class SslError : Java.Lang.Object
	{
	}
}

namespace Java.Interop
{
	/// <summary>Marks a method that Java may call by name (a JavaScript interface's method).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute() { }
		public ExportAttribute(string name) { Name = name; }
		public string Name { get; }
	}
}
