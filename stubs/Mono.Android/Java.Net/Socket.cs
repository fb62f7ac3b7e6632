// Stand-in for java.net.Socket, as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Java.Net
{
	[Register("java/net/Socket", DoNotGenerateAcw = true)]
	public class Socket : Java.Lang.Object
	{
		protected Socket(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
