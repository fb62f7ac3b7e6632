/*
 * File system helpers. They cover existence-checked attribute tests on FileSystemInfo, clearing or
 * creating a folder, and resolving a folder under the documents special folder. They also copy a
 * picked content URI into the temp folder and open a local file in another app through a
 * FileProvider URI.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Utility;

namespace PhoneBook.Droid.Utility
{
    public static class FileHelper
    {
        /// <summary>
        /// A null or missing entry counts as neither a directory, nor a file, nor visible.
        /// </summary>
        public static bool IsDirectory(this FileSystemInfo fsi)
        {
            if (fsi == null) return false;
            if (!fsi.Exists) return false;
            return (fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }

        public static bool IsFile(this FileSystemInfo fsi)
        {
            if (fsi == null) return false;
            if (!fsi.Exists) return false;
            return !IsDirectory(fsi);
        }

        public static bool IsVisible(this FileSystemInfo fsi)
        {
            if (fsi == null) return false;
            if (!fsi.Exists) return false;
            return (fsi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden;
        }

        /// <summary>
        /// Deletes only the files directly inside the folder, so subfolders and their contents
        /// stay. A missing folder is created instead, so the path exists afterwards.
        /// </summary>
        public static void ClearDirectory(string dirPath)
        {
            if (Directory.Exists(dirPath))
            {
                var directory = new DirectoryInfo(dirPath);
                foreach (FileInfo file in directory.GetFiles())
                {
                    file.Delete();
                }
            }
            else
                Directory.CreateDirectory(dirPath);
        }

        public static string GetFolderInternalPath(string folderName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), folderName);
        }

        /// <summary>
        /// A file the user picked, copied into the app's temporary folder (uploads go from there):
        /// its path there and its name.
        /// </summary>
        public static (string LocalPath, string Name) CopyPickedFile(Context context, Android.Net.Uri uri)
        {
            var name = AndroidX.DocumentFile.Provider.DocumentFile.FromSingleUri(context, uri).Name;
            // The stored name is a new GUID plus the picked file's extension, so two picks with
            // the same name do not overwrite each other. The original name is returned separately.
            var localPath = Path.Combine(PhoneBook.Core.DataManager.Instance.PathToTemp, Guid.NewGuid() + Path.GetExtension(name));
            using (var source = context.ContentResolver.OpenInputStream(uri))
            using (var target = File.Create(localPath))
                source.CopyTo(target);
            return (localPath, name);
        }

        public static void ShowFile(BaseFragmentActivity activity, string localPath)
        {
            var file = new Java.IO.File(localPath);
            // The content URI is built with the provider authority from the string resources, and
            // the read grant lets the receiving app open it.
            var openIntent = new Intent(Intent.ActionView, AndroidX.Core.Content.FileProvider.GetUriForFile(activity, activity.GetString(Resource.String.authority), file));
            openIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
            // When no installed app can view the file, an alert is shown instead of starting an
            // activity.
            if (Application.Context.PackageManager.QueryIntentActivities(openIntent, PackageInfoFlags.MatchDefaultOnly).Any())
            {
                activity.StartActivity(openIntent);
            }
            else
            {
                activity.Alert(activity.GetString(Resource.String.file_error), activity.GetString(Resource.String.file_type_not_supported), activity.GetString(Resource.String.yes), true);
            }
        }
    }
}
