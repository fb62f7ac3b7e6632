// Stand-in for the Java side of the SDK's examples (ru/NortaVio/ACSPClientApp/client/example/...):
// each works on its ContainerAdapter, writes what it did to the Logger and sets the status.
using Java.Interop;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;

namespace ACSPClientApp
{
	public static class Example
	{
		/// <summary>Runs an example's work: status OK when it ends, else the error is logged and the status failed.</summary>
		public static void Run(Action work)
		{
			try {
				work();
				Logger.SetStatusOK();
			} catch (Exception e) {
				Logger.Log(e.Message);
				Logger.SetStatusFailed();
			}
		}
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/HashExample")]
	public class HashExample
	{
		readonly ContainerAdapter adapter;

		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V")]
		public HashExample(ContainerAdapter adapter) => this.adapter = adapter;

		/// <summary>Logs the hash of the adapter's message by the algorithm of its provider type, in hex.</summary>
		[JavaMember("getResult.()V")]
		public void GetResult() => Example.Run(() => {
			var gost = adapter.ProviderType?.Gost ?? throw new Java.Lang.Exception("Unknown provider type.");
			Logger.Log("Hash " + gost.DigestAlgorithm + ":");
			Logger.Log(gost.Digest(adapter.Message), false);
		});
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/base/SignData")]
	public abstract class SignData
	{
		[JavaMember("containerAdapter.Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;")]
		protected ContainerAdapter containerAdapter;

		[JavaMember("needSignAttributes.Z")]
		protected bool needSignAttributes;

		AsymmetricKeyParameter privateKey;
		X509Certificate certificate;

		protected SignData(ContainerAdapter adapter, bool signAttributes)
		{
			containerAdapter = adapter;
			needSignAttributes = signAttributes;
		}

		/// <summary>Loads the key and the certificate of a container; the key needs its password.</summary>
		[JavaMember("load.(ZLjava/lang/String;Ljava/lang/String;[C)V")]
		public void Load(bool askPinInWindow, string storeType, string alias, char[] password)
		{
			privateKey = KeyContainer.PrivateKey(alias, password);
			certificate = KeyContainer.Certificate(alias);
		}

		/// <summary>Loads the adapter's client container.</summary>
		protected void Load() => Load(false, null, containerAdapter.ClientAlias, containerAdapter.ClientPassword);

		public AsymmetricKeyParameter Key => privateKey;

		[JavaMember("getPrivateKey.()Ljava/security/PrivateKey;")]
		public JavaPrivateKey GetPrivateKey() => privateKey == null ? null : new JavaPrivateKey(privateKey);

		[JavaMember("getCertificate.()Ljava/security/cert/X509Certificate;")]
		public JavaCertificate GetCertificate() => certificate == null ? null : new JavaCertificate(certificate);

		public X509Certificate Certificate => certificate;

		[JavaMember("resetCertificate.()V")]
		public void ResetCertificate()
		{
			privateKey = null;
			certificate = null;
		}

		[JavaMember("getResult.()V")]
		public abstract void GetResult();
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/CMSSignExample")]
	public class CMSSignExample : SignData
	{
		[JavaMember("<init>.(ZLru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V")]
		public CMSSignExample(bool signAttributes, ContainerAdapter adapter) : base(adapter, signAttributes)
		{
		}

		/// <summary>Signs the data with the loaded key: a CMS SignedData, with signed attributes when the example asks for them.</summary>
		[JavaMember("Sign.([BZZZ)[B")]
		public byte[] Sign(byte[] data, bool detached, bool isExternalDigest, bool addSignCertV2) =>
			Cms.Sign(Key ?? throw new Java.Lang.Exception("No key loaded."), Certificate, data, detached, needSignAttributes, isExternalDigest, addSignCertV2);

		[JavaMember("Sign.(Ljava/lang/String;[BZZZ)[B")]
		public byte[] Sign(string keyStoreType, byte[] data, bool detached, bool isExternalDigest, bool addSignCertV2)
		{
			Load(false, keyStoreType, containerAdapter.ClientAlias, containerAdapter.ClientPassword);
			return Sign(data, detached, isExternalDigest, addSignCertV2);
		}

		/// <summary>Signs the adapter's message with its client container and logs the signature in Base64.</summary>
		public override void GetResult() => Example.Run(() => {
			Load();
			Logger.Log("CMS signature:");
			Logger.Log(Sign(containerAdapter.Message, false, false, false), true);
		});
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/CMSSimpleSignExample")]
	public class CMSSimpleSignExample : CMSSignExample
	{
		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V")]
		public CMSSimpleSignExample(ContainerAdapter adapter) : base(false, adapter)
		{
		}
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/CMSWithAttributesSignExample")]
	public class CMSWithAttributesSignExample : CMSSignExample
	{
		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V")]
		public CMSWithAttributesSignExample(ContainerAdapter adapter) : base(true, adapter)
		{
		}
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/VerifyExample")]
	public class VerifyExample : SignData
	{
		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V")]
		public VerifyExample(ContainerAdapter adapter) : base(adapter, false)
		{
		}

