/*
 * Runs a loopback TCP listener and hands each accepted connection to a MyTcpWorker, along with the
 * configured server address, container alias and password. Start launches the accept loop and
 * polls until the loop marks the server running, the loop ends, or the timeout passes. Stop clears
 * that flag, stops the listener and disposes the worker's shared SSL context. One instance is
 * shared through Instance.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PhoneBook.Core.Connectivity;
using PhoneBook.Core.Utility;
using Utility;
using Utility.Logger;


namespace PhoneBook.Droid.Utility.msspi
{
    public class TcpServer : TcpServerBase
    {
        private TcpListener listener = null;
        private static TcpServer instance = null;


        private string LogTag => nameof(TcpServer);
        public override bool IsRunning { get; protected set; } = false;
        public override string Ip => "127.0.0.1";
        public override int Port { get; protected set; }
        public string ServerAddress { get; set; }
        public string ContainerAlias { get; set; }
        public char[] ContainerPassword { get; set; }


        TcpServer()
        {
        }

        async Task AcceptTcpClientThread()
        {
            try
            {
                var ipAddress = IPAddress.Parse(Ip);

                listener = new TcpListener(ipAddress, Port);
                listener.Start();
                // With Port at 0 the OS picks a free port, and reading the bound endpoint back
                // stores the real one; on a restart the stored port is reused.
                Port = ((IPEndPoint)listener.Server.LocalEndPoint).Port;

                LogManager.LogTrace(LogTag, $"Listening on {ipAddress}:{Port}...");

                // Set only after the listener is bound, because Start polls this flag.
                IsRunning = true;

                while (true)
                {
                    var client = await AcceptTcpClient(listener).ConfigureAwait(continueOnCapturedContext: false);

                    LogManager.LogTrace(LogTag, $"Accepted new client");

                    try
                    {
                        // The worker is not stored; if its constructor throws, nothing else owns
                        // the client, so it is closed here.
                        new MyTcpWorker(client.GetStream(), ServerAddress, ContainerAlias, ContainerPassword);
                    }
                    catch (Exception ex)
                    {
                        LogManager.LogError(LogTag, $"in new {nameof(MyTcpWorker)}(): {ex}");
                        client.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, $"{nameof(AcceptTcpClientThread)}: {ex}");
                // Any failure outside a single client's setup, once the server was running and was
                // not stopped by Stop(), tears the server down and starts it again, waiting with no
                // time limit.
                if (!IsRunning)
                    return;
                Stop();
                Start(int.MaxValue).DoNotAwait();
            }
        }

        Task<TcpClient> AcceptTcpClient(TcpListener tcpListener)
        {
            var task = tcpListener.BeginAcceptTcpClient(null, null);
            // Wraps the Begin/End accept pair in a Task; once Stop stops the listener, the pending
            // accept throws into the catch below.
            return Task.Factory.FromAsync(task, tcpListener.EndAcceptTcpClient);
        }


        // Start TCP Server
        public async Task<bool> Start(int waitTimeout = int.MaxValue)
        {
            if (IsRunning)
                return true;

            // The loop runs synchronously up to its first pending accept, so a bind failure
            // completes this task before polling starts.
            var acceptTask = AcceptTcpClientThread();

            // For example, Start(500) returns false if the server is not running after about 500
            // ms.
            var timeoutTask = waitTimeout != int.MaxValue
                ? Task.Delay(waitTimeout)
                : null;

            while (!IsRunning)
            {
                await Task.Delay(15);

                if (acceptTask.IsCompleted || ((timeoutTask?.IsCompleted) ?? false))
                    return false;
            }

            return true;
        }

        // Stop TCP Server
        public void Stop()
        {
            // Cleared before stopping the listener, so the accept loop's resulting exception
            // returns instead of restarting.
            IsRunning = false;

            if (listener != null)
                listener.Stop();

            MyTcpWorker.DisposeSSLContext();
        }


        public static TcpServer Instance
        {
            get
            {
                if (instance == null)
                    instance = new TcpServer();

                return instance;
            }
        }
    }
}
