// Stand-in for javax.net.ssl's trust managers: the device's default X509 trust manager checks a
// chain against the trust store of this machine (its CA bundle), through .NET's chain building.
using System.Security.Cryptography.X509Certificates;
using Android.Runtime;

namespace Javax.Net.Ssl
{
	[Register("javax/net/ssl/TrustManager", DoNotGenerateAcw = true)]
	public interface ITrustManager : IJavaObject
	{
	}

	[Register("javax/net/ssl/X509TrustManager", DoNotGenerateAcw = true)]
	public interface IX509TrustManager : ITrustManager
	{
		void CheckClientTrusted(Java.Security.Cert.X509Certificate[] chain, string authType);
		void CheckServerTrusted(Java.Security.Cert.X509Certificate[] chain, string authType);
		Java.Security.Cert.X509Certificate[] GetAcceptedIssuers();
	}

	[Register("javax/net/ssl/TrustManagerFactory", DoNotGenerateAcw = true)]
	public class TrustManagerFactory : Java.Lang.Object
	{
		public static string DefaultAlgorithm => "PKIX";

		public static TrustManagerFactory GetInstance(string algorithm) => new TrustManagerFactory();

		/// <summary>Only the platform's own trust store (a null key store) is known here.</summary>
		public void Init(Java.Security.KeyStore ks)
		{
		}

		public ITrustManager[] GetTrustManagers() => new ITrustManager[] { new SystemTrustManager() };

		sealed class SystemTrustManager : Java.Lang.Object, IX509TrustManager
		{
			public void CheckClientTrusted(Java.Security.Cert.X509Certificate[] chain, string authType) => Check(chain);

			public void CheckServerTrusted(Java.Security.Cert.X509Certificate[] chain, string authType) => Check(chain);

			public Java.Security.Cert.X509Certificate[] GetAcceptedIssuers() => new Java.Security.Cert.X509Certificate[0];

			static void Check(Java.Security.Cert.X509Certificate[] chain)
			{
				if (chain == null || chain.Length == 0)
					throw new Java.Security.Cert.CertificateException("Empty certificate chain");
				using var leaf = X509CertificateLoader.LoadCertificate(chain[0].GetEncoded());
				using var builder = new X509Chain();
				builder.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				foreach (var cert in chain.Skip(1))
					builder.ChainPolicy.ExtraStore.Add(X509CertificateLoader.LoadCertificate(cert.GetEncoded()));
				if (!builder.Build(leaf))
					throw new Java.Security.Cert.CertificateException("Trust anchor for certification path not found: " +
						string.Join("; ", builder.ChainStatus.Select(s => s.StatusInformation.Trim())));
			}
		}
	}
}

namespace Java.Security.Cert
{
	[Register("java/security/cert/CertificateException", DoNotGenerateAcw = true)]
	public class CertificateException : Java.Security.GeneralSecurityException
	{
		public CertificateException() { }
		public CertificateException(string message) : base(message) { }
	}
}

namespace Java.Security
{
	[Register("java/security/GeneralSecurityException", DoNotGenerateAcw = true)]
	public class GeneralSecurityException : Java.Lang.Exception
	{
		public GeneralSecurityException() { }
		public GeneralSecurityException(string message) : base(message) { }
	}
}

namespace Java.Security
{
	/// <summary>
	/// The device's key stores: a provider's (the signing SDK's) by its type; the device's own
	/// holds no keys.
	/// </summary>
	[Register("java/security/KeyStore", DoNotGenerateAcw = true)]
	public class KeyStore : Java.Lang.Object
	{
		static readonly Dictionary<string, Func<string, char[], IKey>> providers = new();
		readonly Func<string, char[], IKey> getKey;

		KeyStore(Func<string, char[], IKey> getKey) => this.getKey = getKey;

		public static string DefaultType => "BKS";

		/// <summary>
		/// A provider's store type: its keys by alias and password (null: no key has the alias).
		/// </summary>
		public static void AddProvider(string type, Func<string, char[], IKey> getKey)
		{
			lock (providers)
				providers[type] = getKey;
		}

		public static KeyStore GetInstance(string type)
		{
			lock (providers)
				return new KeyStore(providers.GetValueOrDefault(type));
		}

		public void Load(System.IO.Stream stream, char[] password)
		{
		}

		/// <summary>
		/// Null: no key has the alias; a wrong password throws UnrecoverableKeyException.
		/// </summary>
		public IKey GetKey(string alias, char[] password) => getKey?.Invoke(alias, password);
	}

	[Register("java/security/UnrecoverableKeyException", DoNotGenerateAcw = true)]
	public class UnrecoverableKeyException : GeneralSecurityException
	{
		public UnrecoverableKeyException() { }
		public UnrecoverableKeyException(string message) : base(message) { }
	}
}
