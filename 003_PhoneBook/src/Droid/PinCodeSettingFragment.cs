/*
 * Sets a new numeric PIN in two passes: the user types a code, types it again, and the pair goes
 * to AdditionalAuthentication.TryEnable. A ViewState field chooses which digit list takes keypad
 * input and which of the title, retry and error texts is visible. The Error state has no list, so
 * the next digit first returns to entry. When a list reaches pinCodeLength, the fragment waits
 * briefly and then checks the code for being too simple or tries to enable it. It then moves on,
 * raises PinCodeConfigured, or shows the error and clears both lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using Utility;

namespace PhoneBook.Droid
{
    public class PinCodeSettingFragment : CustomizableFragment
    {
        /// <summary>
        /// Raised once TryEnable succeeds, after the optional biometrics question has been
        /// answered.
        /// </summary>
        public event EventHandler PinCodeConfigured;

        /// <summary>
        /// Raised from the skip toolbar item.
        /// </summary>
        public event EventHandler Skipped;

        private const string IsFirstSettingArgKey = "IsFirstSettingArg";
        /// <summary>
        /// Used when the bundle lacks the key.
        /// </summary>
        private const bool IsFirstSettingDefaultValue = false;

        /// <summary>
        /// Pause after the last digit before the code is checked.
        /// </summary>
        private const float DelayInSeconds = 0.2f;

        private ToolbarTextButtonItem helpButtonItem;
        private ToolbarTextButtonItem skipButtonItem;

        private TextView titleTextView;
        private TextView retryTextView;
        private TextView errorTextView;
        private PinCodeIndicatorView indicatorView;
        private Button selectTypeButton;
        private PinCodeKeyboardView keyboardView;

        private ViewState viewState;

        /// <summary>
        /// First and second entries. Both are cleared together on any error, so a failed
        /// confirmation starts over from the first entry.
        /// </summary>
        private readonly List<int> enteredPinCode = new List<int>();
        private readonly List<int> reenteredPinCode = new List<int>();

        /// <summary>
        /// Number of digits required. OnCreate sets it from AdditionalAuth.PinCodeLength, and the
        /// length picker can change it.
        /// </summary>
        private int pinCodeLength;

		/// <summary>
		/// Stores the flag in the Arguments bundle; IsFirstSetting reads it back from there.
		/// </summary>
		public static PinCodeSettingFragment NewInstance(bool isFirstSetting)
		{
			var fragment = new PinCodeSettingFragment();

			var args = new Bundle();
			args.PutBoolean(IsFirstSettingArgKey, isFirstSetting);
			fragment.Arguments = args;

			return fragment;
		}

        /// <summary>
        /// Entry fills enteredPinCode, confirmation fills reenteredPinCode, and Error shows a
        /// message and holds no digits until something resets it.
        /// </summary>
        private enum ViewState
        {
            PinCodeEntry,
            EnteredPinCodeConfirmation,
            Error
        }

        #region Accessors

        /// <summary>
        /// Null in the Error state, so callers either use ?. or switch back to entry first.
        /// </summary>
        private List<int> CurrentPinCode
        {
            get
            {
                switch (viewState)
                {
                    case ViewState.PinCodeEntry:
                        return enteredPinCode;
                    case ViewState.EnteredPinCodeConfirmation:
                        return reenteredPinCode;
                    default:
                        return null;
                }
            }
        }

        private bool IsFirstSetting
		{
			get
			{
				// False when no arguments are set.
				return Arguments?.GetBoolean(IsFirstSettingArgKey, IsFirstSettingDefaultValue) ?? false;
			}
		}

        private AdditionalAuthentication AdditionalAuth
        {
            get
            {
                return AdditionalAuthentication.Instance;
            }
        }

        public override int IconResId
        {
            get
            {
                // No icon (0) on a first setting, the close icon otherwise.
                return IsFirstSetting ? 0 : Resource.Drawable.ic_close;
            }
        }

        public override int StatusBarColorResId
        {
            get
            {
                return Resource.Color.toolbar_background_orange;
            }
        }

        public override int AppBarColorResId
        {
            get
            {
                return Resource.Color.toolbar_background_orange;
            }
        }

        public override IEnumerable<ToolbarBaseItem> LeftButtonItems
        {
            get
            {
                // Skip is offered only on a first setting and only if codes may be disabled;
                // otherwise there are no left items.
                return IsFirstSetting && Features.Security.CodeCanBeDisabled ?
                    new[] { skipButtonItem } :
                    null;
            }
        }

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                return new[] { helpButtonItem };
            }
        }

        private BaseFragmentActivity FragmentActivity
        {
            get
            {
                return Activity as BaseFragmentActivity;
            }
        }

        private FeaturesList Features
        {
            get
            {
                return FeaturesList.Features;
            }
        }

        private List<int> CodeLengths
        {
            get
            {
                return Features.Security.CodeLengths;
            }
        }

        #endregion Accessors

        #region CustomizableFragment methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Read once; later changes made through the length picker stay local to this fragment.
            pinCodeLength = AdditionalAuth.PinCodeLength;

            // The help label is a literal string, unlike the skip label, which comes from
            // resources.
            helpButtonItem = new ToolbarTextButtonItem("Помощь")
            {
                ClickAction = ShowHelp
            };
            skipButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.general_skip))
            {
                ClickAction = () => Skipped?.Invoke(this, EventArgs.Empty)
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			// Reuses the view built earlier, which also keeps the handlers below from being
			// subscribed twice.
			if (view != null)
			{
				return view;
			}

            view = inflater.Inflate(Resource.Layout.pin_code_setting_fragment, container, false);

            titleTextView = view.FindViewById<TextView>(Resource.Id.fragment_pin_code_setting_title_text_view);
            retryTextView = view.FindViewById<TextView>(Resource.Id.fragment_pin_code_setting_retry_text_view);
            errorTextView = view.FindViewById<TextView>(Resource.Id.fragment_pin_code_setting_error_text_view);

            indicatorView = view.FindViewById<PinCodeIndicatorView>(Resource.Id.fragment_pin_code_setting_indicator_view);

            selectTypeButton = view.FindViewById<Button>(Resource.Id.fragment_pin_code_setting_select_type_button);
            // The length picker is shown only when more than one length is configured.
            ViewUtil.SetVisibility(selectTypeButton, CodeLengths.Count > 1);
            selectTypeButton.Click += HandleSelectTypeButtonClick;

            keyboardView = view.FindViewById<PinCodeKeyboardView>(Resource.Id.fragment_pin_code_keyboard_view);
            // CurrentPinCode is empty at this point, so this gives None and the bottom-left key
            // starts hidden.
            keyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
            keyboardView.CurrentBiometryButtonState = PinCodeKeyboardView.BiometryButtonState.None;
            keyboardView.NumberClicked += HandleNumberClicked;
            keyboardView.DeleteButtonClicked += HandleDeleteButtonClicked;

            // Sets viewState before any digit arrives, which CurrentPinCode needs in order to
            // return a list.
            SetPinCodeEntryState();

            return view;
        }

        #endregion

        /// <summary>
        /// Each of the three state methods shows exactly one of the title, retry and error texts
        /// and hides the other two.
        /// </summary>
        private void SetPinCodeEntryState()
        {
            viewState = ViewState.PinCodeEntry;
            titleTextView.Visibility = ViewStates.Visible;
            retryTextView.Visibility = errorTextView.Visibility = ViewStates.Invisible;
        }

        private void SetEnteredPinCodeConfirmationState()
        {
            viewState = ViewState.EnteredPinCodeConfirmation;
            titleTextView.Visibility = errorTextView.Visibility = ViewStates.Invisible;
            retryTextView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The message text is set before the error view is shown.
        /// </summary>
        private void SetErrorState(string error)
        {
            viewState = ViewState.Error;
            titleTextView.Visibility = retryTextView.Visibility = ViewStates.Invisible;
            errorTextView.Text = error;
            errorTextView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Delete when the active list holds at least one digit; None when it is empty or, in the
        /// Error state, null.
        /// </summary>
        private PinCodeKeyboardView.AdditionalButtonState GetKeyboardAdditionalButtonState()
        {
            return CurrentPinCode?.Any() == true ?
                PinCodeKeyboardView.AdditionalButtonState.Delete :
                PinCodeKeyboardView.AdditionalButtonState.None;
        }

        /// <summary>
        /// For a 4-digit length, taps one to three only add the digit, advance the indicator and
        /// show Delete. The fourth tap reaches the length, waits, then evaluates. Taps during the
        /// wait return early because Count already equals the length.
        /// </summary>
        private async Task AddNumber(int number)
        {
            // Leaves Error first, so CurrentPinCode below is enteredPinCode and not null.
            if (viewState == ViewState.Error)
            {
                SetPinCodeEntryState();
            }

            if (CurrentPinCode.Count >= pinCodeLength)
            {
                return;
            }

            CurrentPinCode.Add(number);

            indicatorView.SetEnteredNumber(CurrentPinCode.Count);

            keyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();

            if (CurrentPinCode.Count != pinCodeLength)
            {
                return;
            }

            // The full indicator stays on screen for these 0.2 s.
            await Task.Delay(TimeSpan.FromSeconds(PinCodeSettingFragment.DelayInSeconds));

            switch (viewState)
            {
                case ViewState.PinCodeEntry:
                    // A too-simple first entry shows the rules alert and the error, then resets
                    // both lists so the user starts over.
                    if (AdditionalAuth.IsTooSimpleSequence(enteredPinCode, out string tooSimpleError))
                    {
                        ShowHelp();
                        SetErrorState(tooSimpleError);
                        enteredPinCode.Clear();
                        reenteredPinCode.Clear();
                        indicatorView.Clear();
                        keyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
                    }
                    else
                    {
                        // An accepted first entry moves on to confirmation with an empty second
                        // list and a cleared indicator; enteredPinCode is kept for the comparison.
                        SetEnteredPinCodeConfirmationState();
                        reenteredPinCode.Clear();
                        indicatorView.Clear();
                        keyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
                    }
                    break;
                case ViewState.EnteredPinCodeConfirmation:
                    // TryEnable receives both entries. On failure its message is shown and
                    // everything resets to a fresh first entry.
                    if (AdditionalAuth.TryEnable(enteredPinCode, reenteredPinCode, out string error))
                    {
                        // The user is asked only on a first setting with biometrics available.
                        // Both answers end in OnPinCodeConfigured, but only the positive one turns
                        // biometrics on.
                        if (IsFirstSetting && AdditionalAuth.IsBiometricsAvailable)
                        {
                            int titleId = Resource.String.settings_biometrics_question_title;
                            int messageId = Resource.String.settings_biometrics_question_description;
                            int positiveButtonTextId = Resource.String.settings_biometrics_question_positive_button;
                            int negativeButtonTextId = Resource.String.settings_biometrics_question_negative_button;
                            FragmentActivity.Alert(titleId, messageId, positiveButtonTextId, negativeButtonTextId, () =>
                            {
                                AdditionalAuth.IsBiometricsEnabled = true;
                                OnPinCodeConfigured();

                            }, OnPinCodeConfigured, false);
                        }
                        else
                        {
                            OnPinCodeConfigured();
                        }
                    }
                    else
                    {
                        SetErrorState(error);
                        enteredPinCode.Clear();
                        reenteredPinCode.Clear();
                        indicatorView.Clear();
                        keyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
                    }
                    break;
            }
        }

        private void OnPinCodeConfigured()
        {
            PinCodeConfigured?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Alert with fixed literal rules text and a single button.
        /// </summary>
        private void ShowHelp()
        {
            FragmentActivity.Alert("Правила ввода код-пароля:", "Пароль не может состоять из одинаковых цифр или цифр, идущих последовательно. Например: «0000», «1234», «4321»", "Продолжить");
        }

        #region Event handlers

        /// <summary>
        /// AddNumber is async; the synchronous event handler passes its task to DoNotAwait and does
        /// not await it.
        /// </summary>
        private void HandleNumberClicked(object sender, int number)
        {
            AddNumber(number).DoNotAwait();
        }

        private void HandleDeleteButtonClicked(object sender, EventArgs e)
        {
            // Nothing to delete when the list is empty or, in the Error state, null.
            if (CurrentPinCode?.Any() != true)
            {
                return;
            }

            // Removes the last digit and updates the indicator and the Delete key to the new
            // count; for example, 3 digits become 2.
            CurrentPinCode.RemoveAt(CurrentPinCode.Count - 1);
            indicatorView.SetEnteredNumber(CurrentPinCode.Count);
            keyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
        }

        private void HandleSelectTypeButtonClick(object sender, EventArgs e)
        {
            var title = GetText(Resource.String.pin_code_select_type);
            var cancelButtonText = GetText(Resource.String.general_cancel);
            // Labels are built from CodeLengths in the same order, so the chosen index maps back
            // through CodeLengths[args.Which].
            var items = CodeLengths.Select(x => $"{x}-значный").ToArray();

            FragmentActivity.Alert(title, cancelButtonText, null, items, (s, args) =>
            {
                var newPinCodeLength = CodeLengths[args.Which];
                // Picking the current length keeps any digits already entered.
                if(pinCodeLength == newPinCodeLength)
                {
                    return;
                }

                pinCodeLength = newPinCodeLength;

                // A new length resets the indicator count and returns to a fresh first entry, even
                // from confirmation.
                indicatorView.SetIndicatorsNumber(pinCodeLength);
                SetPinCodeEntryState();
                enteredPinCode.Clear();
                reenteredPinCode.Clear();
                indicatorView.Clear();
                keyboardView.CurrentAdditionalButtonState = GetKeyboardAdditionalButtonState();
            });
        }

        #endregion Event handlers
    }
}
