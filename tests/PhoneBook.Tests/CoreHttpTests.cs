using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using PhoneBook.Core;
using Xunit;

namespace PhoneBook.Tests;

public class CoreHttpTests
{
    /// <summary>
    /// A server on 127.0.0.1 answering "METHOD path body user-agent" with status 201.
    /// </summary>
    static (HttpListener, string) StartServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        string prefix = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(prefix);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} {body} {context.Request.UserAgent}");
                context.Response.StatusCode = 201;
                context.Response.OutputStream.Write(answer);
                context.Response.Close();
            }
        });
        return (listener, prefix);
    }

    [Fact]
    public async Task CurlClientGetsAndPostsToLocalServer()
    {
        var (listener, prefix) = StartServer();
        using var _ = listener;
        HttpHelper.CreateCurlHttpClientFunc = () => new HttpClientCurlTLS(true);
        HttpHelper.UserAgent = "PhoneBookTest/1";
        using var client = HttpHelper.CreateNewHttpClientCurlTLS();
        client.BaseAddress = new Uri(prefix);

        using var get = await client.GetAsync("api/ping");
        Assert.Equal(HttpStatusCode.Created, get.StatusCode);
        Assert.Equal("GET /api/ping  PhoneBookTest/1", await get.Content.ReadAsStringAsync());

        using var post = await client.PostAsync("api/echo", new StringContent("привет"), CancellationToken.None);
        Assert.Equal("POST /api/echo привет PhoneBookTest/1", await post.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task CurlClientReportsUnreachableServerAsCurlError()
    {
        using var client = new HttpClientCurlTLS(true);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var e = await Assert.ThrowsAsync<PhoneBook.Core.Utility.CurlTLSException>(() => client.GetAsync($"http://127.0.0.1:{port}/"));
        Assert.NotEqual(PhoneBook.Core.Utility.BaseCurlTLS.CURLcode.CURLE_OK, e.CurlCode);
    }
}
