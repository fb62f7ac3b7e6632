/*
 * Writes a PDF in which each image file becomes one page of the size given to the constructor.
 * CreatePDFFromImages stores a Document, an output FileStream and a PdfCopy in fields, adds one
 * page per image, and always calls Close. Close shuts the copy and the document before the stream.
 * The fields hold a single run, so calls on one instance must not overlap.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Utility.Logger;

namespace PhoneBook.Core.Utility;

public class LibITextPdfGenerator
{
    private Document document;
    private PdfCopy copy;
    private readonly iTextSharp.text.Rectangle pageSize;
    private FileStream outPdfFileStream;
    private readonly bool fullSized;
    private readonly string LogTag = "LibITextPdfGenerator";

    public LibITextPdfGenerator(int pageWidth, int pageHeight, bool fullSized)
    {
        this.fullSized = fullSized;
        this.pageSize = new iTextSharp.text.Rectangle(0f, 0f, pageWidth, pageHeight);
    }

    private Image GetImageByPath(string path, iTextSharp.text.Rectangle pageSize)
    {
        iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(path);
        return ResizeImage(image, pageSize);
    }

    /// <summary>
    /// Unless fullSized is set, scales the image to fit the page while keeping its aspect ratio,
    /// centred horizontally and placed against the top edge (iText's origin is bottom-left).
    /// Example: a 600×800 page and a 1200×800 image give factor min(0.5, 1) = 0.5, size 600×400 and
    /// position (0, 400).
    /// </summary>
    private Image ResizeImage(Image image, iTextSharp.text.Rectangle pageSize)
    {
        if (image != null && image.Width > 0f && image.Height > 0f && !fullSized)
        {
            float ratioFactor = Math.Min(pageSize.Width / image.Width, pageSize.Height / image.Height);
            float imageWidthScaled = image.Width * ratioFactor;
            float imageHeightScaled = image.Height * ratioFactor;
            image.SetAbsolutePosition((pageSize.Width - imageWidthScaled) / 2f, pageSize.Height - imageHeightScaled);
            image.ScaleAbsolute(new iTextSharp.text.Rectangle(0f, 0f, imageWidthScaled, imageHeightScaled));
        }

        return image;
    }

    private bool AddImagesFromPage(string imagePath)
    {
        Image imageByPath = GetImageByPath(imagePath, pageSize);
        if (imageByPath != null)
        {
            copy.AddPage(pageSize, 0, new List<Image> { imageByPath });
        }

        return true;
    }

    private void Open(string path)
    {
        document = new Document();
        this.outPdfFileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
        this.copy = new PdfCopy(document, this.outPdfFileStream);
        document.Open();
    }

    private void Close()
    {
        try
        {
            this.copy?.Close();
            this.copy?.Dispose();
            this.document?.Close();
            this.document.Dispose();
        }
        finally
        {
            // Runs even if closing the copy or the document throws, so the file handle is still
            // released.
            this.outPdfFileStream?.Close();
            this.outPdfFileStream?.Dispose();
        }
    }

    public bool CreatePDFFromImages(string pdfPath, IEnumerable<string> imagePaths)
    {
        GC.Collect();
        bool closed = true;
        Open(pdfPath);
        try
        {
            // The first missing path ends the run with false, but finally still closes the file,
            // keeping the pages added so far. A thrown exception is logged and returns false, and
            // a failure in Close also makes the result false.
            foreach (string imagePath in imagePaths)
            {
                if (File.Exists(imagePath))
                {
                    if (AddImagesFromPage(imagePath))
                    {
                        continue;
                    }

                    return false;
                }

                return false;
            }
        }
        catch (Exception e)
        {
            LogManager.LogError(LogTag, e.ToString());
            return false;
        }
        finally
        {
            try
            {
                Close();
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());
                closed = false;
            }
        }

        return closed;
    }
}
