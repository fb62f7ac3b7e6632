// Stand-in for java.util.concurrent's executors and atomics that the app uses.
using Android.Runtime;

namespace Java.Util.Concurrent
{
	[Register("java/util/concurrent/ExecutorService", DoNotGenerateAcw = true)]
	public interface IExecutorService : IExecutor
	{
		void Shutdown();
	}

	[Register("java/util/concurrent/Executors", DoNotGenerateAcw = true)]
	public static class Executors
	{
		public static IExecutorService NewSingleThreadExecutor() => new SingleThreadExecutor();

		/// <summary>
		/// Commands run in order, each after the last, but on thread-pool threads rather than on
		/// one dedicated thread as in Java.
		/// </summary>
		sealed class SingleThreadExecutor : Java.Lang.Object, IExecutorService
		{
			Task last = Task.CompletedTask;
			readonly object gate = new();

			public void Execute(Java.Lang.IRunnable command)
			{
				lock (gate)
					last = last.ContinueWith(_ => command.Run(), TaskScheduler.Default);
			}

			/// <summary>
			/// Does nothing here: commands executed afterwards still run, where Java's executor
			/// would reject them.
			/// </summary>
			public void Shutdown()
			{
			}
		}
	}
}

namespace Java.Util.Concurrent.Atomic
{
	[Register("java/util/concurrent/atomic/AtomicBoolean", DoNotGenerateAcw = true)]
	public class AtomicBoolean : Java.Lang.Object
	{
		int value;
		public AtomicBoolean() { }
		public AtomicBoolean(bool initialValue) { value = initialValue ? 1 : 0; }
		public bool Get() => Volatile.Read(ref value) != 0;
		public void Set(bool newValue) => Volatile.Write(ref value, newValue ? 1 : 0);
		public bool GetAndSet(bool newValue) => Interlocked.Exchange(ref value, newValue ? 1 : 0) != 0;
		public bool CompareAndSet(bool expect, bool update) => Interlocked.CompareExchange(ref value, update ? 1 : 0, expect ? 1 : 0) == (expect ? 1 : 0);
	}

	[Register("java/util/concurrent/atomic/AtomicInteger", DoNotGenerateAcw = true)]
	public class AtomicInteger : Java.Lang.Object
	{
		int value;
		public AtomicInteger() { }
		public AtomicInteger(int initialValue) { value = initialValue; }
		public int Get() => Volatile.Read(ref value);
		public void Set(int newValue) => Volatile.Write(ref value, newValue);
		public int IncrementAndGet() => Interlocked.Increment(ref value);
		public int DecrementAndGet() => Interlocked.Decrement(ref value);
		public int GetAndIncrement() => Interlocked.Increment(ref value) - 1;
		public int GetAndSet(int newValue) => Interlocked.Exchange(ref value, newValue);
		public int AddAndGet(int delta) => Interlocked.Add(ref value, delta);
		public bool CompareAndSet(int expect, int update) => Interlocked.CompareExchange(ref value, update, expect) == expect;
	}

	[Register("java/util/concurrent/atomic/AtomicLong", DoNotGenerateAcw = true)]
	public class AtomicLong : Java.Lang.Object
	{
		long value;
		public AtomicLong() { }
		public AtomicLong(long initialValue) { value = initialValue; }
		public long Get() => Interlocked.Read(ref value);
		public void Set(long newValue) => Interlocked.Exchange(ref value, newValue);
		public long IncrementAndGet() => Interlocked.Increment(ref value);
		public long GetAndSet(long newValue) => Interlocked.Exchange(ref value, newValue);
		public long AddAndGet(long delta) => Interlocked.Add(ref value, delta);
		public bool CompareAndSet(long expect, long update) => Interlocked.CompareExchange(ref value, update, expect) == expect;
	}
}
