/*
 * Shows a transparent, untitled dialog with an optional icon, a main text, an optional description
 * and zero, one or two buttons, and raises WasHidden when it goes away. Callers can set content at
 * any time with Configure, SetText, SetTextFormatted and SetTextAttrs. Each of these stores its
 * values in fields and pushes them to the widgets only after OnCreateView has bound them;
 * OnCreateView then replays everything through Update. The Show variants, Dismiss, OnCancel and
 * AutoHide keep an isShown flag, so WasHidden fires once per showing.
 */
using System;
using System.Threading.Tasks;
using AndroidX.Core.Content;

using Android.App;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;

using Android.Views.InputMethods;

using Android.Content;

using Android.Text;

using Android.Graphics;

using Android.Util;

using PhoneBook;

using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace PhoneBook.Droid
{
    public class DecisionResultDialogFragment : DialogFragment
    {
        private View view;
        private ImageView iconView;
        private TextView textView;
        private TextView descrView;
        private Space buttonsTopSpace;
        private Button positiveButton;
        private Button negativeButton;
        private Space bottomSpace;

        private int? iconId;
        private string text;
        private SpannableString textFormatted;
        private string descr;
        /// <summary>
        /// Optional colour resource id, typeface, size unit and size for the main text. While this
        /// is null, UpdateTextAttrs leaves the text view's styling as inflated.
        /// </summary>
        private (int? ColorId, Typeface font, ComplexUnitType textSizeUnitType, int textSize)? textAttrs;
        /// <summary>
        /// Button label and callback. A null tuple hides the button, and which tuples are null
        /// decides the ViewStyle.
        /// </summary>
        private (string Text, Func<Task> Action)? positiveBtnAttrs;
        private (string Text, Func<Task> Action)? negativeBtnAttrs;
        private bool isShown;

        public event EventHandler? WasHidden;



        public DecisionResultDialogFragment()
        {

        }

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetStyle((int)DialogFragmentStyle.NoTitle, Resource.Style.TransparentDialog);
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            // The view is inflated and wired only once and then reused, so the click handlers are
            // attached a single time.
            if (view is null)
            {
                view = inflater.Inflate(Resource.Layout.dialog_decision_result, container);

                iconView = view.FindViewById<ImageView>(Resource.Id.icon_view);
                textView = view.FindViewById<TextView>(Resource.Id.text);
                descrView = view.FindViewById<TextView>(Resource.Id.descr_view);
                buttonsTopSpace = view.FindViewById<Space>(Resource.Id.buttons_top_space);
                positiveButton = view.FindViewById<Button>(Resource.Id.positive_button);
                // The callback's task is started but not awaited, and the dialog is dismissed
                // right after the invoke.
                positiveButton.Click += (a, b) =>
                {
                    positiveBtnAttrs?.Action?.Invoke();
                    Dismiss();
                };
                negativeButton = view.FindViewById<Button>(Resource.Id.negative_button);
                negativeButton.Click += (a, b) =>
                {
                    negativeBtnAttrs?.Action?.Invoke();
                    Dismiss();
                };
                bottomSpace = view.FindViewById<Space>(Resource.Id.bottom_space);

                // Applies any content that was configured before the view existed.
                Update();
            }

            return view;
        }

        /// <summary>
        /// Chosen by which button attributes are set: none, only the positive one, or both.
        /// </summary>
        private enum ViewStyle
        {
            OnlyMessage,
            OneButton,
            TwoButtons,
        }



        /// <summary>
        /// Replaces the window background with the dialog's drawable resource.
        /// </summary>
        public override void SetupDialog(Dialog dialog, int style)
        {
            dialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_decision_result_background);
        }

        /// <summary>
        /// Each Show variant marks the dialog as shown, so a later Dismiss or cancel raises
        /// WasHidden.
        /// </summary>
        public override int Show(FragmentTransaction transaction, string tag)
        {
            int result = base.Show(transaction, tag);

            OnShow();

            return result;
        }

        public override void Show(FragmentManager manager, string tag)
        {
            base.Show(manager, tag);

            OnShow();
        }

        public override void ShowNow(FragmentManager manager, string tag)
        {
            base.ShowNow(manager, tag);

            OnShow();
        }

        public override void Dismiss()
        {
            base.Dismiss();

            OnHide();
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);

            OnHide();
        }

        /// <summary>
        /// The overloads without button attributes pass null, so the dialog shows only its message;
        /// the one-button overload fills only the positive button.
        /// </summary>
        public void Configure(int? iconId, string descr, bool cancelable)
        {
            Configure(iconId, descr, cancelable, null, null);
        }

        public void Configure(int? iconId, string descr, bool cancelable, (string Text, Func<Task> Callback)? btnAttrs)
        {
            Configure(iconId, descr, cancelable, btnAttrs, null);
        }

        public void Configure(int? iconId, string descr, bool cancelable, (string Text, Func<Task> Callback)? positiveBtnAttrs, (string Text, Func<Task> Callback)? negativeBtnAttrs)
        {
            this.iconId = iconId;
            this.descr = descr;
            this.positiveBtnAttrs = positiveBtnAttrs;
            this.negativeBtnAttrs = negativeBtnAttrs;

            // Cancelable decides whether pressing back or touching outside may close the dialog.
            Cancelable = cancelable;

            Update();
        }


        /// <summary>
        /// SetText and SetTextFormatted clear each other, because UpdateText prefers the formatted
        /// text whenever it is non-null.
        /// </summary>
        public void SetText(string text)
        {
            this.text = text;
            textFormatted = null;

            UpdateText();
        }

        public void SetTextFormatted(SpannableString textFormatted)
        {
            this.textFormatted = textFormatted;
            this.text = null;

            UpdateText();
        }

        public void SetTextAttrs(int colorId, Typeface font, int textSize, ComplexUnitType textSizeUnitType)
        {
            textAttrs = (colorId, font, textSizeUnitType, textSize);

            UpdateTextAttrs();
        }


        public async Task AutoHide(TimeSpan timeSpan)
        {
            await Task.Delay(timeSpan);

            // Once state has been saved, a normal Dismiss commit is not allowed, so the state-loss
            // variant is used. That variant skips the Dismiss override, which is why OnHide is
            // called here directly.
            if (IsStateSaved)
            {
                DismissAllowingStateLoss();
                OnHide();
                return;
            }
            
            Dismiss();
        }



        private void Update()
        {
            // Configure may run before OnCreateView; its values then wait in fields until
            // OnCreateView calls Update.
            if (view is null)
            {
                return;
            }


            if (iconId is not null)
            {
                iconView.SetImageResource(iconId.Value);
                ViewUtil.SetVisibility(iconView, true);
            }
            else
            {
                iconView.SetImageBitmap(null);
                ViewUtil.SetVisibility(iconView, false);
            }

            Update(positiveButton, positiveBtnAttrs);
            Update(negativeButton, negativeBtnAttrs);
            descrView.Text = descr;
            // Visibility is read back from the text view, so a null or empty description hides it.
            ViewUtil.SetVisibility(descrView, !string.IsNullOrEmpty(descrView.Text));

            // The bottom spacer shows when a positive button is present or the description is
            // hidden. For example, a message with a description and no buttons gets no spacer.
            ViewUtil.SetVisibility(bottomSpace, ViewUtil.IsVisible(positiveButton) || !ViewUtil.IsVisible(descrView));
            

            ViewStyle viewStyle = GetCurrentViewStyle();

            // OnlyMessage needs no layout change, so it has no case. A single button wraps its
            // text in the regular font; two buttons share the row by weight, and the positive one
            // uses the medium font.
            switch (viewStyle)
            {
                case ViewStyle.OneButton:
                    if (positiveButton.LayoutParameters is LinearLayout.LayoutParams positiveButtonParams)
                    {
                        positiveButtonParams.Weight = 0;
                        positiveButtonParams.Width = ViewGroup.LayoutParams.WrapContent;
                    }

                    positiveButton.Typeface = Font.Regular;

                    break;

                case ViewStyle.TwoButtons:
                    if (positiveButton.LayoutParameters is LinearLayout.LayoutParams positiveButtonParams1)
                    {
                        positiveButtonParams1.Weight = 1;
                        positiveButtonParams1.Width = ViewGroup.LayoutParams.MatchParent;
                    }

                    positiveButton.Typeface = Font.Medium;

                    break;
            }



            UpdateText();
            UpdateTextAttrs();


            // The space above the buttons shows only when at least one button exists and the
            // description is hidden.
            ViewUtil.SetVisibility(buttonsTopSpace, viewStyle != ViewStyle.OnlyMessage && !ViewUtil.IsVisible(descrView));
        }

        private void UpdateText()
        {
            if (textView is null)
            {
                return;
            }


            if (textFormatted is null)
            {
                textView.Text = text;
            }
            else
            {
                textView.TextFormatted = textFormatted;
            }

        }

        private void UpdateTextAttrs()
        {
            if (textView is null || textAttrs is null)
            {
                return;
            }

            // The colour is optional; without it only the typeface and size are applied.
            if (textAttrs.Value.Item1 is int colorId)
            {
                textView.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, colorId)));
            }
            Typeface font = textAttrs.Value.Item2;
            textView.SetTypeface(font, TypefaceStyle.Normal);
            ComplexUnitType textSizeUnitType = textAttrs.Value.Item3;
            int textSize = textAttrs.Value.Item4;
            textView.SetTextSize(textSizeUnitType, textSize);

        }

        private ViewStyle GetCurrentViewStyle()
        {
            if (positiveBtnAttrs is null)
            {
                return ViewStyle.OnlyMessage;
            }

            if (negativeBtnAttrs is null)
            {
                return ViewStyle.OneButton;
            }

            return ViewStyle.TwoButtons;
        }

        /// <summary>
        /// Used for both buttons: a null attribute tuple clears the label and hides the button.
        /// </summary>
        internal static void Update(Button button, (string Text, Func<Task> Action)? btnAttrs)
        {
            bool btnAttrsExist = btnAttrs is not null;

            button.Text = btnAttrsExist ? btnAttrs.Value.Item1 : string.Empty;
            ViewUtil.SetVisibility(button, btnAttrsExist);
        }


        private void OnShow()
        {
            isShown = true;
        }

        /// <summary>
        /// Guarded so that several hide paths in a row raise WasHidden only once until the next
        /// Show.
        /// </summary>
        private void OnHide()
        {
            if (isShown)
            {
                isShown = false;

                WasHidden?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
