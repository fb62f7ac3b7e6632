using System;
using System.IO;
using Utility.Logger;

namespace Utility
{
    /// <summary>
    /// Folders and files of the app's own storage. The Safe* methods log a failure and report it
    /// by their result instead of throwing.
    /// </summary>
    public static class StorageHelper
    {
        private const string LogTag = "StorageHelper";

        /// <summary>
        /// The app's private folder (the user's home folder here).
        /// </summary>
        public static string GetPersonalPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        }

        /// <summary>
        /// With force an existing folder is erased first, so the folder is left empty. isBackup
        /// marks a folder that a device backup may take; this platform has no such mark.
        /// </summary>
        public static void CreateFolderIfNo(string path, bool isBackup = false, bool force = false)
        {
            if (force)
                SafeEraseDirectory(path);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        /// <summary>
        /// True when the file is gone afterwards, also when there was none.
        /// </summary>
        public static bool SafeEraseFile(string path)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
                return true;
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, $"Couldn't erase file {path}: {e}");
                return false;
            }
        }

        public static bool SafeEraseDirectory(string path)
        {
            try
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                return true;
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, $"Couldn't erase directory {path}: {e}");
                return false;
            }
        }

        /// <summary>
        /// Erases the files and folders inside the folder and keeps the folder itself.
        /// </summary>
        public static bool SafeEraseContentOfDirectory(string path)
        {
            if (!Directory.Exists(path))
                return true;
            bool result = true;
            foreach (var file in Directory.GetFiles(path))
                result &= SafeEraseFile(file);
            foreach (var dir in Directory.GetDirectories(path))
                result &= SafeEraseDirectory(dir);
            return result;
        }
    }
}
