/*
 * Builds the license entry screen in code instead of inflating a layout. A vertical layout holds
 * the certificate info view when ShowCertInfo is set, then the key field and the confirm button,
 * wired to HandleTextChanged and HandleButtonClick.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public partial class NortaVioLicenseEntryFragment
    {
        /// <summary>
        /// The certificate's organisation (when asked for), the key field and the button that
        /// hands the key to the signing kit.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (ShowCertInfo)
            {
                certInfoView = new CertInfoView(Context);
                var subject = SignNative.SpecialCertInfo?.Subject;
                // The description is the subject's O entry. With no special certificate, or no O
                // entry in its subject, the view keeps its default description.
                if (subject != null && TryGetValueByKey(subject, "O", out var organization))
                {
                    certInfoView.Description = organization;
                }
                layout.AddView(certInfoView);
            }

            editText = new EditText(Context);
            editText.SetHint(Resource.String.license_hint);
            editText.TextChanged += HandleTextChanged;
            layout.AddView(editText);

            button = new Button(Context) { Text = GetText(Resource.String.alert_ok) };
            button.Click += HandleButtonClick;
            layout.AddView(button);
            // The layout is stored in view as well as being returned.
            view = layout;
            return view;
        }
    }
}
