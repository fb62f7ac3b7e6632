// Stand-in for Java.Interop's JniObjectReference: a handle into the stand-in's handle table.
namespace Java.Interop
{
	public struct JniObjectReference
	{
		public IntPtr Handle { get; }

		public bool IsValid => Handle != IntPtr.Zero;

		public JniObjectReference(IntPtr handle)
		{
			Handle = handle;
		}
	}

	public interface IJavaPeerable : IDisposable
	{
		JniObjectReference PeerReference { get; }
		JniPeerMembers JniPeerMembers { get; }
	}
}
