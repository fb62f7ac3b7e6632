// Stand-in for the JVM's reference tables: a handle stands for one object on the "Java side".
// What stands on the Java side is a C# object: a string, an array, a List<object> for
// java.util.List, an instance of a Java-side class written in stubs/ ([JavaClass]), or a managed
// peer itself when no Java-side class stands behind it (an app's own Activity, a listener).
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Java.Interop
{
	public static class JniHandles
	{
		static long next = 0x1000;
		static readonly ConcurrentDictionary<IntPtr, object> objects = new();
		static readonly ConditionalWeakTable<object, object> handles = new();
		static readonly ConcurrentDictionary<IntPtr, Java.Lang.Object> peers = new();

		/// <summary>
		/// The handle of an object; the same object always gets the same handle, null gets zero.
		/// </summary>
		public static IntPtr Of(object value)
		{
			if (value == null)
				return IntPtr.Zero;
			if (value is Java.Lang.Object peer && peer.Handle != IntPtr.Zero)
				return peer.Handle;
			var handle = (IntPtr)handles.GetValue(value, v => {
				var h = (IntPtr)Interlocked.Add(ref next, 8);
				objects[h] = v;
				return h;
			});
			return handle;
		}

		public static object Get(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return null;
			return objects.TryGetValue(handle, out var value) ? value : throw new ArgumentException($"Invalid JNI handle 0x{handle:x}.");
		}

		internal static Java.Lang.Object GetPeer(IntPtr handle) => peers.TryGetValue(handle, out var peer) ? peer : null;

		internal static void SetPeer(IntPtr handle, Java.Lang.Object peer) => peers[handle] = peer;
	}
}
