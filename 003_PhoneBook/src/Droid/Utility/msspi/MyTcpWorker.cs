/*
 * Relays bytes between a local stream and a TLS connection to a server on port 443. On first use
 * the constructor builds a process-wide SSL context from a key container name and password. It
 * then opens the TLS socket, checks the server's host name, and starts two background loops: one
 * copies server data into the local stream, the other copies local data to the server. Setup
 * failures are reported to the local side as a short HTTP response. Either loop closes both ends
 * when its side ends or fails, which also makes the other loop stop.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Android.Runtime;
using Java.Security.Cert;
using Javax.Net.Ssl;
using Utility.Logger;
using CertificateFactory = Java.Security.Cert.CertificateFactory;

namespace PhoneBook.Droid.Utility.msspi
{
    public partial class MyTcpWorker
    {
        /// <summary>
        /// Size of each read chunk, in both directions.
        /// </summary>
        private const int readBufferSize = 8192;
        /// <summary>
        /// Shared by all instances. It is built by the first constructor call and reused, with
        /// those credentials, until DisposeSSLContext clears it.
        /// </summary>
        private static SSLContext sslContext = null;
        private Java.Net.Socket socket;
        private readonly NetworkStream nwStream;

        void CloseStreamWithHttpMessage(string msg)
        {
            // The error text is sent as an ordinary HTTP response body so the local client can
            // read it. Windows-1251 writes one byte per character, so msg.Length equals the body's
            // byte count.
            string response = $"HTTP/1.1 200\nContent-Length: {msg.Length}\nConnection: Close\n\n{msg}";
            var bytes = encoding.GetBytes(response);
            nwStream.Write(bytes, 0, bytes.Length);
        }

        private readonly Encoding encoding = Encoding.GetEncoding(1251);

        public MyTcpWorker(NetworkStream nwStream, string serverAddress, string containerName, char[] containerPassword)
        {
            this.nwStream = nwStream;
            if (sslContext == null)
            {
                try
                {
                    sslContext = CreateSSLContext(containerName, containerPassword);
                    // This context's socket factory also becomes the default for every
                    // HttpsURLConnection in the process.
                    HttpsURLConnection.DefaultSSLSocketFactory = sslContext.SocketFactory;
                }
                catch (Java.Security.UnrecoverableKeyException)
                {
                    // A wrong container password surfaces as UnrecoverableKeyException. The local
                    // client gets an error message, and no server connection is opened.
                    CloseStreamWithHttpMessage("Неправильный пароль контейнера");
                    return;
                }
            }

            socket = sslContext.SocketFactory.CreateSocket(serverAddress, 443);
            var sslSocket = socket.JavaCast<SSLSocket>();
            // The handshake runs up front so the session exists for the host name check below.
            sslSocket.StartHandshake();
            // The server certificate in the completed session is matched against the requested
            // host name; on mismatch the client is told and both ends are closed.
            if (!HttpsURLConnection.DefaultHostnameVerifier.Verify(serverAddress, sslSocket.Session))
            {
                CloseStreamWithHttpMessage("Сертификат сервера не соответствует имени узла");
                CloseSafe();
                return;
            }
            ListenFromSocket();
            ListenStreamThread();
        }

        public static MemoryStream GenerateStreamFromString(string value)
        {
            // A null value yields an empty stream.
            return new MemoryStream(Encoding.UTF8.GetBytes(value ?? ""));
        }

        public static void DisposeSSLContext()
        {
            sslContext?.Dispose();
            // Clearing the field makes the next constructor build a new context, for example with
            // a different password.
            sslContext = null;
        }

        void ListenFromSocket()
        {
            var readBuffer = new byte[readBufferSize];
            int bytesRead;
            Task.Run(async () =>
            {
                while (true)
                {
                    try
                    {
                        bytesRead = await Read(socket.InputStream, ref readBuffer);
                    }
                    catch (Exception ex)
                    {
                        Log(ex.ToString());
                        CloseSafe();
                        break;
                    }

                    // A read of 0 bytes means the server closed the connection.
                    if (bytesRead == 0)
                    {
                        Log("Read 0 bytes, closing socket...");
                        //client disconnected
                        CloseSafe();
                        break;
                    }

                    var message = encoding.GetString(readBuffer, 0, readBuffer.Length);
                    Log(message);
                    // Only the bytes actually read are forwarded.
                    nwStream.Write(readBuffer, 0, bytesRead);
                }
            });
        }

        void ListenStreamThread()
        {
            var readBuffer = new byte[readBufferSize];
            int bytesRead;
            Task.Run(async () =>
            {
                while (true)
                {
                    try
                    {
                        bytesRead = await Read(nwStream, ref readBuffer);
                    }
                    catch (Exception ex)
                    {
                        Log(ex.ToString());
                        CloseSafe();
                        break;
                    }

                    if (bytesRead == 0)
                    {
                        Log("Read 0 bytes, closing socket...");
                        CloseSafe();
                        break;
                    }

                    // The chunk is decoded for logging and encoded again with the same code page
                    // before it is written to the socket.
                    var message = encoding.GetString(readBuffer, 0, bytesRead);
                    Log($"Sending to socket:\n{message}");
                    await Write(socket.OutputStream, encoding.GetBytes(message));
                }
            });
        }

        void Log(string msg)
        {
        }

        void CloseSafe()
        {
            try
            {
                // Each close has its own try, so a failure closing the local stream still lets the
                // socket close; both loops can call this.
                nwStream.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            try
            {
                socket.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        Task Write(Stream stream, byte[] buffer)
        {
            var result = stream.BeginWrite(buffer, 0, buffer.Length, null, null);
            // Turns the Begin/End write pair into a Task that completes when EndWrite returns.
            return Task.Factory.FromAsync(result, stream.EndWrite);
        }

        Task<int> Read(Stream stream, ref byte[] buffer)
        {
            var asyncResult = stream.BeginRead(buffer, 0, buffer.Length, null, null);
            // The Task's result is the number of bytes read, which is 0 at end of stream.
            return Task<int>.Factory.FromAsync(asyncResult, stream.EndRead);
        }
    }
}
