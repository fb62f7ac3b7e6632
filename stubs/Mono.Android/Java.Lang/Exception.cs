// Stand-in for Java.Lang.Throwable and Java.Lang.Exception: a Java exception as a .NET exception.
using Android.Runtime;

namespace Java.Lang
{
	/// <summary>
	/// Unlike Mono.Android's, this Throwable holds no Java object or handle.
	/// </summary>
	[Register("java/lang/Throwable", DoNotGenerateAcw = true)]
	public class Throwable : System.Exception
	{
		public Throwable()
		{
		}

		public Throwable(string message) : base(message)
		{
		}

		public Throwable(string message, System.Exception cause) : base(message, cause)
		{
		}
	}

	[Register("java/lang/Exception", DoNotGenerateAcw = true)]
	public class Exception : Throwable
	{
		public Exception()
		{
		}

		public Exception(string message) : base(message)
		{
		}

		public Exception(string message, System.Exception cause) : base(message, cause)
		{
		}
	}
}
