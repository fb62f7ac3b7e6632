// Stand-in for the Java side of java.security's keys and certificates that the SDK hands out:
// BouncyCastle objects behind the JNI class names.
using Java.Interop;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;

namespace ACSPClientApp
{
	[JavaClass("java/security/cert/X509Certificate")]
	public class JavaCertificate
	{
		public X509Certificate Certificate { get; }

		public JavaCertificate(X509Certificate certificate) => Certificate = certificate;

		[JavaMember("getEncoded.()[B")]
		public byte[] GetEncoded() => Certificate.GetEncoded();
	}

	[JavaClass("java/security/PrivateKey")]
	public class JavaPrivateKey
	{
		public AsymmetricKeyParameter Key { get; }

		public JavaPrivateKey(AsymmetricKeyParameter key) => Key = key;
	}
}
