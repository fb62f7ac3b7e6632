using System;
using System.Collections.Generic;
using System.IO;

namespace PhoneBook.Core.Utility;

/// <summary>
/// The kind and the MIME type of a file, by the extension of its name.
/// </summary>
public static class FileTypeUtils
{
    /// <summary>
    /// Keys carry the leading dot, as Path.GetExtension gives them. Case is ignored, so "A.PDF"
    /// matches ".pdf".
    /// </summary>
    private static readonly Dictionary<string, (FileType Type, string ContentType)> byExtension = new(StringComparer.OrdinalIgnoreCase)
    {
        [".mp3"] = (FileType.Audio, "audio/mpeg"),
        [".m4a"] = (FileType.Audio, "audio/mp4"),
        [".wav"] = (FileType.Audio, "audio/wav"),
        [".ogg"] = (FileType.Audio, "audio/ogg"),
        [".jpg"] = (FileType.Image, "image/jpeg"),
        [".jpeg"] = (FileType.Image, "image/jpeg"),
        [".png"] = (FileType.Image, "image/png"),
        [".gif"] = (FileType.Image, "image/gif"),
        [".bmp"] = (FileType.Image, "image/bmp"),
        [".tif"] = (FileType.Image, "image/tiff"),
        [".tiff"] = (FileType.Image, "image/tiff"),
        [".pdf"] = (FileType.Pdf, "application/pdf"),
        [".ppt"] = (FileType.Presentation, "application/vnd.ms-powerpoint"),
        [".pptx"] = (FileType.Presentation, "application/vnd.openxmlformats-officedocument.presentationml.presentation"),
        [".odp"] = (FileType.Presentation, "application/vnd.oasis.opendocument.presentation"),
        [".xls"] = (FileType.Table, "application/vnd.ms-excel"),
        [".xlsx"] = (FileType.Table, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"),
        [".ods"] = (FileType.Table, "application/vnd.oasis.opendocument.spreadsheet"),
        [".csv"] = (FileType.Table, "text/csv"),
        [".txt"] = (FileType.Text, "text/plain"),
        [".rtf"] = (FileType.Text, "application/rtf"),
        [".doc"] = (FileType.Word, "application/msword"),
        [".docx"] = (FileType.Word, "application/vnd.openxmlformats-officedocument.wordprocessingml.document"),
        [".odt"] = (FileType.Word, "application/vnd.oasis.opendocument.text"),
        [".zip"] = (FileType.Archive, "application/zip"),
        [".rar"] = (FileType.Archive, "application/vnd.rar"),
        [".7z"] = (FileType.Archive, "application/x-7z-compressed"),
    };

    public static FileType GetFileType(string fileName)
    {
        // A null name counts as having no extension and gives Other. Only the last extension
        // counts: "a.tar.gz" looks up ".gz" and gives Other.
        return byExtension.TryGetValue(Path.GetExtension(fileName ?? string.Empty), out var kind) ? kind.Type : FileType.Other;
    }

    /// <summary>
    /// application/octet-stream for an unknown extension.
    /// </summary>
    public static string GetContentTypeFrom(string fileName)
    {
        // As in GetFileType, a null name or an extension not in the table falls through to the
        // default.
        return byExtension.TryGetValue(Path.GetExtension(fileName ?? string.Empty), out var kind) ? kind.ContentType : "application/octet-stream";
    }
}
