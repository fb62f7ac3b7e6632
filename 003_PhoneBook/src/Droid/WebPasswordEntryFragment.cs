/*
 * Shows a password prompt for web sign-in: pre-filled organisation and name fields, a password
 * box, and a login button whose click raises LoginClicked with the typed text. NewInstance passes
 * in a TaskCompletionSource; the close button and a back press complete it with false. IsBusy
 * drives the loading state: LoginBtn_Click sets it, and ShowInvalidPasswordError is the call in
 * this code that clears it and reveals the error. A custom frame layout reports soft keyboard
 * changes through IKeyboardListner, which slides the form and hides the bottom text while typing.
 * Handlers are attached in SubscribeEvents and detached in UnsubscribeEvents.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using PhoneBook.Droid.Views;
using System;
using System.Threading.Tasks;
using static Android.Widget.GridLayout;
using TextView = Android.Widget.TextView;

namespace PhoneBook.Droid
{
    public class WebPasswordEntryFragment : CustomizableFragment, IKeyboardListner
    {
        public static WebPasswordEntryFragment NewInstance(TaskCompletionSource<bool> tcs, string org, string fio)
        {
            return new WebPasswordEntryFragment(tcs, org, fio);
        }

        /// <summary>
        /// This constructor leaves tcs, org and fio null; OnBackPressed and CloseButton_Click both
        /// allow a null tcs.
        /// </summary>
        public WebPasswordEntryFragment() : base() { }

        private WebPasswordEntryFragment(TaskCompletionSource<bool> tcs, string org, string fio) : base()
        {
            this.tcs = tcs;
            this.org = org;
            this.fio = fio;
        }

        /// <summary>
        /// Carries the typed password; a handler can call ShowInvalidPasswordError to leave the
        /// busy state and show the error.
        /// </summary>
        public event EventHandler<string> LoginClicked;

        LinearLayout? elementPanel;
        ImageButton? closeButton;
        TextView? titleTextView;
        EditText? passwordField;
        LinearLayout? errorView;
        Button? loginBtn;
        ProgressBar? btnLoader;
        CheckBoxUIField? showPasswordCheckBox;
        TextView? statusTextView;
        TextView? bottomTextView;

        bool isBusy;
        /// <summary>
        /// Every assignment reruns OnModeChanged, even when the value does not change.
        /// </summary>
        bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                OnModeChanged();
            }
        }

        public bool CanGoBack { get; set; }

        public override bool IsTransparentStatusBar => false;
        public override bool IsLightStatusBar => true;

        public override bool IsAppBarVisible => false;

        bool isKeyboardShown = false;

        /// <summary>
        /// Last text seen by PasswordField_TextChanged; it starts null, so the first event always
        /// passes the guard there.
        /// </summary>
        private string password;

        private readonly TaskCompletionSource<bool> tcs;
        private readonly string org;
        private readonly string fio;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reuses a view built earlier, so lookups and initial setup run once per fragment
            // instance.
            if (view != null) return view;

            view = inflater.Inflate(Resource.Layout.fragment_web_password_entry, container, false);

            view.FindViewById<FrameLayoutThatDetectsSoftKeyboard>(Resource.Id.FrameLayout)!.SetListner(this);

            ScrollView scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView)!;
            closeButton = scrollView.FindViewById<ImageButton>(Resource.Id.closeButton)!;
            closeButton.SetImageResource(Resource.Drawable.baseline_close_24);
            closeButton.SetBackgroundResource(Android.Resource.Color.Transparent);
            closeButton.SetPadding(ViewUtil.DpToPxInt(8));

            elementPanel = scrollView.FindViewById<LinearLayout>(Resource.Id.elementPanel)!;
            titleTextView = scrollView.FindViewById<TextView>(Resource.Id.titleTextView)!;

            // avo with its default gives the 0.5 alpha background; the password box below gets the
            // full-opacity one.
            scrollView.FindViewById<ViewGroup>(Resource.Id.orgLayout)!.Background = avo();
            scrollView.FindViewById<EditText>(Resource.Id.orgInput).Text = org;

            scrollView.FindViewById<ViewGroup>(Resource.Id.fioLayout)!.Background = avo();
            scrollView.FindViewById<EditText>(Resource.Id.fioInput).Text = fio;

            scrollView.FindViewById<TextView>(Resource.Id.passwordInfoLabel).Text = "Введите пароль, который вы используете для входа в веб-версию";

            scrollView.FindViewById<ViewGroup>(Resource.Id.passwordLayout)!.Background = avo(true);
            passwordField = scrollView.FindViewById<EditText>(Resource.Id.passwordInput)!;
            passwordField.Hint = "Введите пароль";

            errorView = scrollView.FindViewById<LinearLayout>(Resource.Id.errorView);
            scrollView.FindViewById<TextView>(Resource.Id.incorrectPasswordLabel).Text = "Неверный пароль";

            loginBtn = scrollView.FindViewById<Button>(Resource.Id.loginBtn);
            btnLoader = scrollView.FindViewById<ProgressBar>(Resource.Id.btnLoader);

            showPasswordCheckBox = scrollView.FindViewById<CheckBoxUIField>(Resource.Id.showPasswordCheckbox)!;
            showPasswordCheckBox.Title = "Показать пароль";
            showPasswordCheckBox.SetPadding(0, ViewUtil.DpToPxInt(10));

            statusTextView = scrollView.FindViewById<TextView>(Resource.Id.statusTextView)!;
            statusTextView.Text = "Проверяем логин и пароль...";

            bottomTextView = view.FindViewById<TextView>(Resource.Id.bottomTextView)!;

            // Initial sync: login disabled while the field is empty, regular face for the hint,
            // masking set from the checkbox state.
            UpdateLoginBtn();
            UpdatePasswordFieldTypeface();
            UpdatePasswordFieldTransformationMethod();

            return view;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Named handlers rather than lambdas, so UnsubscribeEvents can detach exactly these.
            closeButton.Click += CloseButton_Click;
            passwordField.TextChanged += PasswordField_TextChanged;
            showPasswordCheckBox.CheckedChange += ShowPasswordCheckBox_CheckedChange;
            loginBtn.Click += LoginBtn_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            closeButton.Click -= CloseButton_Click;
            passwordField.TextChanged -= PasswordField_TextChanged;
            showPasswordCheckBox.CheckedChange -= ShowPasswordCheckBox_CheckedChange;
            loginBtn.Click -= LoginBtn_Click;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Focuses the password field with the keyboard each time the fragment resumes.
            ShowKeyboard(passwordField);
        }

        public override bool OnBackPressed()
        {
            // TrySetResult ignores a second completion, so back and close can both run without
            // throwing. Returns true when CanGoBack is set or when there is no tcs.
            tcs?.TrySetResult(false);
            return CanGoBack || tcs == null;
        }

        private void UpdateLoginBtn()
        {
            loginBtn.Enabled = !string.IsNullOrEmpty(passwordField.Text);
        }

        /// <summary>
        /// Busy clears the button label while the spinner and status text show and the field is
        /// locked; idle restores the label, hides both and unlocks the field.
        /// </summary>
        private void OnModeChanged()
        {
            if (IsBusy)
            {
                loginBtn.Text = string.Empty;
                btnLoader.SetVisibility(true);
                statusTextView.SetVisibility(true);

                SetCanEditPasswordField(false);
            }
            else
            {
                loginBtn.Text = GetText(Resource.String.web_password_entry_fragment_btn_title);
                btnLoader.SetVisibility(false);
                statusTextView.SetVisibility(false);

                SetCanEditPasswordField(true);
            }
        }

        private void UpdatePasswordFieldTypeface()
        {
            // Bold only once there is text; the empty field shows its hint in the regular face.
            Android.Graphics.Typeface tf = (string.IsNullOrEmpty(passwordField.Text) ? Font.Regular : Font.Bold)!;
            passwordField.SetTypeface(tf, 0);
        }

        private void UpdatePasswordFieldTransformationMethod()
        {
            // The selection end is saved and put back after the swap so the cursor stays where it
            // was.
            int selectionEnd = passwordField.SelectionEnd;
            passwordField.TransformationMethod = showPasswordCheckBox.Checked ? HideReturnsTransformationMethod.Instance! : PasswordTransformationMethod.Instance!;
            passwordField.SetSelection(selectionEnd);
        }

        private void ShowErrorView()
        {
            errorView.SetVisibility(true);
        }

        private void HideErrorView()
        {
            errorView.SetVisibility(false);
        }

        private void SetCanEditPasswordField(bool canEdit)
        {
            passwordField.Enabled = canEdit;
        }

        /// <summary>
        /// Slides the form by the title height when the keyboard appears or goes, fading the title
        /// to match.
        /// </summary>
        private void Animate()
        {
            int duration = 300;

            // Minus the title height when the keyboard appears, plus it when it goes.
            int offset = (isKeyboardShown ? -1 : 1) * titleTextView.Height;
            float startPosition = elementPanel.GetY();

            // A panel Y of exactly 0 skips the animation entirely.
            if (startPosition == 0)
            {
                return;
            }

            // Example with title height 100 and panel Y 400: on hide the title is shown, the panel
            // jumps to 300 and slides back to 400 while the title fades in.
            if (!isKeyboardShown)
            {
                titleTextView.SetVisibility(true);
                startPosition -= offset;
                elementPanel.SetY(startPosition);
            }

            titleTextView.Animate().Alpha(isKeyboardShown ? 0 : 1).SetDuration(duration);
            elementPanel.Animate().Y(startPosition + offset).SetDuration(duration).WithEndAction(new Java.Lang.Runnable(() =>
            {
                // On show the panel slid from 400 to 300 with the title fading out; here the title
                // is hidden and Y is set back to 300 - (-100) = 400.
                if (isKeyboardShown)
                {
                    titleTextView.SetVisibility(false);
                    elementPanel.SetY(elementPanel.GetY() - offset);
                }
            }));
        }

        /// <summary>
        /// Re-enables the field and restores the button label through IsBusy, then reveals the
        /// error.
        /// </summary>
        public void ShowInvalidPasswordError()
        {
            IsBusy = false;
            ShowErrorView();
        }

        private void PasswordField_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips events that leave the text unchanged, so the updates below run only on a real
            // edit; any edit also hides a shown error.
            if (password == passwordField.Text)
            {
                return;
            }

            password = passwordField.Text;

            UpdateLoginBtn();
            UpdatePasswordFieldTypeface();
            HideErrorView();
        }

        private void LoginBtn_Click(object sender, EventArgs e)
        {
            // Busy is set before LoginClicked is raised, so the field is already locked when a
            // handler runs.
            IsBusy = true;
            HideErrorView();

            LoginClicked?.Invoke(this, passwordField.Text!);
        }

        private void ShowPasswordCheckBox_CheckedChange(object sender, EventArgs e)
        {
            UpdatePasswordFieldTypeface();
            UpdatePasswordFieldTransformationMethod();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Only reports cancellation through tcs; this method does not remove the fragment
            // itself.
            tcs?.TrySetResult(false);
        }

        public void OnSoftKeyboardShown(bool isShowing)
        {
            // Animates only when the keyboard state actually flips; a repeated report with the
            // same state just refreshes the bottom text.
            bool animating = isKeyboardShown != isShowing;
            isKeyboardShown = isShowing;

            if (animating)
            {
                Animate();
            }

            bottomTextView.SetVisibility(!isShowing);
        }

        /// <summary>
        /// Builds a rounded rectangle with a 10 dp corner radius in the fixed colour RGB 236, 240,
        /// 243, at alpha 1 when enabled and 0.5 otherwise.
        /// </summary>
        internal static Drawable? avo(bool enabled = false)
        {
            float alpha = enabled ? 1f : 0.5f;
            var shape = new Android.Graphics.Drawables.GradientDrawable();
            shape.SetColor((int)ViewUtil.WithAlpha(new Android.Graphics.Color(236, 240, 243), alpha));
            shape.SetCornerRadius(ViewUtil.DpToPxInt(10));

            return shape;
        }
    }
}
