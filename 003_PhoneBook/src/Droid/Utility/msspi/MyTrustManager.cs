/*
 * Trust manager that forwards every client and server certificate check, and the accepted-issuers
 * query, to the platform's default X509 trust manager. That manager is created on first use and
 * shared by all instances.
 */
using System;
using Android.Runtime;
using Java.Security.Cert;
using Javax.Net.Ssl;

namespace PhoneBook.Droid.Utility.msspi
{
    class MyTrustManager : Java.Lang.Object, IX509TrustManager
    {
        private static readonly Lazy<IX509TrustManager> platformTrustManager =
            new Lazy<IX509TrustManager>(CreatePlatformTrustManager);

        private static IX509TrustManager CreatePlatformTrustManager()
        {
            var factory = TrustManagerFactory.GetInstance(TrustManagerFactory.DefaultAlgorithm);
            // A null key store makes the factory use the system's default trusted certificates.
            factory.Init((Java.Security.KeyStore)null);
            var x509Class = Java.Lang.Class.FromType(typeof(IX509TrustManager));
            // The factory may return several managers. The first one that implements
            // X509TrustManager is used, and an exception is thrown if none does.
            foreach (var tm in factory.GetTrustManagers())
            {
                if (x509Class.IsInstance(tm))
                {
                    return tm.JavaCast<IX509TrustManager>();
                }
            }

            throw new Java.Lang.IllegalStateException("No X509TrustManager available");
        }

        public void CheckClientTrusted(X509Certificate[] chain, string authType)
        {
            platformTrustManager.Value.CheckClientTrusted(chain, authType);
        }

        public void CheckServerTrusted(X509Certificate[] chain, string authType)
        {
            platformTrustManager.Value.CheckServerTrusted(chain, authType);
        }

        public X509Certificate[] GetAcceptedIssuers()
        {
            return platformTrustManager.Value.GetAcceptedIssuers();
        }
    }
}
