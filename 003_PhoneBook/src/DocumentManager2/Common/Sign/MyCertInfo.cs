using System;

namespace DocumentManager2.Common.Sign
{
    /// <summary>
    /// Who a certificate was issued to and by, and its validity period (local time).
    /// </summary>
    public class MyCertInfo
    {
        public string Subject { get; }
        public string Issuer { get; }
        public DateTime NotBefore { get; }
        public DateTime NotAfter { get; }

        public MyCertInfo(string subject, string issuer, DateTime notBefore, DateTime notAfter)
        {
            Subject = subject;
            Issuer = issuer;
            NotBefore = notBefore;
            NotAfter = notAfter;
        }
    }
}