		/// <summary>Verifies the adapter's message as a CMS signature with its content in it; logs the signers.</summary>
		public override void GetResult() => Example.Run(() => {
			if (!Cms.Verify(containerAdapter.Message, null, out var signers))
				throw new Java.Lang.Exception("Signature is not valid.");
			foreach (var signer in signers)
				Logger.Log("Signature is valid: " + signer.SubjectDN);
		});
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/base/EncryptDecryptData")]
	public abstract class EncryptDecryptData : SignData
	{
		protected EncryptDecryptData(ContainerAdapter adapter) : base(adapter, false)
		{
		}
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/EnvelopedCMSExample")]
	public class EnvelopedCMSExample : EncryptDecryptData
	{
		readonly bool useTransport;

		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Z)V")]
		public EnvelopedCMSExample(ContainerAdapter adapter, bool useTransport) : base(adapter)
		{
			this.useTransport = useTransport;
		}

		/// <summary>
		/// Encrypts the adapter's message for its client container's certificate and decrypts it
		/// with the container's key. The key agreement is made with a new (transport) key pair or
		/// with the container's own.
		/// </summary>
		public override void GetResult() => Example.Run(() => {
			Load();
			var sender = useTransport ? Gost.Of(Key).GenerateKeyPair() : new AsymmetricCipherKeyPair(Certificate.GetPublicKey(), Key);
			var enveloped = Envelope.Encrypt(containerAdapter.Message, Certificate, sender);
			Logger.Log("Enveloped message:");
			Logger.Log(enveloped, true);
			if (!Envelope.Decrypt(enveloped, Certificate, Key).SequenceEqual(containerAdapter.Message))
				throw new Java.Lang.Exception("The decrypted message differs.");
			Logger.Log("Decrypted message is the original one.");
		});
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/TransportEnvelopedCMSExample")]
	public class TransportEnvelopedCMSExample : EnvelopedCMSExample
	{
		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V")]
		public TransportEnvelopedCMSExample(ContainerAdapter adapter) : base(adapter, true)
		{
		}
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType")]
	public sealed class CAType
	{
		[JavaMember("ca15.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;")]
		public static readonly CAType Ca15 = new CAType();

		[JavaMember("ca20.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;")]
		public static readonly CAType Ca20 = new CAType();

		[JavaMember("msCA.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;")]
		public static readonly CAType MsCA = new CAType();

		[JavaMember("selfSigned.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;")]
		public static readonly CAType SelfSigned = new CAType();
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/GenKeyPairExample")]
	public class GenKeyPairExample : SignData
	{
		readonly CAType caType;

		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;Landroid/content/Context;)V")]
		public GenKeyPairExample(ContainerAdapter adapter, CAType caType, Android.Content.Context context) : base(adapter, false)
		{
			this.caType = caType;
		}

		/// <summary>
		/// Makes the adapter's client container in the key store: a new key pair of its provider
		/// type with a self-signed certificate. The CAs that issue certificates are not reachable.
		/// </summary>
		public override void GetResult() => Example.Run(() => {
			if (caType != CAType.SelfSigned)
				throw new Java.Lang.Exception("The certification authority is not reachable.");
			var gost = containerAdapter.ProviderType?.Gost ?? throw new Java.Lang.Exception("Unknown provider type.");
			KeyContainer.Create(Path.Combine(KeyContainer.Store, containerAdapter.ClientAlias), containerAdapter.ClientAlias, containerAdapter.ClientPassword, gost);
			Logger.Log("Key pair generated in container " + containerAdapter.ClientAlias);
		});
	}

	/// <summary>
	/// The examples that no served package does with GOST (TLS, XML signing) and the installation
	/// of the test CA's trusted certificate, which the stand-in does not have: they say so and fail.
	/// </summary>
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/TLSExample")]
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/TLSSimpleExample")]
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/XMLSignVerifyExample")]
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/XMLDSigRISignVerifyExample")]
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/XAdESSignVerifyExample")]
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/XAdESBESSignVerifyExample")]
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/XAdESXLT1SignVerifyExample")]
	[JavaClass("ru/NortaVio/ACSPClientApp/client/example/InstallCAdESTestTrustCertExample")]
	public class UnavailableExample
	{
		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V")]
		public UnavailableExample(ContainerAdapter adapter)
		{
		}

		[JavaMember("<init>.(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Ljava/lang/Integer;)V")]
		public UnavailableExample(ContainerAdapter adapter, object type)
		{
		}

		[JavaMember("isAlreadyInstalled.()Z")]
		public bool IsAlreadyInstalled() => false;

		[JavaMember("getResult.()V")]
		public void GetResult() => Example.Run(() => throw new Java.Lang.Exception("Not available in this provider."));
	}
}
