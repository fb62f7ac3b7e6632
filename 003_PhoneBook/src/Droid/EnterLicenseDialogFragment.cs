/*
 * Asks the user for a license string in an alert dialog with a single-line text field. Every
 * change to the text is copied into enteredLicense, and that value is raised through
 * LicenseEntered when OK is pressed; Cancel just closes the dialog. Because the fragment is
 * retained, the text survives recreation and is put back into the new field.
 */
using System;
using AndroidX.Fragment.App;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Content;
using Android.Util;
using PhoneBook.Core;

using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace PhoneBook.Droid
{
    public class EnterLicenseDialogFragment : DialogFragment
    {
        string enteredLicense = string.Empty;

        public event EventHandler<string> LicenseEntered;


        public EnterLicenseDialogFragment()
        {
            RetainInstance = true;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            EditText editView = new EditText(Context);
            editView.Text = enteredLicense;
            editView.InputType = Android.Text.InputTypes.TextFlagNoSuggestions;
            // Places the cursor after any restored text.
            editView.SetSelection(editView.Text.Length);
            editView.SetSingleLine();
            editView.SetHintTextColor(getColor(Resource.Color.cl_gray_light));
            editView.SetHint(Resource.String.license_hint);
            editView.SetTextColor(getColor(Resource.Color.cl_normal_text));
            editView.SetTextSize(ComplexUnitType.Sp, 16);
            editView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            editView.AfterTextChanged += HandleAfterTextChanged;
            editView.TextChanged += HandleTextChanged;

            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle(Resource.String.license_input_title);


            // Raises the last text captured by HandleTextChanged, which may be empty.
            builder.SetPositiveButton(Resource.String.ok, delegate { LicenseEntered?.Invoke(this, enteredLicense); });

            Android.Graphics.Color getColor(int colorId)
            {
                return new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, colorId));
            }

            int getDimension(int resId)
            {
                return Context.Resources.GetDimensionInt(resId);
            }

            // A null listener still shows the Cancel button, which closes the dialog without
            // raising LicenseEntered.
            builder.SetNegativeButton(Resource.String.cancel, (EventHandler<DialogClickEventArgs>)null);


            int dp24 = getDimension(Resource.Dimension.dp24);

            var alertDialog = builder.Create();
            // dp24 serves as the left and right padding of the field inside the dialog.
            alertDialog.SetView(editView, dp24, 0, dp24, 0);
            alertDialog.Window.Callback = new UserInteractionWindowCallback(alertDialog.Window.Callback);

            return alertDialog;
        }


        private void HandleAfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            IEditable text = e.Editable;


            // Gathers every span on the text, such as styling carried in by a paste. The loop then
            // removes styling, colour, alignment, image and link spans so the field keeps plain
            // text.
            var textSpans = text.GetSpans(0, text.Length(), Java.Lang.Class.FromType(typeof(Java.Lang.Object)));

            foreach (Java.Lang.Object span in textSpans)
            {
                if (span is Android.Text.Style.MetricAffectingSpan || span is Android.Text.Style.ForegroundColorSpan || span is Android.Text.Style.AlignmentSpanStandard || span is Android.Text.Style.ImageSpan || span is Android.Text.Style.URLSpan)
                {
                    text.RemoveSpan(span);
                }
            }
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            enteredLicense = e.Text.ToString();
        }
    }
}
