// Stand-in for the SDK's key store type (ru/NortaVio/ACSPClientApp/util/KeyStoreType): its store
// of key containers, which java.security's KeyStore opens by that type.
using Java.Interop;
using Java.Security;

namespace ACSPClientApp
{
	[JavaClass("ru/NortaVio/ACSPClientApp/util/KeyStoreType")]
	public static class KeyStoreType
	{
		const string HDImageStore = "HDImageStore";

		static KeyStoreType() => KeyStore.AddProvider(HDImageStore, GetKey);

		[JavaMember("currentType.()Ljava/lang/String;")]
		public static string CurrentType() => HDImageStore;

		/// <summary>A container's key by its alias; a wrong password is an unrecoverable key.</summary>
		static IKey GetKey(string alias, char[] password)
		{
			if (!KeyContainer.Aliases().Contains(alias))
				return null;
			try {
				return new ContainerKey(KeyContainer.PrivateKey(alias, password));
			} catch (Java.Lang.Exception e) {
				throw new UnrecoverableKeyException(e.Message);
			}
		}

		class ContainerKey : Java.Lang.Object, IPrivateKey
		{
			public Org.BouncyCastle.Crypto.AsymmetricKeyParameter Key { get; }

			public ContainerKey(Org.BouncyCastle.Crypto.AsymmetricKeyParameter key) => Key = key;
		}
	}
}
