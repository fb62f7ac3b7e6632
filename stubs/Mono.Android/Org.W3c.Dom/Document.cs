// Stand-in for org.w3c.dom.Document, as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Org.W3c.Dom
{
	[Register("org/w3c/dom/Document", DoNotGenerateAcw = true)]
	public interface IDocument : IJavaObject
	{
	}
}
