// Stand-in for Java.Lang.Enum: the managed peer of a Java enum constant.
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/Enum", DoNotGenerateAcw = true)]
	public abstract class Enum : Object
	{
		protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
