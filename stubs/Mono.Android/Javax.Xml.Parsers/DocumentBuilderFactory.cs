// Stand-in for javax.xml.parsers.DocumentBuilderFactory, as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Javax.Xml.Parsers
{
	[Register("javax/xml/parsers/DocumentBuilderFactory", DoNotGenerateAcw = true)]
	public abstract class DocumentBuilderFactory : Java.Lang.Object
	{
		protected DocumentBuilderFactory(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
