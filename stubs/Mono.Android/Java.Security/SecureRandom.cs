// Stand-in for java.security.SecureRandom: only the type, as the app passes none.
using Android.Runtime;

namespace Java.Security
{
	[Register("java/security/SecureRandom", DoNotGenerateAcw = true)]
	public class SecureRandom : Java.Lang.Object
	{
	}
}
