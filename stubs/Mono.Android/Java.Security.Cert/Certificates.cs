// Stand-in for java.security.cert's certificates, as the signing SDK's binding (001) and the app
// name them: managed peers; the Java side that makes them is the SDK's stand-in.
using Android.Runtime;
using Java.Interop;

namespace Java.Security.Cert
{
	[Register("java/security/cert/Certificate", DoNotGenerateAcw = true)]
	public abstract class Certificate : Java.Lang.Object
	{
		protected Certificate(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		/// <summary>The certificate in its encoded form (DER for X.509).</summary>
		public abstract byte[] GetEncoded();
	}

	[Register("java/security/cert/X509Certificate", DoNotGenerateAcw = true)]
	public abstract class X509Certificate : Certificate
	{
		protected X509Certificate(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}

	[Register("java/security/cert/X509Certificate", DoNotGenerateAcw = true)]
	internal class X509CertificateInvoker : X509Certificate
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("java/security/cert/X509Certificate", typeof(X509CertificateInvoker));

		public X509CertificateInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public override JniPeerMembers JniPeerMembers => _members;

		public override unsafe byte[] GetEncoded() =>
			(byte[])JNIEnv.GetArray(_members.InstanceMethods.InvokeAbstractObjectMethod("getEncoded.()[B", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
	}

	[Register("java/security/cert/CertificateFactory", DoNotGenerateAcw = true)]
	public class CertificateFactory : Java.Lang.Object
	{
		protected CertificateFactory(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
