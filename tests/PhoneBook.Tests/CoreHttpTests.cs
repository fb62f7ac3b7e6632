/*
 * Drives the curl-backed HTTP client against an in-process LocalServer. A GET and a POST are
 * echoed back, proving which method, path, body and user agent were sent. A request to an unused
 * port must end in a CurlTLSException with a non-OK curl code. The documents GraphQL client is
 * checked for the query and variables it posts, and for how it turns a data reply into folders and
 * an errors reply into an exception.
 */
using System.Net;
using System.Net.Http;
using PhoneBook.Core;
using PhoneBook.Core.Private;
using Xunit;

namespace PhoneBook.Tests;

public class CoreHttpTests
{
    [Fact]
    public async Task CurlClientGetsAndPostsToLocalServer()
    {
        // The handler answers 201 with the request's method, path, body and user agent joined by
        // spaces, so the reply shows exactly what the client sent.
        var (listener, prefix) = LocalServer.Start((request, body) =>
            (201, $"{request.HttpMethod} {request.Url.AbsolutePath} {body} {request.UserAgent}"));
        using var _ = listener;
        HttpHelper.CreateCurlHttpClientFunc = () => new HttpClientCurlTLS(true);
        HttpHelper.UserAgent = "PhoneBookTest/1";
        using var client = HttpHelper.CreateNewHttpClientCurlTLS();
        client.BaseAddress = new Uri(prefix);

        using var get = await client.GetAsync("api/ping");
        Assert.Equal(HttpStatusCode.Created, get.StatusCode);
        // A GET has no body, which leaves two spaces between the path and the user agent.
        Assert.Equal("GET /api/ping  PhoneBookTest/1", await get.Content.ReadAsStringAsync());

        using var post = await client.PostAsync("api/echo", new StringContent("привет"), CancellationToken.None);
        Assert.Equal("POST /api/echo привет PhoneBookTest/1", await post.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task CurlClientReportsUnreachableServerAsCurlError()
    {
        using var client = new HttpClientCurlTLS(true);
        // Nothing in the test listens on this port, so the GET cannot connect and the client must
        // throw rather than return a response.
        int port = LocalServer.FreePort();
        var e = await Assert.ThrowsAsync<PhoneBook.Core.Utility.CurlTLSException>(() => client.GetAsync($"http://127.0.0.1:{port}/"));
        Assert.NotEqual(PhoneBook.Core.Utility.BaseCurlTLS.CURLcode.CURLE_OK, e.CurlCode);
    }

    [Fact]
    public async Task DocumentsSynchronizationPostsGraphQlAndReadsDataOrErrors()
    {
        string posted = null;
        var (listener, prefix) = LocalServer.Start((request, body) =>
        {
            posted = body;
            // The reply depends on the posted variables: parentId p1 gets one folder, and anything
            // else gets a GraphQL reply with null data and one error.
            return body.Contains("\"parentId\":\"p1\"")
                ? (200, "{\"data\":{\"folderList\":{\"list\":[{\"id\":\"f1\",\"name\":\"Входящие\",\"counters\":{\"all\":3,\"new\":1}}]}}}")
                : (200, "{\"data\":null,\"errors\":[{\"message\":\"Папка не найдена\"}]}");
        });
        using var _ = listener;
        HttpHelper.CreateCurlHttpClientFunc = () => new HttpClientCurlTLS(true);
        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        var synchronization = new DocumentsSynchronization(prefix, "graphql");

        var folders = await synchronization.GetFolders("p1");

        var request = Newtonsoft.Json.Linq.JObject.Parse(posted);
        Assert.Contains("fragment FolderListFragment on FolderList", (string)request["query"]);
        Assert.Equal("p1", (string)request["variables"]["parentId"]);
        var folder = Assert.Single(folders.List);
        // counters.all becomes Count and counters.new becomes Badge, so the folder reads
        // (Входящие, 3, 1).
        Assert.Equal(("Входящие", 3, 1), (folder.Name, folder.Count, folder.Badge));
        // The p2 request gets the error reply, and its message becomes the message of the thrown
        // exception.
        var e = await Assert.ThrowsAsync<Exception>(() => synchronization.GetFolders("p2"));
        Assert.Equal("Папка не найдена", e.Message);
    }
}
