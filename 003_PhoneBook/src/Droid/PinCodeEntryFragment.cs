/*
 * Runs the PIN unlock screen. Keypad digits collect in a list, and the dot indicator mirrors its
 * length. When the list reaches the PIN length of the shared AdditionalAuthentication instance,
 * the code is checked: a match raises AuthSucceeded, and a miss switches to the error state and
 * clears the input. A biometric prompt can unlock the same screen when the arguments allow it and
 * the shared auth type includes biometrics. It starts silently when the view is built and again,
 * with alerts, from the keypad button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Biometric;
using AndroidX.Fragment.App;
using Android.Util;
using Java.Lang;
using PhoneBook.Core;
using Utility;

namespace PhoneBook.Droid
{
	public class PinCodeEntryFragment : CustomizableFragment
	{
		#region Публичные свойства и методы

		/// <summary>
		/// The two flags go into the fragment's argument Bundle, which Android keeps when it
		/// re-creates the fragment; CanCancel and CanUseBiometry read them back.
		/// </summary>
		public static PinCodeEntryFragment NewInstance(bool canCancel, bool canUseBiometry)
		{
			PinCodeEntryFragment fragment = new PinCodeEntryFragment();
			Bundle args = new Bundle();
			args.PutBoolean(CanCancelArgKey, canCancel);
			args.PutBoolean(CanUseBiometryKey, canUseBiometry);
			fragment.Arguments = args;
			return fragment;
		}

		public override int IconResId
		{
			get
			{
				// A cancelable screen shows a close icon. Otherwise it shows the small logo, and
				// Home then requests logout instead (see OnOptionsItemSelected).
				return CanCancel ? Resource.Drawable.close_ic : Resource.Drawable.logo_small_ic;
			}
		}

		public override int StatusBarColorResId
		{
			get
			{
				return Resource.Color.WhiteColor;
			}
		}

		public override int AppBarColorResId
		{
			get
			{
				return Resource.Color.WhiteColor;
			}
		}

		#endregion

		#region Виджеты

		ImageView LogoView
		{
			get
			{
				return entryView?.LogoView;
			}
		}

		TextView DescriptionView
		{
			get
			{
				return entryView?.DescriptionView;
			}
		}

		TextView ErrorView
		{
			get
			{
				return entryView?.ErrorView;
			}
		}

		PinCodeIndicatorView IndicatorView
		{
			get
			{
				return entryView?.IndicatorView;
			}
		}

		TextView MessageView
		{
			get
			{
				return entryView?.MessageView;
			}
		}

		PinCodeKeyboardView KeyboardView
		{
			get
			{
				return entryView?.KeyboardView;
			}
		}

		#endregion

		#region Состояние

		const string CanCancelArgKey = "CanCancelArg";
		const string CanUseBiometryKey = "CanUseBiometryArg";

		const bool CanCancelDefaultValue = false;
		const bool CanUseBiometryDefaultValue = false;

		/// <summary>
		/// Pause, in seconds, between filling the last indicator dot and checking the PIN.
		/// </summary>
		const float DelayInSeconds = 0.2f;

		PinCodeEntryView entryView;
		List<int> enteredPinCode;
		ViewState viewState;

		AdditionalAuthentication AdditionalAuth
		{
			get
			{
				return AdditionalAuthentication.Instance;
			}
		}

		bool CanCancel
		{
			get
			{
				// Both flags read false when no arguments were set or the key is missing.
				return Arguments?.GetBoolean(CanCancelArgKey, CanCancelDefaultValue) ?? false;
			}
		}

		bool CanUseBiometry
		{
			get
			{
				return Arguments?.GetBoolean(CanUseBiometryKey, CanUseBiometryDefaultValue) ?? false;
			}
		}

		BaseFragmentActivity FragmentActivity
		{
			get
			{
				return Activity as BaseFragmentActivity;
			}
		}

		#endregion

		#region Фрагмент

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			enteredPinCode = new List<int>();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The view is built once and returned again on later calls, so the keypad handlers
			// below are subscribed only once.
			if (view != null)
			{
				return view;
			}

			view = entryView = new PinCodeEntryView(Context);

			// Вычисление высоты по максимальному возможному содержимому
			entryView.SetFullMessageForMeasure(GetMessage(1));

			// Both keypad button states are set before the first draw. With no digits entered the
			// delete button is hidden. The biometry button appears only when the arguments allow
			// biometrics, the shared auth type includes them and IsBiometricsAvailable is true.
			KeyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
			KeyboardView.CurrentBiometryButtonState = GetKeyboardBiometryButtonState();
			KeyboardView.NumberClicked += HandleNumberClicked;
			KeyboardView.DeleteButtonClicked += HandleDeleteButtonClicked;
			KeyboardView.BiometryButtonClicked += HandleBiometryButtonClicked;

			SetViewState(ViewState.PinCodeEntry);
			UpdateMessageView();
			// false keeps the automatic first prompt silent: no alert when biometrics are off, and
			// prompt errors are not reported.
			AuthenticateByBiomentryIfAvailable(false);

			return view;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// When the screen can't be cancelled, Home is consumed and turned into a
			// LogoutRequired event. A cancelable screen leaves Home to the base class.
			if (item.ItemId == Android.Resource.Id.Home && !CanCancel)
			{
				LogoutRequired?.Invoke(this, EventArgs.Empty);
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		#endregion

		#region Методы

		void UpdateMessageView()
		{
			string message = string.Empty;

			// While AttemptsNumber is 0 the text stays empty and the view is hidden. Example: with
			// AttemptsLimit 5 and AttemptsNumber 3, the text reports 2 attempts left.
			if (AdditionalAuth.AttemptsNumber > 0)
			{
				int attemptsLeft = AdditionalAuth.AttemptsLimit - AdditionalAuth.AttemptsNumber;
				message = GetMessage(attemptsLeft);
			}

			MessageView.Text = message;
			ViewUtil.SetVisibility(MessageView, !string.IsNullOrEmpty(message));
		}

		string GetMessage(int attemptsLeft)
		{
			string message = $"Осталось попыток: {attemptsLeft}";
			
			// The warning line is added only when exactly one attempt is left. That makes
			// GetMessage(1) the longest text, and OnCreateView uses it to reserve height.
			if (attemptsLeft == 1)
			{
				message += "\nЕсли ввести пароль неправильно ещё раз, произойдёт выход из учётной записи";
			}

			return message;
		}

		void SetViewState(ViewState state)
		{
			viewState = state;

			switch (viewState)
			{
				// Description and error text are swapped with Invisible rather than Gone. Each
				// keeps its measured space, so the indicator below does not shift.
				case ViewState.PinCodeEntry:
					DescriptionView.Visibility = ViewStates.Visible;
					ErrorView.Visibility = ViewStates.Invisible;
					break;
				case ViewState.Error:
					DescriptionView.Visibility = ViewStates.Invisible;
					ErrorView.Visibility = ViewStates.Visible;
					break;
			}
		}

		void AuthenticateByBiomentryIfAvailable(bool withAlert)
		{
			// Returns at once when the arguments forbid biometrics. When they allow it but the
			// shared auth type lacks biometrics, only a button press (withAlert) reports that.
			if (!CanUseBiometry)
			{
				return;
			}

			if (AdditionalAuth.CurrentAuthType != BaseAdditionalAuthentication.AuthType.PinCodeWithBiometrics)
			{
				if (withAlert)
				{
					ShowBiometryIsNotAvailableAlert();
				}

				return;
			}

			BiometricPrompt.PromptInfo info =
				new BiometricPrompt.PromptInfo.Builder()
					.SetTitle(GetText(Resource.String.ReauthenticateByFingerprint))
					.SetNegativeButtonText(GetText(Resource.String.Cancel))
					.Build();

			BiometricAuthCallback callback = new BiometricAuthCallback();
			callback.AuthSucceeded += HandleBiometricAuthSucceeded;
			callback.AuthFailed += HandleBiometricAuthFailed;

			// Prompt errors are reported only for a button press; the silent first prompt ignores
			// them.
			if (withAlert)
			{
				callback.AuthError += HandleBiometricAuthError;
			}

			// The callback runs on this new single-thread executor, not on the UI thread, so the
			// handlers post their UI work to the main looper.
			BiometricPrompt prompt = new BiometricPrompt(this, Java.Util.Concurrent.Executors.NewSingleThreadExecutor(), callback);
			prompt.Authenticate(info);
		}

		async Task AddNumber(int number)
		{
			// Any key press after a wrong PIN hides the error text before the digit is taken.
			if (viewState == ViewState.Error)
			{
				SetViewState(ViewState.PinCodeEntry);
			}

			// Digits beyond the PIN length are dropped, including those typed while a full entry
			// waits for its check.
			if (enteredPinCode.Count >= AdditionalAuth.PinCodeLength)
			{
				return;
			}

			enteredPinCode.Add(number);
			IndicatorView.SetEnteredNumber(enteredPinCode.Count);

			if (enteredPinCode.Count == AdditionalAuth.PinCodeLength)
			{
				// With a length of 4, the fourth digit fills the last dot, then 0.2 s pass before
				// TryAuthenticate runs.
				await Task.Delay(TimeSpan.FromSeconds(DelayInSeconds));

				if (AdditionalAuth.TryAuthenticate(enteredPinCode))
				{
					OnAuthSucceeded();
				}
				else
				{
					SetViewState(ViewState.Error);
					// A wrong PIN clears every entered digit and empties all dots, so the next
					// entry starts from zero.
					enteredPinCode.RemoveAll((int x) => true);
					IndicatorView.SetEnteredNumber(enteredPinCode.Count);
				}

				// Refreshed after the check because the list may have just been cleared and the
				// attempt counters read by UpdateMessageView may have changed.
				KeyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
				UpdateMessageView();
			}
			else
			{
				KeyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
				UpdateMessageView();
			}
		}

		PinCodeKeyboardView.AdditionalButtonState GetKeyboardAdditionalButtonState()
		{
			if (enteredPinCode.Any())
			{
				return PinCodeKeyboardView.AdditionalButtonState.Delete;
			}
			else
			{
				return PinCodeKeyboardView.AdditionalButtonState.None;
			}
		}

		PinCodeKeyboardView.BiometryButtonState GetKeyboardBiometryButtonState()
		{
			if (AdditionalAuth.CurrentAuthType != BaseAdditionalAuthentication.AuthType.PinCodeWithBiometrics || !CanUseBiometry)
			{
				return PinCodeKeyboardView.BiometryButtonState.None;
			}
			else
			{
				if (!AdditionalAuth.IsBiometricsAvailable)
				{
					return PinCodeKeyboardView.BiometryButtonState.None;
				}

				return PinCodeKeyboardView.BiometryButtonState.Fingerprint;
			}
		}

		void ShowBiometryIsNotAvailableAlert(string customMessage = null)
		{
			string title = GetText(Resource.String.BiometryIsNotAvailable_Title);
			string message = string.IsNullOrEmpty(customMessage) ? GetText(Resource.String.BiometryIsNotAvailable_Message) : customMessage;
			string close = GetText(Resource.String.Ok);

			FragmentActivity.Alert(title, message, close);
		}

		void OnAuthSucceeded()
		{
			AuthSucceeded?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region События

		public event EventHandler AuthSucceeded;
		public event EventHandler LogoutRequired;

		#endregion

		#region Обработчики событий

		void HandleNumberClicked(object sender, int number)
		{
			// The task is started and not awaited, so the click handler returns at once and the
			// check finishes later.
			AddNumber(number).DoNotAwait();
		}

		void HandleDeleteButtonClicked(object sender, EventArgs e)
		{
			// Delete on an empty entry does nothing. Otherwise the last digit is removed, and the
			// delete button hides once nothing is left. The error state and the message are not
			// touched here.
			if (!enteredPinCode.Any())
			{
				return;
			}

			enteredPinCode.RemoveAt(enteredPinCode.Count - 1);

			IndicatorView.SetEnteredNumber(enteredPinCode.Count);
			KeyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
		}

		void HandleBiometryButtonClicked(object sender, EventArgs e)
		{
			AuthenticateByBiomentryIfAvailable(true);
		}

		void HandleBiometricAuthSucceeded(object sender, BiometricPrompt.AuthenticationResult e)
		{
			// The shared auth object is told first, then listeners of this screen, on the main thread.
			new Handler(Looper.MainLooper)
				.Post(
					() =>
					{
						AdditionalAuth.OnBiometricAuthSucceeded();
						OnAuthSucceeded();
					}
				);
		}

		void HandleBiometricAuthFailed(object sender, EventArgs e)
		{
		}

		void HandleBiometricAuthError(object sender, ICharSequence e)
		{
			new Handler(Context.MainLooper)
				.Post(
					() =>
					{
						ShowBiometryIsNotAvailableAlert(e.ToString());
					}
				);
		}

		#endregion

		#region Вспомогательные классы

		enum ViewState
		{
			PinCodeEntry,
			Error
		}

		/// <summary>
		/// Turns the AndroidX callback into C# events. Cancellation by the system, by the user or
		/// by the negative button is swallowed; every other error code is passed on with its
		/// message as AuthError.
		/// </summary>
		class BiometricAuthCallback : BiometricPrompt.AuthenticationCallback
		{
			#region BiometricPrompt.AuthenticationCallback

			public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult result)
			{
				base.OnAuthenticationSucceeded(result);
				AuthSucceeded?.Invoke(this, result);
			}

			public override void OnAuthenticationFailed()
			{
				base.OnAuthenticationFailed();
				AuthFailed?.Invoke(this, EventArgs.Empty);
			}

			public override void OnAuthenticationError(int errorCode, ICharSequence errString)
			{
				base.OnAuthenticationError(errorCode, errString);

				switch (errorCode)
				{
					case BiometricPrompt.ErrorCanceled:
					case BiometricPrompt.ErrorUserCanceled:
					case BiometricPrompt.ErrorNegativeButton:
						break;
					default:
						AuthError?.Invoke(this, errString);
						break;
				}
			}

			#endregion

			#region События

			public event EventHandler<BiometricPrompt.AuthenticationResult> AuthSucceeded;
			public event EventHandler<ICharSequence> AuthError;
			public event EventHandler AuthFailed;

			#endregion
		}

		#endregion
	}
}
