/*
 * Installs the device's signing certificate on the server. The first time the screen resumes, it
 * starts a background run that turns the SignNative certificate into PEM text, fetches the
 * features list to read ForeignCertificateHost, and binds the certificate through the documents
 * synchronization API. A loader animation covers the work. On success, the animation's end
 * callback raises Installed with the host value. On failure, the error is logged and a
 * non-cancelable dialog offers a repeat, which starts a fresh run, or a close. A single
 * CancellationTokenSource ties the runs together: each restart and Close cancel the previous
 * token, so a superseded run neither raises Installed nor shows a dialog.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Core.Api;
using PhoneBook.Core.Api.Models;
using PhoneBook.Core.Utility;
using PhoneBook.Droid;
using Utility;
using Utility.Logger;
using String = System.String;

namespace PhoneBook.Droid
{
    public class CertInstallationFragment : CustomizableFragment
    {
        private const String CertAliasArgKey = "CertAliasArg";
        private const String LogTag = nameof(CertInstallationFragment);
        private ToolbarTextButtonItem cancelButtonItem;
        private CertInstallLoaderViewHolder certInstallLoaderViewHolder;
        /// <summary>
        /// Set at the start of the first run and never reset, so OnResume starts installation once
        /// per fragment instance; any later run comes only from the dialog's repeat button.
        /// </summary>
        private bool installationHasBeenStartedAtLeastOnce;
        /// <summary>
        /// Belongs to the current run only: StartInstallation cancels and replaces it, Close
        /// cancels it, and PerformInstallation checks its token after the awaits and inside the
        /// animation callbacks.
        /// </summary>
        private CancellationTokenSource cts;

        /// <summary>
        /// The public parameterless constructor lets Android recreate the fragment; NewInstance
        /// goes through the private constructor so the alias lands in Arguments, which the platform
        /// keeps across recreation.
        /// </summary>
        public CertInstallationFragment()
        {
        }

        private CertInstallationFragment(String certAlias)
        {
            Arguments = new Bundle();
            Arguments.PutString(CertAliasArgKey, certAlias);
        }

        private String CertAlias => Arguments?.GetString(CertAliasArgKey);

        private DataManager DataManager => DataManager.Instance;

        /// <summary>
        /// Yields only the cancel item, which stays null until OnCreate has run, so the toolbar
        /// must be built after OnCreate.
        /// </summary>
        public override IEnumerable<ToolbarBaseItem> LeftButtonItems
        {
            get
            {
                yield return cancelButtonItem;
            }
        }

        /// <summary>
        /// Carries the ForeignCertificateHost value from the features list. It is raised only after
        /// the success animation finishes and only if that run's token was not cancelled meanwhile.
        /// </summary>
        public event EventHandler<String> Installed;

        public static CertInstallationFragment NewInstance(String certAlias)
        {
            return new CertInstallationFragment(certAlias);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Cancel goes through Close, which cancels the running token before leaving, so the
            // pending run stops reporting.
            cancelButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.cancel))
            {
                ClickAction = Close
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returns the cached view so going back to this fragment neither re-inflates the
            // layout nor builds a second loader view holder.
            if (view != null) return view;
            view = inflater.Inflate(Resource.Layout.fragment_cert_installation, container, false);
            ViewUtil.SetVisibility(view, false);
            certInstallLoaderViewHolder = new CertInstallLoaderViewHolder(view);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            if (installationHasBeenStartedAtLeastOnce == false)
            {
                StartInstallation();
            }
        }

        private void StartInstallation()
        {
            // Cancels the earlier run first; without this, a run started before a retry could
            // still raise Installed or open a second error dialog.
            cts?.Cancel();
            cts = new CancellationTokenSource();
            // The task is deliberately not awaited; PerformInstallation catches its own exceptions
            // and reports through the animation callbacks.
            global::Utility.TaskExtensions.DoNotAwait(PerformInstallation(cts.Token));
        }

        private async Task PerformInstallation(CancellationToken ct)
        {
            try
            {
                // Set before the first await, so a resume that happens while the first run is in
                // flight does not start a second run.
                installationHasBeenStartedAtLeastOnce = true;
                certInstallLoaderViewHolder.BeginAnimation();

                #region Загрузка 

                // Builds PEM text: the certificate's encoded bytes, base64 with InsertLineBreaks
                // (76-character lines), between BEGIN and END markers joined with CRLF.
                String pemCert = "-----BEGIN CERTIFICATE-----\r\n" +
                                 System.Convert.ToBase64String(
                                     DocumentManager2.Common.Sign.SignNative.Instance.Certificate.GetEncoded(),
                                     Base64FormattingOptions.InsertLineBreaks) +
                                 "\r\n-----END CERTIFICATE-----";

                #endregion

                #region Регистрация сертификата

                // The features list is read before binding, and its ForeignCertificateHost is the
                // value Installed later reports.
                var featuresList = await DataManager.DocumentsSynchronization.GetFeaturesList();
                var newBaseAddress = featuresList.ForeignCertificateHost;

                await DataManager.DocumentsSynchronization.BindCertificate(pemCert);

                #endregion

                // Checked after both awaits so that a run cancelled by Close or by a retry skips
                // the success animation.
                if (ct.IsCancellationRequested) return;

                certInstallLoaderViewHolder.EndAnimation(true, () =>
                {
                    // Checked again because Close or a retry can cancel the token while the end
                    // animation is still playing.
                    if (!ct.IsCancellationRequested)
                    {
                        Installed?.Invoke(this, newBaseAddress);
                    }
                });
            }
            catch (Exception ex)
            {
                // Logged before the cancellation check, so failures of cancelled runs are still
                // recorded.
                LogManager.LogError(LogTag, ex.ToString());
                if (!ct.IsCancellationRequested)
                {
                    certInstallLoaderViewHolder.EndAnimation(false, () =>
                    {
                        // Repeat calls StartInstallation, which gets a new token, and the other
                        // button calls Close; with Cancelable false the dialog can only be left
                        // through one of these two actions.
                        new AlertDialogFragment(
                                GetText(Resource.String.notice_request_failed),
                                $"Произошла ошибка: {ex}",
                                GetText(Resource.String.repeat),
                                GetText(Resource.String.okay),
                                StartInstallation,
                                Close)
                            {
                                Cancelable = false
                            }
                            .Show(ChildFragmentManager, "AlertDialogFragment");
                    });
                }
            }
        }

        /// <summary>
        /// Cancels before going back so the in-flight run skips its callbacks; the null-conditional
        /// covers a fragment that is no longer attached to an activity.
        /// </summary>
        private void Close()
        {
            cts?.Cancel();
            Activity?.OnBackPressed();
        }
    }
}
