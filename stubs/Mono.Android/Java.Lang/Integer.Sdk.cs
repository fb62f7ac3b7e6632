// Stand-in for Java.Lang.Integer, as far as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed partial class Integer : Object
	{
	}
}
