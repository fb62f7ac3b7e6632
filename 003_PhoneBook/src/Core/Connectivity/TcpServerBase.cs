/*
 * Abstract server description whose HttpUrl joins Ip and Port, and is null whenever IsRunning is
 * false.
 */
namespace PhoneBook.Core.Connectivity
{
    public abstract class TcpServerBase
    {
        public abstract string Ip { get; }

        public string HttpUrl { get => IsRunning ? $"http://{Ip}:{Port}" : null; }

        public abstract int Port { get; protected set; }

        public abstract bool IsRunning { get; protected set; }
    }
}
