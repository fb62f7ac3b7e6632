// Stand-in for javax.net.ssl.SSLContext, as the signing SDK's binding (001) names it, and the
// app's use of it: TLS sockets over this machine's TLS, the server checked by the trust managers
// given, its name by the default hostname verifier (client keys are not offered: the stand-in
// device's key store holds none).
using System.Net.Security;
using System.Net.Sockets;
using Android.Runtime;

namespace Javax.Net.Ssl
{
	[Register("javax/net/ssl/SSLContext", DoNotGenerateAcw = true)]
	public class SSLContext : Java.Lang.Object
	{
		ITrustManager[] trustManagers;

		protected SSLContext(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		SSLContext()
		{
		}

		public static SSLContext GetInstance(string protocol) => new SSLContext();

		public void Init(IKeyManager[] km, ITrustManager[] tm, Java.Security.SecureRandom random) => trustManagers = tm;

		public SSLSocketFactory SocketFactory => new SSLSocketFactory(trustManagers);
	}

	[Register("javax/net/ssl/SSLSocketFactory", DoNotGenerateAcw = true)]
	public class SSLSocketFactory : Java.Lang.Object
	{
		readonly ITrustManager[] trustManagers;

		internal SSLSocketFactory(ITrustManager[] trustManagers)
		{
			this.trustManagers = trustManagers;
		}

		/// <summary>
		/// A connected TLS socket to the host; the server's chain goes to the first X509 trust
		/// manager, whose refusal fails the handshake.
		/// </summary>
		public Java.Net.Socket CreateSocket(string host, int port)
		{
			var client = new TcpClient(host, port);
			var ssl = new SslStream(client.GetStream(), false, (sender, certificate, chain, errors) =>
			{
				var trustManager = trustManagers?.OfType<IX509TrustManager>().FirstOrDefault();
				if (trustManager == null)
					return errors == SslPolicyErrors.None;
				var javaChain = chain.ChainElements.Select(e => (Java.Security.Cert.X509Certificate)new EncodedCertificate(e.Certificate.RawData)).ToArray();
				try {
					trustManager.CheckServerTrusted(javaChain, "RSA");
					return true;
				} catch (Java.Security.Cert.CertificateException) {
					return false;
				}
			});
			ssl.AuthenticateAsClient(host);
			return new SSLSocket(client, ssl);
		}

		sealed class EncodedCertificate : Java.Security.Cert.X509Certificate
		{
			readonly byte[] encoded;

			public EncodedCertificate(byte[] encoded) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				this.encoded = encoded;
			}

			public override byte[] GetEncoded() => encoded;
		}
	}

	[Register("javax/net/ssl/SSLSocket", DoNotGenerateAcw = true)]
	public class SSLSocket : Java.Net.Socket
	{
		internal SSLSocket(TcpClient client, SslStream ssl) : base(client, ssl)
		{
			Session = new SSLSession(ssl.RemoteCertificate);
		}

		/// <summary>Nothing left to do: the handshake ran when the factory made the socket.</summary>
		public void StartHandshake()
		{
		}

		public ISSLSession Session { get; }
	}

	[Register("javax/net/ssl/SSLSession", DoNotGenerateAcw = true)]
	public interface ISSLSession : IJavaObject
	{
	}

	sealed class SSLSession : Java.Lang.Object, ISSLSession
	{
		internal SSLSession(System.Security.Cryptography.X509Certificates.X509Certificate peer)
		{
			PeerCertificate = peer == null ? null : new System.Security.Cryptography.X509Certificates.X509Certificate2(peer);
		}

		internal System.Security.Cryptography.X509Certificates.X509Certificate2 PeerCertificate { get; }
	}

	[Register("javax/net/ssl/HostnameVerifier", DoNotGenerateAcw = true)]
	public interface IHostnameVerifier : IJavaObject
	{
		bool Verify(string hostname, ISSLSession session);
	}

	[Register("javax/net/ssl/HttpsURLConnection", DoNotGenerateAcw = true)]
	public abstract class HttpsURLConnection : Java.Lang.Object
	{
		public static SSLSocketFactory DefaultSSLSocketFactory { get; set; }

		public static IHostnameVerifier DefaultHostnameVerifier { get; set; } = new PeerNameVerifier();

		/// <summary>The host must be named by the server's certificate (its alternative names or common name).</summary>
		sealed class PeerNameVerifier : Java.Lang.Object, IHostnameVerifier
		{
			public bool Verify(string hostname, ISSLSession session) =>
				session is SSLSession ssl && ssl.PeerCertificate != null && ssl.PeerCertificate.MatchesHostname(hostname);
		}
	}

	[Register("javax/net/ssl/KeyManagerFactory", DoNotGenerateAcw = true)]
	public class KeyManagerFactory : Java.Lang.Object
	{
		public static string DefaultAlgorithm => "PKIX";

		public static KeyManagerFactory GetInstance(string algorithm) => new KeyManagerFactory();

		public void Init(Java.Security.KeyStore ks, char[] password)
		{
		}

		/// <summary>
		/// None: the stand-in device's key store holds no keys.
		/// </summary>
		public IKeyManager[] GetKeyManagers() => new IKeyManager[0];
	}

	[Register("javax/net/ssl/KeyManager", DoNotGenerateAcw = true)]
	public interface IKeyManager : IJavaObject
	{
	}
}
