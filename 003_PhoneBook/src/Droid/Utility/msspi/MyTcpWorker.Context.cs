using Java.Security;
using Javax.Net.Ssl;
using RU.NortaVio.ACSPClientApp.Util;

namespace PhoneBook.Droid.Utility.msspi
{
    public partial class MyTcpWorker
    {
        /// <summary>
        /// The TLS context of the secure connection: the client key is the key container's (in the
        /// signing kit's key store), read with its password (a wrong password throws
        /// UnrecoverableKeyException); the server is checked by MyTrustManager.
        /// </summary>
        private static SSLContext CreateSSLContext(string containerName, char[] containerPassword)
        {
            var keyStore = KeyStore.GetInstance(KeyStoreType.CurrentType());
            keyStore.Load(null, null);
            keyStore.GetKey(containerName, containerPassword);

            var keyManagerFactory = KeyManagerFactory.GetInstance(KeyManagerFactory.DefaultAlgorithm);
            keyManagerFactory.Init(keyStore, containerPassword);

            var context = SSLContext.GetInstance("TLS");
            context.Init(keyManagerFactory.GetKeyManagers(), new ITrustManager[] { new MyTrustManager() }, null);
            return context;
        }
    }
}
