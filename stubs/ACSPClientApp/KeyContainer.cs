// Stand-in for the SDK's key containers: a container is a folder of files in the app's storage,
// "name.key" (its name, which is its alias), "primary.key" (the private key, PKCS#8 encrypted with
// the container's password) and "certificate.cer" (its certificate, DER).
using System.Text;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace ACSPClientApp
{
	public static class KeyContainer
	{
		const string NameFile = "name.key";
		const string KeyFile = "primary.key";
		const string CertificateFile = "certificate.cer";

		/// <summary>The key store: the containers' folder in the app's storage.</summary>
		public static string Store => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ACSPClientApp", "keys");

		/// <summary>Writes a new container with a fresh key pair and a self-signed certificate into a folder.</summary>
		public static void Create(string folder, string name, char[] password, Gost gost)
		{
			var keyPair = gost.GenerateKeyPair();
			Write(folder, name, password, keyPair.Private, gost.SelfSignedCertificate(name, keyPair));
		}

		public static void Write(string folder, string name, char[] password, AsymmetricKeyParameter key, X509Certificate certificate)
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, NameFile), name, Encoding.UTF8);
			var salt = new byte[16];
			new SecureRandom().NextBytes(salt);
			File.WriteAllBytes(Path.Combine(folder, KeyFile), EncryptedPrivateKeyInfoFactory.CreateEncryptedPrivateKeyInfo(
				"PBEWITHSHAAND3-KEYTRIPLEDES-CBC", password ?? Array.Empty<char>(), salt, 2048, key).GetEncoded());
			File.WriteAllBytes(Path.Combine(folder, CertificateFile), certificate.GetEncoded());
		}

		/// <summary>The name a container folder's key file holds, or null when it holds none.</summary>
		public static string ReadName(string folder)
		{
			var file = Path.Combine(folder, NameFile);
			return File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8).Trim() : null;
		}

		public static IEnumerable<string> Aliases() =>
			Directory.Exists(Store) ? Directory.GetDirectories(Store).Select(ReadName).Where(n => !string.IsNullOrEmpty(n)).OrderBy(n => n) : Enumerable.Empty<string>();

		static string Folder(string alias)
		{
			var folder = Path.Combine(Store, alias);
			return File.Exists(Path.Combine(folder, KeyFile)) ? folder : throw new Java.Lang.Exception($"Key container \"{alias}\" not found.");
		}

		/// <summary>Copies a container folder into the store; its alias, or null when the folder holds no container.</summary>
		public static string Import(string folder)
		{
			var name = ReadName(folder);
			if (string.IsNullOrEmpty(name) || !File.Exists(Path.Combine(folder, KeyFile)) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				return null;
			var target = Path.Combine(Store, name);
			Directory.CreateDirectory(target);
			foreach (var file in Directory.GetFiles(folder))
				File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
			return name;
		}

		public static X509Certificate Certificate(string alias)
		{
			var file = Path.Combine(Folder(alias), CertificateFile);
			return File.Exists(file) ? new X509CertificateParser().ReadCertificate(File.ReadAllBytes(file)) : null;
		}

		public static AsymmetricKeyParameter PrivateKey(string alias, char[] password)
		{
			try {
				var info = EncryptedPrivateKeyInfo.GetInstance(File.ReadAllBytes(Path.Combine(Folder(alias), KeyFile)));
				return PrivateKeyFactory.DecryptKey(password ?? Array.Empty<char>(), info);
			} catch (Exception e) when (e is not Java.Lang.Exception) {
				throw new Java.Lang.Exception($"Wrong password of key container \"{alias}\".", e);
			}
		}

		public static void Delete(string alias)
		{
			var folder = Path.Combine(Store, alias);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}
}
