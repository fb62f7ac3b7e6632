// Stand-in for Android.Runtime.JNIEnv: JNI calls answered from the stand-in's handle table.
using System.Reflection;
using Java.Interop;

namespace Android.Runtime
{
	public static class JNIEnv
	{
		/// <summary>
		/// Slot 0 holds a default entry, so no method id handed out is IntPtr.Zero.
		/// </summary>
		static readonly List<(string name, string signature)> methodIds = new() { default };

		public static IntPtr NewString(string text) => JniHandles.Of(text);

		public static string GetString(IntPtr handle, JniHandleOwnership transfer) => (string)JniHandles.Get(handle);

		public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

		/// <summary>
		/// Does nothing in this stub; on Android it releases the local reference.
		/// </summary>
		public static void DeleteLocalRef(IntPtr handle)
		{
		}

		/// <summary>
		/// Gives back the same handle, where Android makes a new global reference.
		/// </summary>
		public static IntPtr NewGlobalRef(IntPtr handle) => handle;

		public static void DeleteGlobalRef(IntPtr handle)
		{
		}

		public static IntPtr GetObjectClass(IntPtr handle) => JniHandles.Of(JavaClassObject.For(JavaClasses.NameOf(JniHandles.Get(handle))));

		public static string GetClassNameFromInstance(IntPtr handle) => JavaClasses.NameOf(JniHandles.Get(handle)).Replace('/', '.');

		public static bool IsInstanceOf(IntPtr handle, IntPtr classHandle) =>
			JavaClasses.IsInstance(JniHandles.Get(handle), ((JavaClassObject)JniHandles.Get(classHandle)).Name);

		/// <summary>
		/// Every call adds an entry, even for a name and signature seen before, and nothing checks
		/// that the method exists; Android looks it up and throws if it is missing.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr classHandle, string name, string signature)
		{
			lock (methodIds) {
				methodIds.Add((name, signature));
				return methodIds.Count - 1;
			}
		}

		static unsafe object Call(IntPtr handle, IntPtr methodId, JValue* args)
		{
			var (name, signature) = methodIds[(int)methodId];
			var target = JniHandles.Get(handle);
			return JavaClasses.Invoke(JavaClasses.NameOf(target), target, name + "." + signature, (JniArgumentValue*)args);
		}

		public static unsafe void CallVoidMethod(IntPtr handle, IntPtr methodId) => Call(handle, methodId, null);
		public static unsafe void CallVoidMethod(IntPtr handle, IntPtr methodId, JValue* args) => Call(handle, methodId, args);
		public static unsafe bool CallBooleanMethod(IntPtr handle, IntPtr methodId) => (bool)Call(handle, methodId, null);
		public static unsafe bool CallBooleanMethod(IntPtr handle, IntPtr methodId, JValue* args) => (bool)Call(handle, methodId, args);

		/// <summary>
		/// A new Java array holding a copy of the elements; peers are put in as their Java objects,
		/// in an array of the Java-side class that stands for the element type.
		/// </summary>
		public static IntPtr NewArray<T>(T[] array)
		{
			if (array == null)
				return IntPtr.Zero;
			if (!typeof(IJavaObject).IsAssignableFrom(typeof(T)))
				return JniHandles.Of(array.Clone());
			var name = typeof(T).GetCustomAttribute<RegisterAttribute>(false)?.Name;
			var java = Array.CreateInstance((name == null ? null : JavaClasses.Find(name)) ?? typeof(object), array.Length);
			for (int i = 0; i < array.Length; i++)
				java.SetValue(Java.Lang.Object.ToJava(array[i]), i);
			return JniHandles.Of(java);
		}

		/// <summary>A managed copy of a Java array; Java objects come out as peers of the element type.</summary>
		public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType)
		{
			if (JniHandles.Get(handle) is not Array java)
				return null;
			var copy = Array.CreateInstance(elementType, java.Length);
			if (typeof(IJavaObject).IsAssignableFrom(elementType) || elementType.IsInterface)
				for (int i = 0; i < java.Length; i++)
					copy.SetValue(Java.Lang.Object.GetObject(JniHandles.Of(java.GetValue(i)), JniHandleOwnership.DoNotTransfer, elementType), i);
			else
				Array.Copy(java, copy, java.Length);
			return copy;
		}

		public static void CopyArray<T>(IntPtr source, T[] destination)
		{
			var java = (Array)JniHandles.Get(source);
			Array.Copy(java, destination, Math.Min(java.Length, destination.Length));
		}

		public static void CopyArray<T>(T[] source, IntPtr destination)
		{
			var java = (Array)JniHandles.Get(destination);
			Array.Copy(source, java, Math.Min(java.Length, source.Length));
		}
	}

	/// <summary>A JNI argument slot, as Android.Runtime names it.</summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public struct JValue
	{
		readonly JniArgumentValue value;
		public JValue(int v) => value = new JniArgumentValue(v);
		public JValue(bool v) => value = new JniArgumentValue(v);
		public JValue(IntPtr v) => value = new JniArgumentValue(v);
	}
}
