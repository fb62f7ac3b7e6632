// Stand-in for the Java side of the SDK's signer (ru/NortaVio/ACSPClientApp/MySigner and
// SignNative) and its licence. Key containers live in the key store (KeyContainer), beside which the
// alias of the container last loaded is kept; the licence check stays in force: the stand-in holds
// no licence and refuses every key.
using Android.Content;
using Java.Interop;
using Java.Util;
using Org.BouncyCastle.X509;

namespace ACSPClientApp
{
	[JavaClass("ru/NortaVio/ACSPClientApp/MySigner")]
	public abstract class MySigner
	{
		[JavaMember("context.Landroid/content/Context;")]
		protected Context context;

		X509Certificate certificate;

		/// <summary>The alias of the container last loaded, kept beside the key store's containers so that it stays loaded at the next start.</summary>
		static string LoadedFile => Path.Combine(KeyContainer.Store, "..", "loaded.alias");

		protected MySigner(Context context)
		{
			this.context = context;
			var alias = File.Exists(LoadedFile) ? File.ReadAllText(LoadedFile) : null;
			if (KeyContainer.Aliases().Contains(alias))
				certificate = KeyContainer.Certificate(alias);
		}

		[JavaMember("getAliases.()Ljava/util/Enumeration;")]
		public JavaEnumeration GetAliases() => new JavaEnumeration(KeyContainer.Aliases());

		[JavaMember("loadCert.(Ljava/lang/String;)V")]
		public void LoadCert(string containerAlias)
		{
			certificate = KeyContainer.Certificate(containerAlias);
			File.WriteAllText(LoadedFile, containerAlias);
		}

		[JavaMember("getCertificate.()Ljava/security/cert/X509Certificate;")]
		public JavaCertificate GetCertificate() => certificate == null ? null : new JavaCertificate(certificate);

		[JavaMember("ResetCertificate.()V")]
		public void ResetCertificate()
		{
			certificate = null;
			File.Delete(LoadedFile);
		}

		[JavaMember("deleteCert.(Ljava/lang/String;)V")]
		public void DeleteCert(string containerAlias) => KeyContainer.Delete(containerAlias);

		[JavaMember("deleteCerts.()V")]
		public void DeleteCerts()
		{
			foreach (var alias in KeyContainer.Aliases().ToList())
				KeyContainer.Delete(alias);
		}

		/// <summary>Signs with a container whose key has no password of its own.</summary>
		[JavaMember("CMSSignData.(Ljava/lang/String;[BZZZ)[B")]
		public byte[] CMSSignData(string containerAlias, byte[] data, bool detached, bool isExternalDigest, bool addSignCertV2) =>
			Cms.Sign(KeyContainer.PrivateKey(containerAlias, null), KeyContainer.Certificate(containerAlias), data, detached, true, isExternalDigest, addSignCertV2);

		[JavaMember("getLicence.()Lru/NortaVio/ACSPClientApp/LicenseInfo;")]
		public LicenseInfo GetLicence() => new LicenseInfo();

		/// <summary>The stand-in holds no licence and takes none: every key is refused.</summary>
		[JavaMember("setLicense.(Ljava/lang/String;)Z")]
		public bool SetLicense(string newLicense) => false;
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/SignNative")]
	public class SignNative : MySigner
	{
		[JavaMember("<init>.(Landroid/content/Context;)V")]
		public SignNative(Context context) : base(context)
		{
		}

		/// <summary>Copies a container folder into the key store; its alias, or null when the folder holds no container.</summary>
		[JavaMember("importContainer.(Ljava/lang/String;)Ljava/lang/String;")]
		public string ImportContainer(string containerPath) => KeyContainer.Import(containerPath);
	}

	/// <summary>No licence is installed in the stand-in.</summary>
	[JavaClass("ru/NortaVio/ACSPClientApp/LicenseInfo")]
	public class LicenseInfo
	{
		[JavaMember("getSerialNumber.()Ljava/lang/String;")]
		public string GetSerialNumber() => null;

		[JavaMember("isValid.()Z")]
		public bool IsValid() => false;
	}
}
