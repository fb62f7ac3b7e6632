// Stand-in for AndroidX.Biometric: the stand-in device has a fingerprint sensor with a finger
// enrolled, so CanAuthenticate answers success; a prompt is a dialog (its title and negative button)
// that waits for a finger on the sensor (Device.Finger), its negative button or back.
using Android.Runtime;

namespace AndroidX.Biometric
{
	[Register("androidx/biometric/BiometricManager", DoNotGenerateAcw = true)]
	public sealed class BiometricManager : Java.Lang.Object
	{
		public const int BiometricSuccess = 0;
		public const int BiometricErrorHwUnavailable = 1;
		public const int BiometricErrorNoneEnrolled = 11;

		BiometricManager() { }

		public static BiometricManager From(Android.Content.Context context) => new BiometricManager();

		/// <summary>
		/// Success whatever the authenticators; the library's manager checks the device's hardware
		/// and enrolled credentials.
		/// </summary>
		public int CanAuthenticate() => BiometricSuccess;

		public int CanAuthenticate(int authenticators) => BiometricSuccess;

		public static class Authenticators
		{
			public const int BiometricStrong = 15;
			public const int BiometricWeak = 255;
			public const int DeviceCredential = 32768;
		}
	}

	[Register("androidx/biometric/BiometricPrompt", DoNotGenerateAcw = true)]
	public class BiometricPrompt : Java.Lang.Object
	{
		public const int ErrorHwUnavailable = 1;
		public const int ErrorCanceled = 5;
		public const int ErrorUserCanceled = 10;
		public const int ErrorNegativeButton = 13;

		readonly Func<Android.App.Activity> activity;
		readonly Java.Util.Concurrent.IExecutor executor;
		readonly AuthenticationCallback callback;

		public BiometricPrompt(AndroidX.Fragment.App.Fragment fragment, Java.Util.Concurrent.IExecutor executor, AuthenticationCallback callback)
		{
			activity = () => fragment.Activity;
			this.executor = executor;
			this.callback = callback;
		}

		public BiometricPrompt(AndroidX.Fragment.App.FragmentActivity activity, Java.Util.Concurrent.IExecutor executor, AuthenticationCallback callback)
		{
			this.activity = () => activity;
			this.executor = executor;
			this.callback = callback;
		}

		/// <summary>The prompt last shown (its dialog may be gone since).</summary>
		internal static BiometricPrompt Shown { get; private set; }

		internal Android.App.AlertDialog Dialog { get; private set; }

		/// <summary>Shows the prompt's dialog; the callback hears the outcome on the executor.</summary>
		public void Authenticate(PromptInfo info)
		{
			Dialog = new Android.App.AlertDialog.Builder(activity()).SetTitle(info.Title)
				.SetNegativeButton(info.NegativeButtonText, (s, e) => Report(c => c.OnAuthenticationError(ErrorNegativeButton, new Java.Lang.String(info.NegativeButtonText))))
				.Create();
			Dialog.CancelEvent += (s, e) => Report(c => c.OnAuthenticationError(ErrorUserCanceled, new Java.Lang.String("Authentication canceled by user")));
			Dialog.Show();
			Shown = this;
		}

		/// <summary>The enrolled finger on the sensor: the prompt closes and authentication succeeds.</summary>
		internal void Succeed()
		{
			Dialog.Dismiss();
			Report(c => c.OnAuthenticationSucceeded(new AuthenticationResult()));
		}

		void Report(Action<AuthenticationCallback> outcome) => executor.Execute(new Java.Lang.Runnable(() => outcome(callback)));

		/// <summary>
		/// Does nothing, so an open dialog stays up; the library's call dismisses the prompt.
		/// </summary>
		public void CancelAuthentication()
		{
		}

		[Register("androidx/biometric/BiometricPrompt$AuthenticationCallback", DoNotGenerateAcw = true)]
		public abstract class AuthenticationCallback : Java.Lang.Object
		{
			public virtual void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString) { }
			public virtual void OnAuthenticationFailed() { }
			public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }
		}

		[Register("androidx/biometric/BiometricPrompt$AuthenticationResult", DoNotGenerateAcw = true)]
		public class AuthenticationResult : Java.Lang.Object
		{
		}

		[Register("androidx/biometric/BiometricPrompt$PromptInfo", DoNotGenerateAcw = true)]
		public class PromptInfo : Java.Lang.Object
		{
			public string Title { get; private set; }
			public string NegativeButtonText { get; private set; }

			[Register("androidx/biometric/BiometricPrompt$PromptInfo$Builder", DoNotGenerateAcw = true)]
			public class Builder : Java.Lang.Object
			{
				readonly PromptInfo info = new();
				public Builder SetTitle(string title) { info.Title = title; return this; }
				/// <summary>
				/// Subtitle, description, allowed authenticators and confirmation are ignored here,
				/// unlike the library, which shows or applies them.
				/// </summary>
				public Builder SetSubtitle(string subtitle) => this;
				public Builder SetDescription(string description) => this;
				public Builder SetNegativeButtonText(string text) { info.NegativeButtonText = text; return this; }
				public Builder SetAllowedAuthenticators(int authenticators) => this;
				public Builder SetConfirmationRequired(bool required) => this;
				/// <summary>
				/// No checks here: the library's Build throws when the title is empty, or when the
				/// negative button text is missing and device credential is not allowed.
				/// </summary>
				public PromptInfo Build() => info;
			}
		}
	}
}
