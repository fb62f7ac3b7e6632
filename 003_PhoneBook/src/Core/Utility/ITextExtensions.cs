using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PhoneBook.Core.Utility;

/// <summary>
/// The image and page calls that LibITextPdfGenerator makes on iTextSharp.
/// </summary>
public static class ITextExtensions
{
    /// <summary>
    /// Scales the image to the rectangle's width and height.
    /// </summary>
    public static void ScaleAbsolute(this Image image, Rectangle rectangle)
    {
        image.ScaleAbsolute(rectangle.Width, rectangle.Height);
    }

    /// <summary>
    /// Adds a page of the size and rotation with the images on it, each where its absolute position
    /// puts it. The page is made as a PDF of its own and then copied in.
    /// </summary>
    public static void AddPage(this PdfCopy copy, Rectangle pageSize, int rotation, List<Image> images)
    {
        using var pageStream = new MemoryStream();
        using (var pageDocument = new Document(pageSize, 0f, 0f, 0f, 0f))
        {
            PdfWriter.GetInstance(pageDocument, pageStream);
            pageDocument.Open();
            foreach (var image in images)
            {
                pageDocument.Add(image);
            }
        }
        var reader = new PdfReader(pageStream.ToArray());
        reader.GetPageN(1).Put(PdfName.Rotate, new PdfNumber(rotation));
        copy.AddPage(copy.GetImportedPage(reader, 1));
    }
}
