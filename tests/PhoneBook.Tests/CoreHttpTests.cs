using System.Net;
using System.Net.Http;
using PhoneBook.Core;
using Xunit;

namespace PhoneBook.Tests;

public class CoreHttpTests
{
    [Fact]
    public async Task CurlClientGetsAndPostsToLocalServer()
    {
        var (listener, prefix) = LocalServer.Start((request, body) =>
            (201, $"{request.HttpMethod} {request.Url.AbsolutePath} {body} {request.UserAgent}"));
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
        int port = LocalServer.FreePort();
        var e = await Assert.ThrowsAsync<PhoneBook.Core.Utility.CurlTLSException>(() => client.GetAsync($"http://127.0.0.1:{port}/"));
        Assert.NotEqual(PhoneBook.Core.Utility.BaseCurlTLS.CURLcode.CURLE_OK, e.CurlCode);
    }
}
