// Stand-in for Android.Graphics.Pdf.PdfDocument: the type the app imports (it writes its PDFs with
// iText), no member of it is called.
using Android.Runtime;

namespace Android.Graphics.Pdf
{
	[Register("android/graphics/pdf/PdfDocument", DoNotGenerateAcw = true)]
	public class PdfDocument : Java.Lang.Object
	{
	}
}
