// Stand-in for Android.OS.Handler: posts work to its looper.
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/Handler", DoNotGenerateAcw = true)]
	public class Handler : Java.Lang.Object
	{
		public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper)
		{
		}

		public Handler(Looper looper)
		{
			Looper = looper;
		}

		/// <summary>
		/// Drops the callback, unlike Android, where it handles this handler's messages.
		/// </summary>
		public Handler(Action<Message> handler) : this()
		{
		}

		public Looper Looper { get; }

		public bool Post(Action action)
		{
			Looper.Enqueue(action, 0, this);
			return true;
		}

		public bool Post(Java.Lang.IRunnable runnable) => PostDelayed(runnable, 0);

		public bool PostDelayed(Action action, long delayMillis)
		{
			Looper.Enqueue(action, delayMillis, this);
			return true;
		}

		public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis)
		{
			Looper.Enqueue(runnable.Run, delayMillis, (this, runnable));
			return true;
		}

		public void RemoveCallbacks(Java.Lang.IRunnable runnable) =>
			Looper.Remove((w, t) => t is ValueTuple<Handler, Java.Lang.IRunnable> p && p.Item1 == this && p.Item2 == runnable);

		public void RemoveCallbacks(Action action) => Looper.Remove((w, t) => w == action && t == this);

		/// <summary>
		/// Ignores the token and removes everything; Android does so only for a null token.
		/// </summary>
		public void RemoveCallbacksAndMessages(Java.Lang.Object token) =>
			Looper.Remove((w, t) => t == this || (t is ValueTuple<Handler, Java.Lang.IRunnable> p && p.Item1 == this));
	}

	[Register("android/os/Message", DoNotGenerateAcw = true)]
	public sealed class Message : Java.Lang.Object
	{
		public int What { get; set; }
		public Java.Lang.Object Obj { get; set; }
	}
}
