/*
 * Activity that hosts the certificate prolongation fragment and passes it the optional Intent to
 * open afterwards. The base class does the hosting.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace PhoneBook.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class CertProlongationActivity : BaseActionActivity
    {
        /// <summary>
        /// The follow-up Intent is stored under NextIntentArgKey only when given.
        /// BaseActionActivity reads that extra back, or gets null.
        /// </summary>
        public static Intent GetIntent(Context packageContext, Intent nextActivityIntent = null)
        {
            Intent certProlongationIntent = new Intent(packageContext, typeof(CertProlongationActivity));
            if (nextActivityIntent != null)
            {
                certProlongationIntent.PutExtra(NextIntentArgKey, nextActivityIntent);
            }
            return certProlongationIntent;
        }

        protected override BaseFragment CreateFragment(Intent nextIntent)
        {
            return CertProlongationFragment.NewInstance(nextIntent);
        }
    }
}
