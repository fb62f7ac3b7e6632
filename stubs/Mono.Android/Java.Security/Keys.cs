// Stand-in for java.security's keys and providers, as the signing SDK's binding (001) names them:
// managed peers only; the Java side that makes them is the SDK's stand-in.
using Android.Runtime;

namespace Java.Security
{
	/// <summary>
	/// Lacks Mono.Android's Algorithm, Format and GetEncoded members.
	/// </summary>
	[Register("java/security/Key", DoNotGenerateAcw = true)]
	public interface IKey : IJavaObject
	{
	}

	[Register("java/security/PrivateKey", "", "Java.Security.IPrivateKeyInvoker")]
	public interface IPrivateKey : IKey
	{
	}

	[Register("java/security/PublicKey", "", "Java.Security.IPublicKeyInvoker")]
	public interface IPublicKey : IKey
	{
	}

	[Register("java/security/PrivateKey", DoNotGenerateAcw = true)]
	internal class IPrivateKeyInvoker : Java.Lang.Object, IPrivateKey
	{
		public IPrivateKeyInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}

	[Register("java/security/PublicKey", DoNotGenerateAcw = true)]
	internal class IPublicKeyInvoker : Java.Lang.Object, IPublicKey
	{
		public IPublicKeyInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}

	/// <summary>
	/// Lacks Mono.Android's Public and Private key properties.
	/// </summary>
	[Register("java/security/KeyPair", DoNotGenerateAcw = true)]
	public sealed class KeyPair : Java.Lang.Object
	{
		internal KeyPair(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}

	[Register("java/security/Provider", DoNotGenerateAcw = true)]
	public abstract class Provider : Java.Lang.Object
	{
		protected Provider(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
