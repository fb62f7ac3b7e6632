// Stand-in for Java.Lang.Integer: the peer of a java.lang.Integer, which the Java side holds as a
// boxed int (as it holds a java.lang.String as a string).
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed partial class Integer : Object
	{
		public Integer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public int IntValue() => (int)JniHandles.Get(Handle);
	}
}
