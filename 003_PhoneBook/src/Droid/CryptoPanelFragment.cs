/*
 * Shows a small crypto-provider panel with a fixed version label and three buttons: delete the
 * stored certificates, view and enter a license, and go back. Both the delete and the license
 * actions go through an alert from BaseFragmentActivity. Deletion runs on a background task behind
 * a progress dialog. License entry goes through EnterLicenseDialogFragment, and
 * SignNative.Instance.SetLicense checks the result.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using DocumentManager2.Common.Sign;

namespace PhoneBook.Droid
{
	public class CryptoPanelFragment : CustomizableFragment
	{
        private const string LogTag = nameof(CryptoPanelFragment);

        private BaseFragmentActivity FragmentActivity
        {
            get
            {
                return Activity as BaseFragmentActivity;
            }
        }

        public static CryptoPanelFragment NewInstance()
        {
            var fr = new CryptoPanelFragment();

            return fr;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view and its click handlers are built only on the first call. Later calls return
            // the cached view, so handlers are not attached twice.
            if (view is null)
            {
                view = inflater.Inflate(Resource.Layout.fr_crypto, container, false);

                view.FindViewById<TextView>(Resource.Id.fr_crypto__version).Text = "КриптоПро CSP 5.0 build 40315";

                view.FindViewById<Button>(Resource.Id.fr_crypto__delete_cert).Click += (a, b) =>
                {
                    FragmentActivity.Alert(GetText(Resource.String.CryptoPanel_DeleteKontainer_Title), GetText(Resource.String.CryptoPanel_DeleteKontainer_Text), GetText(Resource.String.Common_Delete), GetText(Resource.String.Common_Cancel), DeleteCert, null, true);
                };
                view.FindViewById<Button>(Resource.Id.fr_crypto__license).Click += (a, b) =>
                {
                    // The alert text is the string returned by CheckLicense(false). The positive
                    // button opens license entry, and OK just closes the alert.
                    FragmentActivity.Alert(GetText(Resource.String.CryptoPanel_License_Title), SignNative.Instance.CheckLicense(false), GetText(Resource.String.CryptoPanel_License_Button_Positive_Enter), GetText(Resource.String.Common_OK), EnterLicense, null, true);
                };
                view.FindViewById<Button>(Resource.Id.fr_crypto__back).Click += (a, b) =>
                {
                    Activity.OnBackPressed();
                };
            }
            return view;
        }

        private void EnterLicense()
        {
            var dialog = new EnterLicenseDialogFragment();
            dialog.LicenseEntered += HandleLicenseEntered;
            FragmentActivity.ShowDialogFragment(dialog, "alertDialog");
        }

        /// <summary>
        /// Runs three steps on a background task: delete the certificates, reset the current
        /// certificate and clear the stored container alias. An exception skips the remaining
        /// steps, saves its message in error and makes the task return false. The continuation then
        /// dismisses the progress dialog and shows either that message or the success text.
        /// </summary>
        private void DeleteCert()
        {
            var progressDialogFr = new ProgressDialogFragment(null, GetText(Resource.String.Settings_DeleteCertificate_ProgressDialog), null);
            // Written inside the task and read by the continuation, which starts only after the
            // task completes.
            string error = null;
            FragmentActivity.ShowDialogFragment(progressDialogFr, "progressDialogFr");
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    SignNative.Instance.DeleteCerts();
                    SignNative.Instance.ResetCertificate();
                    Settings.Instance.SignCryptoContainerAlias = null;
                }
                catch (Exception e)
                {
                    error = e.Message;
                    return false;
                }
                return true;
            }).ContinueWith((result) =>
            {
                progressDialogFr.Dismiss();
                if (!result.Result)
                {
                    FragmentActivity.Alert(GetText(Resource.String.CryptoPanel_DeleteKontainer_Title), error, GetText(Resource.String.Common_Close), true, null);
                    return;
                }
                FragmentActivity.Alert(GetText(Resource.String.Common_Well), GetText(Resource.String.CryptoPanel_DeleteKontainer_Success), GetText(Resource.String.Common_Close), true, null);
            });
        }

        /// <summary>
        /// Only a rejected license produces feedback, and an accepted one closes silently.
        /// </summary>
        private void HandleLicenseEntered(object sender, string license)
        {
            if (!SignNative.Instance.SetLicense(license))
            {
                var dialog = new AlertDialogFragment(Context.GetText(Resource.String.CryptoPanel_License_Error_Title), Context.GetText(Resource.String.CryptoPanel_License_Error), Context.GetText(Resource.String.Common_Close));
                FragmentActivity.ShowDialogFragment(dialog, "alertDialog");
            }
        }
    }
}
