namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
    /// <summary>
    /// What FileView shows of a file beside its name: its kind ("document_file_type",
    /// "image_file_type" or "pdf_file_type"), which picks the icon.
    /// </summary>
    public class FileData
    {
        public string FileType { get; set; }
    }
}
