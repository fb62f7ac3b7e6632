/*
 * Launcher activity that gates app start on a root check. On creation it stops the TCP server
 * singleton when dataManager reports no access. It then looks for an "su" file in each directory
 * on PATH. If one is found, or the check throws, a non-cancelable error dialog is shown whose
 * button closes the app. Otherwise the launch intent's extras and data go to StartActivityHelper
 * to open the next screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using Utility;
using Utility.Logger;
using AndroidX.Fragment.App;
using Android.Runtime;
using Java.IO;
using Java.Lang;
using PhoneBook.Droid.Utility.msspi;
using PhoneBook.Droid.Utility;
using Android.Content.PM;
using System.Threading.Tasks;

namespace PhoneBook.Droid
{
    [Activity(
        MainLauncher = true,
        Theme = "@style/SplashTheme",
        Label = "@string/app_name",
        ScreenOrientation = ScreenOrientation.Portrait,
        Exported = true
        )]
    public class SplashActivity : BaseActivity
    {
        private class RootCheckResult
        {
            public bool HasRoot { get; set; }
            public string Advice { get; set; }

            /// <summary>
            /// A passed result has HasRoot false and Advice null.
            /// </summary>
            public static RootCheckResult Passed() => new();
            public static RootCheckResult NotPassed(string advice) => new() { HasRoot = true, Advice = advice };
        }

        private string LogTag => "SplashActivity";

        /// <summary>
        /// The base class's idle-timer handling is off for the splash screen.
        /// </summary>
        protected override bool NeedToHandleIdleTimer => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (!dataManager.HasAccess())
            {
                // This happens before the root check and whatever its outcome.
                PhoneBook.Droid.Utility.msspi.TcpServer.Instance.Stop();
            }
            // Started without awaiting; exceptions from the check itself are caught inside and
            // turned into the error dialog.
            CheckRootAndGoNextIfPossible().DoNotAwait();
        }

        private void CloseApp()
        {
            System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
            // FinishAffinity finishes this activity and the activities below it in the same task.
            FinishAffinity();
        }

        private async Task CheckRootAndGoNextIfPossible()
        {
            bool hasRoot = false;
            bool hasAnotherProblem = false;
            string exceptionString = string.Empty;
            string advice = string.Empty;

            try
            {
                RootCheckResult isRooted = await HasRoot(this);
                hasRoot = isRooted.HasRoot;
                advice = isRooted.Advice;
            }
            catch (System.Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());
                hasAnotherProblem = true;
                exceptionString = e.ToString();
            }

            if (hasRoot || hasAnotherProblem)
            {
                var title = GetText(Resource.String.dialog_title_error);
                var okText = GetText(Resource.String.dialog_button_ok);

                string message;
                if (hasRoot)
                {
                    message = GetText(Resource.String.error_root_detected);

                    if (!string.IsNullOrEmpty(advice))
                    {
                        // Advice goes on its own line after the root message, for example "Has
                        // root folders".
                        message += "\n" + advice;
                    }
                }
                else
                {
                    message = string.Format(GetText(Resource.String.error_unexpected), exceptionString);
                }

                // With Cancelable false, back and outside taps do not dismiss the dialog, so the
                // only way out is the button, which calls CloseApp.
                var dialog = new AlertDialogFragment(title, message, okText, CloseApp)
                {
                    Cancelable = false
                };
                dialog.Show(SupportFragmentManager, "dialogFragment");
                // Runs the pending show transaction at once rather than waiting for the fragment
                // manager's next pass.
                SupportFragmentManager.ExecutePendingTransactions();
            }
            else
            {
                // The launch intent's extras and data are handed on unchanged.
                StartActivityHelper.StartNextActivity(this, Intent.Extras, Intent.Data);
            }
        }

        private async Task<RootCheckResult> HasRoot(FragmentActivity activity)
        {
            if (HasRootFolders())
            {
                return RootCheckResult.NotPassed("Has root folders");
            }
            else
            {
                return RootCheckResult.Passed();
            }
        }

        private bool HasRootFolders()
        {
            var detected = false;
            // PATH is split on ':'. For "/sbin:/system/bin" the checks are /sbin/su and then
            // /system/bin/su, and the loop stops at the first file that exists.
            var paths = JavaSystem.Getenv("PATH").Split(':');
            foreach (var path in paths)
            {
                if (new Java.IO.File(path, "su").Exists())
                {
                    detected = true;
                    break;
                }
            }
            return detected;
        }
    }
}
