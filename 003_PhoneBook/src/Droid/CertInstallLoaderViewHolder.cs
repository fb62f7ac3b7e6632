using System;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The loader shown while a certificate is installed: BeginAnimation shows it spinning,
	/// EndAnimation stops it, shows the outcome (a check mark or an error mark) for a moment and
	/// then calls the completion handler.
	/// </summary>
	public class CertInstallLoaderViewHolder
	{
		private readonly View container;
		private readonly ProgressBar progressBar;
		private readonly ImageView resultView;
		private const int ResultShownMillis = 500;

		/// <summary>
		/// The loader in the container view (a view group in the layouts), a spinner added to it.
		/// </summary>
		public CertInstallLoaderViewHolder(View container)
		{
			this.container = container;
			progressBar = new ProgressBar(container.Context) { Indeterminate = true };
			((ViewGroup)container).AddView(progressBar);
			resultView = new ImageView(container.Context) { Visibility = ViewStates.Gone };
			((ViewGroup)container).AddView(resultView);
			container.Visibility = ViewStates.Gone;
		}

		public void BeginAnimation()
		{
			container.Visibility = ViewStates.Visible;
			progressBar.Visibility = ViewStates.Visible;
			resultView.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Stops the spinner and shows the outcome; the handler runs once the loader has gone,
		/// whatever the outcome.
		/// </summary>
		public void EndAnimation(bool success, Action completionHandler)
		{
			progressBar.Visibility = ViewStates.Gone;
			resultView.SetImageResource(success ? Resource.Drawable.ic_check_circle_24dp_highlighted : Resource.Drawable.error);
			resultView.Visibility = ViewStates.Visible;
			container.PostDelayed(() =>
			{
				container.Visibility = ViewStates.Gone;
				completionHandler?.Invoke();
			}, ResultShownMillis);
		}
	}
}
