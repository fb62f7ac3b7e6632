namespace PhoneBook.Droid.Modules.CSPImportOTA;
/// <summary>
/// The JSON header line of one QR code of a series: how many codes the series has, this code's
/// number (from 1) and the lowercase hex MD5 of the Base64 data that follows the header.
/// </summary>
public class QrSignatureModel
{
    public int Count { get; set; }
    public int Number { get; set; }
    public string MD5Sum { get; set; }
}
