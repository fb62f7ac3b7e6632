using System;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The loader shown while a certificate is installed: BeginAnimation shows it spinning,
	/// EndAnimation stops it with the outcome and then calls the completion handler.
	/// </summary>
	public class CertInstallLoaderViewHolder
	{
		private readonly FrameLayout container;
		private readonly ProgressBar progressBar;

		public CertInstallLoaderViewHolder(View container)
		{
			this.container = (FrameLayout)container;
			progressBar = new ProgressBar(container.Context) { Indeterminate = true };
			this.container.AddView(progressBar);
			container.Visibility = ViewStates.Gone;
		}

		public void BeginAnimation()
		{
			container.Visibility = ViewStates.Visible;
			progressBar.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Stops the spinner; the handler runs once the loader has gone, whatever the outcome.
		/// </summary>
		public void EndAnimation(bool success, Action completionHandler)
		{
			progressBar.Visibility = ViewStates.Gone;
			container.Post(() =>
			{
				container.Visibility = ViewStates.Gone;
				completionHandler?.Invoke();
			});
		}
	}
}
