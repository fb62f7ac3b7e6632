using System;
using Android.Graphics;
using Android.Webkit;

namespace PhoneBook.Droid
{
	/// <summary>
	/// A web view client that tells its page's progress by events; ShouldLoadUrlEvent decides
	/// whether a link opens in the view (true) or is left to the app.
	/// </summary>
	public class WebClient : WebViewClient
	{
		public event Func<string, bool> ShouldLoadUrlEvent;
		public event EventHandler PageStarted;
		public event EventHandler PageFinished;
		public event EventHandler<string> ReceivedError;

		public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
		{
			return !(ShouldLoadUrlEvent?.Invoke(request.Url.ToString()) ?? true);
		}

		public override void OnPageStarted(WebView view, string url, Bitmap favicon)
		{
			base.OnPageStarted(view, url, favicon);
			PageStarted?.Invoke(this, EventArgs.Empty);
		}

		public override void OnPageFinished(WebView view, string url)
		{
			base.OnPageFinished(view, url);
			PageFinished?.Invoke(this, EventArgs.Empty);
		}

		public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
		{
			base.OnReceivedError(view, request, error);
			if (request.IsForMainFrame)
				ReceivedError?.Invoke(this, error.DescriptionFormatted?.ToString());
		}
	}
}
