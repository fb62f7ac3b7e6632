using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace DocumentManager2.Common.Sign
{
    /// <summary>
    /// The app's signer over the provider's SignNative: one instance for the app, key containers
    /// by alias, the certificate of the container in use, signing and the provider's licence.
    /// </summary>
    public class SignNative : RU.NortaVio.ACSPClientApp.SignNative
    {
        private static SignNative instance;

        /// <summary>
        /// Created on first use with the application's context.
        /// </summary>
        public static SignNative Instance => instance ??= new SignNative(Android.App.Application.Context);

        private SignNative(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Whether the key store holds a container with this alias; an empty alias is never there.
        /// </summary>
        public static bool ContainsAlias(string alias)
        {
            if (string.IsNullOrEmpty(alias))
                return false;
            var aliases = Instance.Aliases;
            while (aliases.HasMoreElements)
            {
                if (aliases.NextElement().ToString() == alias)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Makes the container with this alias the one in use: its certificate becomes Certificate.
        /// </summary>
        public void InitCert(string alias)
        {
            LoadCert(alias);
        }

        public bool HasCert => Certificate != null;

        /// <summary>
        /// Subject, issuer and validity of the certificate in use; null when there is none.
        /// </summary>
        public MyCertInfo SpecialCertInfo
        {
            get
            {
                var certificate = Certificate;
                if (certificate == null)
                    return null;
                var x509 = new X509Certificate2(certificate.GetEncoded());
                return new MyCertInfo(x509.Subject, x509.Issuer, x509.NotBefore, x509.NotAfter);
            }
        }

        /// <summary>
        /// A detached CMS signature (CAdES-BES, with the signing certificate attribute) of the data
        /// with the container's key; with an external digest the data is the hash to sign.
        /// </summary>
        public void SignFile(string containerAlias, byte[] data, bool isExternalDigest, out byte[] signature)
        {
            signature = CMSSignData(containerAlias, data, true, isExternalDigest, true);
        }

        /// <summary>
        /// Null when the provider's licence is in force and only problems are asked for; otherwise
        /// the text that tells the state of the licence.
        /// </summary>
        public string CheckLicense(bool onlyProblems)
        {
            var licence = Licence;
            if (licence == null || !licence.IsValid)
                return "Лицензия СКЗИ не установлена или недействительна";
            return onlyProblems ? null : $"Лицензия СКЗИ действительна, серийный номер {licence.SerialNumber}";
        }

        /// <summary>
        /// The form of a licence key as it is typed: five groups of five letters or digits joined
        /// by '-'. Only the form is checked here; the provider decides whether a key is accepted.
        /// </summary>
        public static class NortaVioLicenseHelper
        {
            private const int GroupLength = 5;
            private const int GroupCount = 5;
            private const char Delimiter = '-';

            /// <summary>
            /// Whether the text holds a full key's worth of letters and digits.
            /// </summary>
            public static bool IsLicense(string text)
            {
                return text != null && text.Count(char.IsLetterOrDigit) == GroupLength * GroupCount;
            }

            /// <summary>
            /// Keeps the letters and digits (at most a full key's worth), upper-cased, with a
            /// delimiter after each full group but the last.
            /// </summary>
            public static string FormatLicense(string text)
            {
                var symbols = text.Where(char.IsLetterOrDigit).Take(GroupLength * GroupCount).Select(char.ToUpperInvariant).ToArray();
                var groups = Enumerable.Range(0, (symbols.Length + GroupLength - 1) / GroupLength)
                    .Select(i => new string(symbols.Skip(i * GroupLength).Take(GroupLength).ToArray()));
                return string.Join(Delimiter, groups);
            }

            public static IEnumerable<int> FindDelimiters(string formattedLicense)
            {
                for (int i = 0; i < formattedLicense.Length; i++)
                {
                    if (formattedLicense[i] == Delimiter)
                        yield return i;
                }
            }
        }
    }
}
