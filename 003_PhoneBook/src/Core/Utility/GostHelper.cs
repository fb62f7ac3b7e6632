using System;
using System.Threading.Tasks;

namespace PhoneBook.Core.Utility
{
    public static class GostHelper
    {
        /// <summary>
        /// Whether the host answers over the app's GOST TLS connection; when it does not, why.
        /// </summary>
        public static async Task<(bool, string)> CheckConnection(string url)
        {
            try
            {
                using var client = HttpHelper.CreateNewHttpClientCurlTLS();
                using var response = await client.GetAsync(url);
                return (true, string.Empty);
            }
            catch (Exception e)
            {
                return (false, e.Message);
            }
        }
    }
}
