/*
 * Structs laid out like the CryptoAPI certificate structures of the same shape, used to read
 * certificate data through native pointers; CertContext points to a CertInfo, which embeds the
 * blob, algorithm and public-key structs.
 */
using System;
using System.Runtime.InteropServices;

namespace DocumentManager2.Common.Sign
{
    public struct CryptObjidBlob
    {
        public int cbData;
        /// <summary>
        /// Points to cbData unmanaged bytes and is not owned by the struct.
        /// </summary>
        public nint pbData;
    }

    public struct CryptAlgorithmIdentifier
    {
        /// <summary>
        /// Marshalled as a pointer to an ANSI string, so the struct is not blittable and must be
        /// copied with marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string pszObjId;
        public CryptObjidBlob Parameters;
    }

    public struct CryptBitBlob
    {
        public uint cbData;
        public nint pbData;
        /// <summary>
        /// Number of unused bits in the last byte of the bit string.
        /// </summary>
        public uint cUnusedBits;
    }

    public struct CertPublicKeyInfo
    {
        public CryptAlgorithmIdentifier Algorithm;
        public CryptBitBlob PublicKey;
    }

    public struct CertInfo
    {
        public uint dwVersion;
        public CryptObjidBlob SerialNumber;
        public CryptAlgorithmIdentifier SignatureAlgorithm;
        public CryptObjidBlob Issuer;
        /// <summary>
        /// Raw 64-bit time values; converting them to dates is left to the reader.
        /// </summary>
        public long NotBefore;
        public long NotAfter;
        /// <summary>
        /// cbSubject and Subject are a length and pointer pair with the same layout as the blob
        /// used for Issuer.
        /// </summary>
        public uint cbSubject;
        public nint Subject;

        public CertPublicKeyInfo SubjectPublicKeyInfo;
        public CryptBitBlob IssuerUniqueId;
        public CryptBitBlob SubjectUniqueId;
        public uint cExtension;
        /// <summary>
        /// Points to cExtension extension entries.
        /// </summary>
        public nint rgExtension;
    }

    public struct CertContext
    {
        public uint dwCertEncodingType;     
        public nint pbCertEncoded;
        public uint cbCertEncoded;
        public nint pCertInfo;
        public nint hCertStore;
    };
}
