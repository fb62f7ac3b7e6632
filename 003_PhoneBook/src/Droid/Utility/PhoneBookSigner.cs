/*
 * Signs a string with the key container named by containerAlias and returns the signature as
 * Base64.
 */
using System;
using System.Text;
using DocumentManager2.Common.Sign;
using Utility;

namespace PhoneBook.Droid.Utility
{
    public static class PhoneBookSigner
    {
        private static string LogTag => "PhoneBookSigner";
        private static SignNative SignNative => SignNative.Instance;

        public static void Sign(string containerAlias, string contents, bool isExternalDigest, out string sign)
        {
            // A precomputed digest arrives as a hex string and is signed as raw bytes. Any other
            // text is signed as its code page 1251 bytes.
            byte[] msg = isExternalDigest ? contents.GetBytesFromHexString() : Encoding.GetEncoding(1251).GetBytes(contents);
            SignNative.SignFile(containerAlias, msg, isExternalDigest, out byte[] signature);
            sign = Convert.ToBase64String(signature);
        }
    }
}
