/*
 * Exercises the signing SDK against a throwaway key container: the constructor writes it into a
 * temporary folder under a random alias, tests import or generate keys under that alias, and
 * Dispose removes the certificate and the folder. Examples report through the EditText and
 * TextView from StartLog, and the tests read their Text for the digest, the signer and an OK or
 * Failed status.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Android.Widget;
using DocumentManager2.Common.Sign;
using PhoneBook.Droid.Utility.msspi;
using RU.NortaVio.ACSPClientApp.Client.Example;
using RU.NortaVio.ACSPClientApp.Util;
using Xunit;
using KeyContainer = ACSPClientApp.KeyContainer;
using Gost = ACSPClientApp.Gost;

namespace PhoneBook.Tests;

/// <summary>
/// The signing SDK through the app's SignNative and 001's examples: key containers, GOST hashing,
/// CMS signing and verifying, and the licence check.
/// </summary>
public class SigningTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own alias and folder and none
    /// sees another's certificate.
    /// </summary>
    readonly string alias = "test-" + Guid.NewGuid().ToString("N")[..8];
    readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public SigningTests()
    {
        // A key container as a user brings it: a GOST R 34.10-2012 key without password and its certificate.
        KeyContainer.Create(folder, alias, null, Gost.R2012Short);
    }

    public void Dispose()
    {
        // Runs after every test, including those that never imported the container.
        SignNative.Instance.DeleteCert(alias);
        Directory.Delete(folder, true);
    }

    static (EditText log, TextView status) StartLog()
    {
        var log = new EditText(null);
        var status = new TextView(null);
        Logger.Init(null, log, status);
        return (log, status);
    }

    [Fact]
    public void ImportedContainerIsFoundAndItsCertificateLoads()
    {
        // An empty folder holds no container, so import yields null, and the non-recursive delete
        // then succeeds.
        var empty = Directory.CreateTempSubdirectory().FullName;
        Assert.Null(SignNative.Instance.ImportContainer(empty));
        Directory.Delete(empty);

        // The constructor only wrote files, so the alias is known only after import, and InitCert
        // must come before HasCert and SpecialCertInfo are read.
        Assert.False(SignNative.ContainsAlias(alias));
        Assert.Equal(alias, SignNative.Instance.ImportContainer(folder));
        Assert.True(SignNative.ContainsAlias(alias));
        SignNative.Instance.InitCert(alias);
        Assert.True(SignNative.Instance.HasCert);
        Assert.Equal("CN=" + alias, SignNative.Instance.SpecialCertInfo.Subject);
    }

    [Fact]
    public void HashExampleLogsGostR3411_2012Digest()
    {
        var (log, status) = StartLog();
        var adapter = new ContainerAdapter(null, AlgorithmSelector.DefaultProviderType.Pt2012Short, null, null);
        // The message and its 256-bit hash from GOST R 34.11-2012, example 1.
        adapter.SetMessage(Encoding.ASCII.GetBytes("012345678901234567890123456789012345678901234567890123456789012"));
        new HashExample(adapter).GetResult();
        Assert.Contains("9D151EEFD8590B89DAA6BA6CB74AF9275DD051026BB149A452FD84E5E57B5500", log.Text);
        Assert.Equal("OK", status.Text);
    }

    [Fact]
    public void SignatureOfSignerVerifiesAndAlteredOneDoesNot()
    {
        SignNative.Instance.ImportContainer(folder);
        var signature = SignNative.Instance.CMSSignData(alias, Encoding.UTF8.GetBytes("Документ"), false, false, true);
        var (log, status) = StartLog();
        var adapter = new ContainerAdapter(null, AlgorithmSelector.DefaultProviderType.Pt2012Short, null, null);
        adapter.SetMessage(signature);
        new VerifyExample(adapter).GetResult();
        Assert.Equal("OK", status.Text);
        Assert.Contains("CN=" + alias, log.Text);

        // The signature value is at the end of the SignedData.
        signature[^5] ^= 1;
        // Flipping the low bit of the fifth byte from the end alters the signature value, so the
        // same verification now fails.
        adapter.SetMessage(signature);
        new VerifyExample(adapter).GetResult();
        Assert.Equal("Failed", status.Text);
    }

    [Fact]
    public void GeneratedContainerEnvelopesAndOpensMessage()
    {
        var (log, status) = StartLog();
        // The self-signed key pair is generated under the test's alias, so Dispose deletes its
        // certificate too.
        var adapter = new ContainerAdapter(null, AlgorithmSelector.DefaultProviderType.Pt2012Long, alias, "1234".ToCharArray());
        new GenKeyPairExample(adapter, RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType.SelfSigned, null).GetResult();
        Assert.True(SignNative.ContainsAlias(alias));
        new TransportEnvelopedCMSExample(adapter).GetResult();
        Assert.Equal("OK", status.Text);
        Assert.Contains("Decrypted message is the original one.", log.Text);
    }

    [Fact]
    public void SecureConnectionRefusesTheContainersWrongPassword()
    {
        // A container with a password, beside the test's own.
        KeyContainer.Create(Path.Combine(folder, "pw"), alias + "-pw", "secret".ToCharArray(), Gost.R2012Short);
        SignNative.Instance.ImportContainer(Path.Combine(folder, "pw"));
        // Code page 1251, used below to decode the reply, needs this provider on .NET.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // Port 0 picks a free port, and connecting first lets AcceptTcpClient return at once with
        // the queued connection.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var app = new TcpClient();
        app.Connect((IPEndPoint)listener.LocalEndpoint);
        using var worker = listener.AcceptTcpClient();

        // Nothing is written to the worker before the client reads, so the test relies on the
        // constructor alone sending the error.
        new MyTcpWorker(worker.GetStream(), "127.0.0.1", alias + "-pw", "wrong".ToCharArray());
        var reply = new byte[1024];
        Assert.EndsWith("Неправильный пароль контейнера", Encoding.GetEncoding(1251).GetString(reply, 0, app.GetStream().Read(reply)));
        listener.Stop();
    }

    [Fact]
    public void LicenceIsMissingAndEnteredKeyIsRefused()
    {
        // A non-empty text from CheckLicense is taken as no licence being installed.
        Assert.False(string.IsNullOrEmpty(SignNative.Instance.CheckLicense(true)));
        Assert.False(SignNative.Instance.SetLicense("test"));
    }
}
