using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PhoneBook.Tests;

/// <summary>
/// A server on 127.0.0.1 at a free port; answer gets the request and its body and gives the status
/// and the text to send back.
/// </summary>
static class LocalServer
{
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static (HttpListener Listener, string Prefix) Start(Func<HttpListenerRequest, string, (int, string)> answer)
    {
        var listener = new HttpListener();
        string prefix = $"http://127.0.0.1:{FreePort()}/";
        listener.Prefixes.Add(prefix);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var (status, text) = answer(context.Request, body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(text));
                context.Response.Close();
            }
        });
        return (listener, prefix);
    }
}
