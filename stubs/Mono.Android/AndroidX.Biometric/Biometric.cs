// Stand-in for AndroidX.Biometric: the stand-in device has no biometric hardware, so
// CanAuthenticate answers "no hardware" and a prompt reports that it cannot be shown.
using Android.Runtime;

namespace AndroidX.Biometric
{
	[Register("androidx/biometric/BiometricManager", DoNotGenerateAcw = true)]
	public sealed class BiometricManager : Java.Lang.Object
	{
		public const int BiometricSuccess = 0;
		public const int BiometricErrorHwUnavailable = 1;
		public const int BiometricErrorNoneEnrolled = 11;
		public const int BiometricErrorNoHardware = 12;

		BiometricManager() { }

		public static BiometricManager From(Android.Content.Context context) => new BiometricManager();

		public int CanAuthenticate() => BiometricErrorNoHardware;

		public int CanAuthenticate(int authenticators) => BiometricErrorNoHardware;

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
		public const int ErrorHwNotPresent = 12;
		public const int ErrorNegativeButton = 13;

		readonly Java.Util.Concurrent.IExecutor executor;
		readonly AuthenticationCallback callback;

		public BiometricPrompt(AndroidX.Fragment.App.Fragment fragment, Java.Util.Concurrent.IExecutor executor, AuthenticationCallback callback)
		{
			this.executor = executor;
			this.callback = callback;
		}

		public BiometricPrompt(AndroidX.Fragment.App.FragmentActivity activity, Java.Util.Concurrent.IExecutor executor, AuthenticationCallback callback)
		{
			this.executor = executor;
			this.callback = callback;
		}

		/// <summary>No sensor: the callback hears that the hardware is not present.</summary>
		public void Authenticate(PromptInfo info) =>
			executor.Execute(new Java.Lang.Runnable(() => callback.OnAuthenticationError(ErrorHwNotPresent, new Java.Lang.String("No biometric hardware"))));

		public void CancelAuthentication()
		{
		}

		/// <summary>The prompt on the screen, waiting for a finger; null while none is.</summary>
		internal static BiometricPrompt Shown { get; set; }

		/// <summary>A finger on the sensor while the prompt is shown: the app hears it succeeded.</summary>
		internal void Touch()
		{
			Shown = null;
			executor.Execute(new Java.Lang.Runnable(() => callback.OnAuthenticationSucceeded(new AuthenticationResult())));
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
				public Builder SetSubtitle(string subtitle) => this;
				public Builder SetDescription(string description) => this;
				public Builder SetNegativeButtonText(string text) { info.NegativeButtonText = text; return this; }
				public Builder SetAllowedAuthenticators(int authenticators) => this;
				public Builder SetConfirmationRequired(bool required) => this;
				public PromptInfo Build() => info;
			}
		}
	}
}
