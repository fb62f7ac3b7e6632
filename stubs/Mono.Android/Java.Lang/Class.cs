// Stand-in for Java.Lang.Class: a Java class, here the managed type it stands for.
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed class Class : Object
	{
		Class(Type type)
		{
			Type = type;
		}

		public Type Type { get; }

		public string Name => Type.FullName;

		public string SimpleName => Type.Name;

		public static Class FromType(Type type) => new Class(type);

		public bool IsInstance(Object obj) => Type.IsInstanceOfType(obj);
		public bool IsInstance(Android.Runtime.IJavaObject obj) => Type.IsInstanceOfType(obj);

		public override bool Equals(object obj) => obj is Class other && other.Type == Type;

		public override int GetHashCode() => Type.GetHashCode();
	}
}
