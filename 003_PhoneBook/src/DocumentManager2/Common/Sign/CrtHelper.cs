namespace DocumentManager2.Common.Sign
{
    public static class CrtHelper
    {
        /// <summary>
        /// The validity period of the certificate in use, as shown to the user; empty when there is
        /// no certificate.
        /// </summary>
        public static string PeriodOfValidity
        {
            get
            {
                var info = SignNative.Instance.SpecialCertInfo;
                if (info == null)
                    return string.Empty;
                return $"Сертификат действителен с {info.NotBefore:dd.MM.yyyy} по {info.NotAfter:dd.MM.yyyy}";
            }
        }
    }
}
