// Stand-in for Java.Util.ArrayList: the peer of a java.util.ArrayList, which the Java side holds as
// a List<object>.
using Android.Runtime;

namespace Java.Util
{
	[Register("java/util/ArrayList", DoNotGenerateAcw = true)]
	public partial class ArrayList : JavaList, Java.IO.ISerializable
	{
		public ArrayList()
		{
		}

		public ArrayList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public bool Add(Java.Lang.Object item)
		{
			Items.Add(item);
			return true;
		}
	}
}
