// Stand-in for javax.net.ssl.SSLContext, as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Javax.Net.Ssl
{
	[Register("javax/net/ssl/SSLContext", DoNotGenerateAcw = true)]
	public class SSLContext : Java.Lang.Object
	{
		protected SSLContext(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
