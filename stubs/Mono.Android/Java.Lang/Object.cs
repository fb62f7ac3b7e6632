// Stand-in for Java.Lang.Object: the managed peer of an object on the Java side (see
// Java.Interop.JniHandles). A peer made in C# with no Java-side class behind it stands for itself.
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Object", DoNotGenerateAcw = true)]
	public class Object : IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

		public IntPtr Handle { get; private set; }

		public JniObjectReference PeerReference => new JniObjectReference(Handle);

		public virtual JniPeerMembers JniPeerMembers => _members;

		protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected virtual Type ThresholdType => typeof(Object);

		public Object()
		{
			SetHandle(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle != IntPtr.Zero)
				SetHandle(handle, transfer);
		}

		/// <summary>Binds this peer to a Java object; with no handle the peer stands for itself.</summary>
		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			Handle = value != IntPtr.Zero ? value : JniHandles.Of(this);
			JniHandles.SetPeer(Handle, this);
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class =>
			(T)GetObject(handle, transfer, typeof(T));

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class =>
			GetObject<T>(handle, transfer);

		/// <summary>
		/// The peer of a Java object as the given type: the peer already bound to it, the object
		/// itself when it is one, or a new peer (an interface's through its invoker).
		/// </summary>
		public static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
		{
			if (handle == IntPtr.Zero)
				return null;
			var peer = JniHandles.GetPeer(handle);
			if (peer != null && type.IsInstanceOfType(peer))
				return peer;
			var java = JniHandles.Get(handle);
			if (type.IsInstanceOfType(java))
				return java;
			var concrete = type;
			if (type.IsInterface || type.IsAbstract) {
				var connector = (type.GetCustomAttributes(typeof(RegisterAttribute), false).FirstOrDefault() as RegisterAttribute)?.Connector;
				concrete = (string.IsNullOrEmpty(connector) ? null : type.Assembly.GetType(connector.Split(',')[0].Trim()))
					?? type.Assembly.GetType(type.FullName + "Invoker")
					?? throw new InvalidCastException($"No invoker for {type.FullName}.");
			}
			var created = (Object)Activator.CreateInstance(concrete, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
				null, new object[] { handle, transfer }, null);
			return created;
		}

		/// <summary>What the Java side holds for a managed value: a peer's Java object, else the value.</summary>
		public static object ToJava(object value) => value is Object peer ? JniHandles.Get(peer.Handle) : value;

		/// <summary>A Java-side value as the managed type T.</summary>
		public static T FromJava<T>(object java)
		{
			if (java == null || java is T)
				return (T)java;
			if (typeof(IJavaObject).IsAssignableFrom(typeof(T)) || typeof(T).IsInterface)
				return (T)GetObject(JniHandles.Of(java), JniHandleOwnership.DoNotTransfer, typeof(T));
			return (T)Convert.ChangeType(java, typeof(T));
		}

		public static implicit operator Object(string value) => value == null ? null : new String(value);
		public static implicit operator Object(bool value) => Boolean.ValueOf(value);
		public static implicit operator Object(int value) => new Integer(value);
		public static implicit operator Object(long value) => new Long(value);
		public static implicit operator Object(float value) => new Float(value);
		public static implicit operator Object(double value) => new Double(value);
		public static explicit operator string(Object value) => value?.ToString();
		public static explicit operator bool(Object value) => ((Boolean)value).BooleanValue();
		public static explicit operator int(Object value) => (int)Number.ValueOf(value);
		public static explicit operator long(Object value) => (long)Number.ValueOf(value);
		public static explicit operator float(Object value) => (float)Number.ValueOf(value);
		public static explicit operator double(Object value) => Number.ValueOf(value);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public override string ToString()
		{
			var java = Handle == IntPtr.Zero ? null : JniHandles.Get(Handle);
			return java == null || ReferenceEquals(java, this) ? base.ToString() : java.ToString();
		}
	}
}
