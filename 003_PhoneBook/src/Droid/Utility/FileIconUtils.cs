/*
 * Maps a file name to the drawable id of its file type icon, with the type worked out from the
 * name by FileTypeUtils.
 */
using PhoneBook.Core.Utility;

namespace PhoneBook.Droid.Utility
{
    public static class FileIconUtils
    {
        public static int GetFileIconId(string filename)
        {
            FileType fileType = FileTypeUtils.GetFileType(filename);
            switch (fileType)
            {
                case FileType.Audio:
                    return Resource.Drawable.ic_file_audio;
                case FileType.Image:
                    return Resource.Drawable.ic_file_image;
                case FileType.Pdf:
                    return Resource.Drawable.ic_file_pdf;
                case FileType.Presentation:
                    return Resource.Drawable.ic_file_presentation;
                case FileType.Table:
                    return Resource.Drawable.ic_file_table;
                case FileType.Text:
                    return Resource.Drawable.ic_file_text;
                case FileType.Word:
                    return Resource.Drawable.ic_file_word;
                case FileType.Archive:
                    return Resource.Drawable.ic_file_archive;
                // Other, and any type without its own case, gets the unknown icon, so every call
                // returns a drawable id.
                case FileType.Other:
                default:
                    return Resource.Drawable.ic_file_unknown;
            }
        }
    }
}
