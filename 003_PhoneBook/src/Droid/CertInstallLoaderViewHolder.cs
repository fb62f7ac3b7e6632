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
		private readonly ImageView resultView;

		public CertInstallLoaderViewHolder(FrameLayout container)
		{
			this.container = container;
			progressBar = new ProgressBar(container.Context) { Indeterminate = true };
			resultView = new ImageView(container.Context);
			container.AddView(progressBar);
			container.AddView(resultView);
			container.Visibility = ViewStates.Gone;
		}

		public void BeginAnimation()
		{
			container.Visibility = ViewStates.Visible;
			progressBar.Visibility = ViewStates.Visible;
			resultView.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Shows the outcome in place of the spinner; the handler runs once it is shown.
		/// </summary>
		public void EndAnimation(bool success, Action completionHandler)
		{
			progressBar.Visibility = ViewStates.Gone;
			resultView.SetImageResource(success ? Resource.Drawable.cert_install_success : Resource.Drawable.cert_install_failure);
			resultView.Visibility = ViewStates.Visible;
			container.Post(() =>
			{
				container.Visibility = ViewStates.Gone;
				completionHandler?.Invoke();
			});
		}
	}
}
