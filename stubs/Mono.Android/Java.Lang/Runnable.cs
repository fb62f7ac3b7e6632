// Stand-in for Java.Lang.IRunnable and Java.Lang.Runnable.
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/Runnable", DoNotGenerateAcw = true)]
	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	[Register("java/lang/Runnable", DoNotGenerateAcw = true)]
	public sealed class Runnable : Object, IRunnable
	{
		readonly Action handler;

		public Runnable(Action handler)
		{
			this.handler = handler;
		}

		public void Run() => handler();
	}
}
