/*
 * Screen where the user types a license key. On each text change the key is reformatted by the
 * license helper, its '-' delimiters are dimmed with color spans, and the confirm button is
 * enabled only while the helper accepts the text as a license. Confirming passes the text to
 * SignNative.SetLicense: success raises LicenseEntered, failure shows an alert. Cancel and back
 * both leave the screen, and a handled back press also hides the keyboard. The nested CertInfoView
 * draws a lock icon beside a title and a green description, using a single routine for both
 * measuring and placing.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware.Camera2;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.Utility;
using Utility.Logger;
using static DocumentManager2.Common.Sign.SignNative;
using SpanTypes = Android.Text.SpanTypes;
using TextView = Android.Widget.TextView;

namespace PhoneBook.Droid
{
    public partial class NortaVioLicenseEntryFragment : CustomizableFragment
    {
        private const String LogTag = nameof(NortaVioLicenseEntryFragment);
        private const String ShowCertInfoArgKey = "showCertInfoArg";

        private ToolbarTextButtonItem cancelButtonItem;
        private CertInfoView certInfoView;
        private EditText editText;
        private Button button;
        /// <summary>
        /// Raised while the handler writes the reformatted text back into the field, so that the
        /// write's own change event returns early instead of reformatting again in a loop.
        /// </summary>
        private bool ignoreTextChange;

        public event EventHandler LicenseEntered;

        public NortaVioLicenseEntryFragment() { }

        private NortaVioLicenseEntryFragment(bool showCertInfo)
        {
            Arguments = new Bundle();
            Arguments.PutBoolean(ShowCertInfoArgKey, showCertInfo);
        }

        private bool ShowCertInfo => Arguments?.GetBoolean(ShowCertInfoArgKey) ?? false;

        private DocumentManager2.Common.Sign.SignNative SignNative => DocumentManager2.Common.Sign.SignNative.Instance;

        public override IEnumerable<ToolbarBaseItem> LeftButtonItems
        {
            get
            {
                yield return cancelButtonItem;
            }
        }

        public static NortaVioLicenseEntryFragment NewInstance(bool showCertInfo)
        {
            return new NortaVioLicenseEntryFragment(showCertInfo);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            cancelButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.cancel))
            {
                ClickAction = Close
            };
        }

        public override void OnResume()
        {
            base.OnResume();
            // The button state is recomputed on each resume from whatever text is in the field.
            UpdateButton();
        }

        public override bool OnBackPressed()
        {
            // The keyboard is hidden only when the base class reports that the back press was
            // handled.
            var result = base.OnBackPressed();
            if (result)
            {
                HideKeyboard();
            }

            return result;
        }

        private void Close()
        {
            // The null-conditional covers a fragment that is no longer attached to an activity.
            Activity?.OnBackPressed();
        }
        private void UpdateButton()
        {
            // The button's enabled state depends only on the helper's IsLicense check of the
            // current text.
            var isValidLicense = NortaVioLicenseHelper.IsLicense(editText.Text);
            button.Enabled = isValidLicense;
        }
        private bool TryGetValueByKey(String certSubject, String key, out String result)
        {
            result = "";
            var array = certSubject.Split('=', '\t', '\n', ',');
            for (Int32 i = 0; i < array.Length; i++)
            {
                array[i] = array[i].Trim(' ');
                if (array[i].Equals(key, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (i + 1 < array.Length)
                    {
                        result = array[i + 1];
                        break;
                    }
                }
            }
            if (result.Length > 0)
            {
                return true;
            }
            return false;
        }

        private void HandleTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Skips the change event caused by the handler's own write below.
            if (ignoreTextChange)
            {
                return;
            }

            // The helper's output replaces the whole field content, not just the edited part.
            var formattedLicenseString = NortaVioLicenseHelper.FormatLicense(e.Text.ToString());
            var spannableString = new SpannableString(formattedLicenseString);

            foreach (var indexOfDelimiter in NortaVioLicenseHelper.FindDelimiters(formattedLicenseString))
            {
                // Each delimiter gets a one-character span ("-".Length long) in the color GetColor
                // returns for Resource.Color.line with 0.64f; ExclusiveExclusive keeps text typed
                // at either edge of the span from picking up the color.
                spannableString.SetSpan(new ForegroundColorSpan(GetColor(Resource.Color.line, 0.64f)),
                    indexOfDelimiter,
                    indexOfDelimiter + "-".Length,
                    SpanTypes.ExclusiveExclusive);
            }

            ignoreTextChange = true;
            editText.TextFormatted = spannableString;
            // The caret is moved to the end because replacing the text resets it and formatting
            // may change the length.
            editText.SetSelection(spannableString.Length());
            ignoreTextChange = false;

            UpdateButton();
        }

        private void HandleButtonClick(object sender, EventArgs e)
        {
            // SetLicense's result alone decides the outcome; on failure the typed text stays in
            // the field for correction.
            if (SignNative.SetLicense(editText.Text))
            {
                LicenseEntered?.Invoke(this, EventArgs.Empty);
                return;
            }

            new AlertDialogFragment(
                GetText(Resource.String.license_installation_failed),
                GetText(Resource.String.license_installation_failed_reason),
                GetText(Resource.String.okay)).Show(ChildFragmentManager, "AlertDialogFragment");
        }

        internal static Drawable CreateRoundedBackground(Color backgroundColor, float cornerRadius)
        {
            var drawable = new GradientDrawable();
            drawable.SetColor(backgroundColor.ToArgb());
            drawable.SetCornerRadius(cornerRadius);
            return drawable;
        }

        public class CertInfoView : BaseViewGroup
        {
            private ImageView imageView;
            private TextView titleView;
            private TextView descView;

            public CertInfoView(Context context) : base(context)
            {
            }

            public CertInfoView(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public CertInfoView(Context context, IAttributeSet attrs, Int32 defStyleAttr) : base(context, attrs,
                defStyleAttr)
            {
            }

            public CertInfoView(Context context, IAttributeSet attrs, Int32 defStyleAttr, Int32 defStyleRes) : base(
                context, attrs, defStyleAttr, defStyleRes)
            {
            }

            protected CertInfoView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public String Description
            {
                get => descView.Text;
                set => descView.Text = value;
            }

            /// <summary>
            /// Creates the three children in the order icon, title, description; MeasureAndLayout
            /// assumes all three exist.
            /// </summary>
            protected override void Initialize()
            {
                base.Initialize();

                imageView = new ImageView(Context);
                imageView.SetImageResource(Resource.Drawable.ic_lock);
                AddView(imageView);

                titleView = createTextView(Context);
                titleView.Text = Context.GetText(Resource.String.company);
                AddView(titleView);

                descView = createTextView(Context);
                descView.SetTextColor(GetColor(Resource.Color.green));
                AddView(descView);

                TextView createTextView(Context context)
                {
                    var p = new TextView(context);
                    p.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                    p.SetTextSize(ComplexUnitType.Sp, 15f);
                    p.SetTextColor(ViewUtil.GetColor(Resource.Color.active, null));
                    return p;
                }
            }

            /// <summary>
            /// The same geometry serves both passes: with needLayout false it measures the
            /// children, with true it places them. The returned height is the final running top, so
            /// the measured and laid-out sizes always agree.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, Boolean needLayout)
            {
                var sideMargin = GetDimensionInt(Resource.Dimension.margin_horizontal);
                var topMargin = GetDimensionInt(Resource.Dimension.margin_vertical);
                var innerHorizontalMargin = GetDimensionInt(Resource.Dimension.margin_space);
                var innerVerticalMargin = GetDimensionInt(Resource.Dimension.margin_vertical_space);

                var boundWidth = size.Width;
                var top = topMargin;

                #region Layout

                if (needLayout)
                {
                    // Centers the icon on the title's first line. For example, a 40px line and a
                    // 24px icon put the icon 8px below top.
                    ViewUtil.Layout(imageView,
                        sideMargin,
                        top + (getLineHeight(titleView) - imageView.MeasuredHeight) / 2);
                } // Measure иконки
                else
                {
                    ViewUtil.Measure(imageView);
                }

                // Left edge of the text column: the side margin plus the icon width plus the inner
                // gap.
                var left = sideMargin + imageView.MeasuredWidth + innerHorizontalMargin;

                // Layout названия сертификата
                if (needLayout)
                {
                    ViewUtil.Layout(titleView, left, top);
                } // Measure названия сертификата
                else
                {
                    // The text gets the width that remains after the left column and the right
                    // side margin. For example, 1080 - 200 - 48 = 832px.
                    ViewUtil.Measure(titleView, boundWidth - left - sideMargin);
                }

                top += titleView.MeasuredHeight + innerVerticalMargin;

                // Layout инфы о сертификате
                if (needLayout)
                {
                    ViewUtil.Layout(descView, left, top);
                } // Measure инфы о сертификате
                else
                {
                    ViewUtil.Measure(descView, boundWidth - left - sideMargin);
                }

                // The bottom gap reuses topMargin, so the block has the same spacing above and
                // below.
                top += descView.MeasuredHeight + topMargin;

                #endregion
                // конец


                Int32 getLineHeight(TextView textView)
                {
                    var bounds = new Rect();
                    // Height of the title's first line only; a title that wraps still centers the
                    // icon on its first line.
                    textView.GetLineBounds(0, bounds);
                    return bounds.Height();
                }

                // The width is returned unchanged from the input, and the height is the
                // accumulated content height.
                return new Size(size.Width, top);
            }
        }
    }
}
