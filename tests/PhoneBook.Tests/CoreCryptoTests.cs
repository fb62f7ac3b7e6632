/*
 * Loads the GOST engine and has it generate a GOST R 34.10-2012 key. It then builds a certificate
 * request from that key and saves it to a file. Finally it reads the PEM back with .NET to check
 * the subject and the key's algorithm.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PhoneBook.Core.Utility;
using Xunit;

namespace PhoneBook.Tests;

public class CoreCryptoTests
{
    [Fact]
    public void GostEngineMakesKeyAndSignedCertificateRequest()
    {
        GostEngine.ENGINE_load_gost();
        IntPtr engine = OpenSSL.ENGINE_by_id("gost");
        Assert.NotEqual(IntPtr.Zero, engine);

        Assert.True(OpenSSL.GenerateGost2012Key(engine, out byte[] key));
        IntPtr request = OpenSSL.generate_cert_req(key, key.Length, "RU", "Москва", "Москва", "", "Иванов Иван");
        Assert.NotEqual(IntPtr.Zero, request);
        string path = Path.Combine(TestHome.Path, "my.csr");
        Assert.Equal(1, OpenSSL.save_cert_req(request, path));

        var csr = CertificateRequest.LoadSigningRequestPem(File.ReadAllText(path), HashAlgorithmName.SHA256, CertificateRequestLoadOptions.SkipSignatureValidation);
        // Names print in reverse order, so CN comes first and C=RU last, and the empty argument
        // adds no component.
        Assert.Equal("CN=Иванов Иван, L=Москва, S=Москва, C=RU", csr.SubjectName.Name);
        // GOST R 34.10-2012 with 256-bit key.
        Assert.Equal("1.2.643.7.1.1.1.1", csr.PublicKey.Oid.Value);
    }
}
