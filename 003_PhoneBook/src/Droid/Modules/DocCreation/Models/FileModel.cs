/*
 * Holds one document file's local and server state and turns it into a DocumentFileInput, where
 * pages are requested only for files both allowed and selected; EraseLocalData removes the copy at
 * LocalPath.
 */
using System.IO;
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Droid.Modules.DocCreation.Adapters.FileSelection;

namespace PhoneBook.Droid.Modules.DocCreation.Models
{
    public class FileModel
    {
        public string Name { get; set; }
        public string CustomName { get; set; }
        public long Size { get; set; }
        public bool Selected { get; set; }
        public string LocalPath { get; set; }
        public string LocalPathOriginal { get; set; }
        public string ServerPath { get; set; }
        public bool Allowed { get; set; }

        public DocumentFileInput ToInput()
        {
            return new DocumentFileInput
            {
                Filename = ServerPath,
                Name = Name,
                CreatePages = Allowed && Selected
            };
        }

        public void EraseLocalData()
        {
            // File.Exists returns false for a null or missing path, so deletion is skipped rather
            // than throwing.
            if (File.Exists(LocalPath))
            {
                File.Delete(LocalPath);
            }
        }
    }
}
