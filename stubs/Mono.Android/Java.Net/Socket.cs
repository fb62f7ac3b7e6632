// Stand-in for java.net.Socket, as the signing SDK's binding (001) names it and the app reads a
// TLS socket: its streams and closing it.
using System.Net.Sockets;
using Android.Runtime;

namespace Java.Net
{
	[Register("java/net/Socket", DoNotGenerateAcw = true)]
	public class Socket : Java.Lang.Object
	{
		readonly TcpClient client;

		protected Socket(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		internal Socket(TcpClient client, System.IO.Stream stream)
		{
			this.client = client;
			InputStream = OutputStream = stream;
		}

		public System.IO.Stream InputStream { get; }

		public System.IO.Stream OutputStream { get; }

		public void Close()
		{
			InputStream?.Dispose();
			client?.Dispose();
		}
	}
}
