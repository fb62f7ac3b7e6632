// Stand-in for Android.OS.Looper and its message queue: work posted to a looper runs in order, on
// the thread that pumps it (the stand-in device's main thread for the main looper).
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/Looper", DoNotGenerateAcw = true)]
	public sealed class Looper : Java.Lang.Object
	{
		static Looper main;
		[ThreadStatic] static Looper current;

		readonly object gate = new object();
		readonly List<(long due, long seq, Action work, object token)> queue = new();
		long seq;

		Looper(Thread thread)
		{
			Thread = thread;
		}

		public Thread Thread { get; private set; }

		public bool IsCurrentThread => Thread == System.Threading.Thread.CurrentThread;

		public static Looper MainLooper => main;

		public static Looper MyLooper() => current;

		/// <summary>
		/// Makes the calling thread the main thread. A process has one main looper: a device started
		/// again in the same process (a test run) gets it back, emptied, so that what the app keeps
		/// for the process (DataManager's context) still reaches the main thread.
		/// </summary>
		public static void PrepareMainLooper()
		{
			if (main == null) {
				main = new Looper(System.Threading.Thread.CurrentThread);
			} else {
				lock (main.gate)
					main.queue.Clear();
				main.Thread = System.Threading.Thread.CurrentThread;
			}
			current = main;
		}

		internal static long Now => Environment.TickCount64;

		internal void Enqueue(Action work, long delayMillis = 0, object token = null)
		{
			lock (gate) {
				queue.Add((Now + Math.Max(0, delayMillis), seq++, work, token));
				queue.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
				Monitor.PulseAll(gate);
			}
		}

		internal void Remove(Func<Action, object, bool> match)
		{
			lock (gate)
				queue.RemoveAll(m => match(m.work, m.token));
		}

		internal bool Has(Func<Action, object, bool> match)
		{
			lock (gate)
				return queue.Exists(m => match(m.work, m.token));
		}

		/// <summary>
		/// Runs the posted work on this thread until nothing is due: work due within
		/// <paramref name="waitMillis"/> is waited for, and a quiet spell of
		/// <paramref name="settleMillis"/> ends the run.
		/// </summary>
		public void RunUntilIdle(int settleMillis = 100, int waitMillis = 2000)
		{
			long quietSince = Now;
			while (true) {
				Action work = null;
				lock (gate) {
					if (queue.Count > 0 && queue[0].due <= Now) {
						work = queue[0].work;
						queue.RemoveAt(0);
					} else {
						long next = queue.Count > 0 ? queue[0].due : long.MaxValue;
						long quietEnd = quietSince + settleMillis;
						if (next - Now <= waitMillis && next != long.MaxValue) {
							Monitor.Wait(gate, (int)Math.Max(1, next - Now));
							continue;
						}
						if (Now >= quietEnd)
							return;
						Monitor.Wait(gate, (int)Math.Max(1, quietEnd - Now));
						continue;
					}
				}
				work();
				quietSince = Now;
			}
		}
	}

	/// <summary>Runs async continuations of the main thread on the main looper, in order.</summary>
	public sealed class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Looper looper;

		public LooperSynchronizationContext(Looper looper)
		{
			this.looper = looper;
		}

		public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(() => d(state));

		public override void Send(SendOrPostCallback d, object state)
		{
			if (looper.IsCurrentThread) {
				d(state);
				return;
			}
			using var done = new ManualResetEventSlim();
			looper.Enqueue(() => { try { d(state); } finally { done.Set(); } });
			done.Wait();
		}

		public override SynchronizationContext CreateCopy() => this;
	}
}
