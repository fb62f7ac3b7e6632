/*
 * Android side of the authentication container import: one lazily created instance checks the
 * signing library's license and reports whether the authentication certificate expires soon enough
 * to need renewal, while renewal itself goes through the base class.
 */
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Extensions;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using DocumentManager2.Common.Sign;
using PhoneBook.Core;
using Utility.Logger;

namespace PhoneBook.Droid.Utility;

public class AuthContainerImporter : BaseAuthContainerImporter
{
    private static AuthContainerImporter instance;
    public static AuthContainerImporter Instance => instance ?? (instance = new AuthContainerImporter());

    private DataManager DataManager => DataManager.Instance;
    private string LogTag => nameof(AuthContainerImporter);

    private AuthContainerImporter() { }

    public override void CheckLicense()
    {
        // A non-empty text from the library means the check failed, and that text becomes the
        // exception message.
        var errorText = SignNative.Instance.CheckLicense(true);
        if (!string.IsNullOrEmpty(errorText))
            throw new Exception(errorText);
    }

    public override bool IsCertProlongationRequired()
    {
        // Renewal is due when expiry is under ten days away: a NotAfter five days ahead gives
        // true, fifteen days ahead gives false.
        bool needToProlong(DateTime notAfterDt) => notAfterDt < DateTime.Now.AddDays(10);

        if (DataManager.UseCsr)
        {
            if (File.Exists(DataManager.CrtPath)
                && needToProlong(new X509Certificate2(DataManager.CrtPath).NotAfter))
                return true;
        }
        else if (DataManager.HasAuthCert)
        {
            try
            {
                // Points the shared signing instance at the auth container so that Certificate
                // yields the auth certificate; any failure is logged and the method returns false.
                SignNative.Instance.InitCert(Settings.Instance.AuthCryptoContainerAlias);
                if (needToProlong(new X509Certificate2(SignNative.Instance.Certificate.GetEncoded()).NotAfter))
                    return true;
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());
            }
            finally
            {
                // Runs on every path, including the early return, so later signing uses the sign
                // container again.
                SignNative.Instance.InitCert(Settings.Instance.SignCryptoContainerAlias);
            }
        }
        return false;
    }

    public Task ProlongCert(QrAuthReply qrAuthReply)
        => ProlongCert(qrAuthReply, true, null);
}
