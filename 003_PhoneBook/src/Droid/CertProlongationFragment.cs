/*
 * Gives the action fragment a certificate prolongation step. The action is required only when the
 * shared AuthContainerImporter reports it. It loads the saved QR auth reply and prolongs the
 * certificate with it. On success the base class moves to the next screen. On any exception the
 * error is logged and reported, then shown in an alert that receives GoNext as its callback.
 */
using System;
using System.Threading.Tasks;
using YandexMetricaPCL;
using Android.Content;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using PhoneBook.Core;
using Utility.Logger;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid
{
    public class CertProlongationFragment : BaseActionFragment
    {
        /// <summary>
        /// The next intent goes into Arguments only when it is non-null; without it, GoNext finds
        /// no intent and just finishes the activity.
        /// </summary>
        public static CertProlongationFragment NewInstance(Intent nextIntent)
        {
            CertProlongationFragment fragment = new CertProlongationFragment();

            if (nextIntent != null)
            {
                fragment.Arguments = new Android.OS.Bundle();
                fragment.Arguments.PutParcelable(NextIntentArgKey, nextIntent);
            }

            return fragment;
        }



        private AuthContainerImporter AuthContainerImporter => AuthContainerImporter.Instance;


        protected override bool IsActionRequired => AuthContainerImporter.IsCertProlongationRequired();

        protected override string LoaderTitle => GetText(Resource.String.prolonging_cert);


        protected override async Task<bool> PerformAction()
        {
            try
            {
                LogManager.LogTrace(LogTag, $"Certificate prolongation started");
                YandexMetrica.Implementation.ReportEvent($"Certificate prolongation started");


                QrAuthReply authReply = QrAuthReply.Load();
                await AuthContainerImporter.ProlongCert(authReply);


                LogManager.LogTrace(LogTag, $"Certificate prolongation completed");
                YandexMetrica.Implementation.ReportEvent($"Certificate prolongation completed");


                return true;
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, $"Failed to prolong certificate. {e}");
                Crashes.TrackError(e);

                (Activity as BaseFragmentActivity).Alert(GetText(Resource.String.error_dialog_title), "Не удалось продлить сертификат " + e.Message, GetText(Resource.String.close_btn_text), false, GoNext);

                return false;
            }
        }

        /// <summary>
        /// Left empty because the catch block in PerformAction already shows the alert and passes
        /// it GoNext.
        /// </summary>
        protected override void OnActionFailed()
        {

        }
    }
}
