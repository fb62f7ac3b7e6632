// Stands in for Mono.Android's Java.Net.UnknownHostException (java.net.UnknownHostException).
namespace Java.Net
{
	public class UnknownHostException : System.Exception
	{
		public UnknownHostException(string message) : base(message)
		{
		}
	}
}
