using System;
using System.IO;
using Android.Graphics;
using PhoneBook.Core;
using Utility;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Subscribers' preview photos for the lists: a photo on disk is given at once; one that is not
    /// there yet is downloaded, and Downloaded tells its subscriber's server id and bitmap when it
    /// arrives.
    /// </summary>
    public class PhotoDownloadManager
    {
        private static PhotoDownloadManager instance;

        public static PhotoDownloadManager Instance => instance ??= new PhotoDownloadManager();

        private DataManager DataManager => DataManager.Instance;

        public event EventHandler<Tuple<string, Bitmap>> Downloaded;

        private PhotoDownloadManager()
        {
            DataManager.DownloadPhotoSuccess += (_, subscriberServerId) =>
            {
                var photo = LoadPhoto(subscriberServerId);
                if (photo != null)
                    Downloaded?.Invoke(this, Tuple.Create(subscriberServerId, photo));
            };
        }

        /// <summary>
        /// The preview photo on disk, or null; a missing photo is asked for.
        /// </summary>
        public Bitmap GetPreviewPhoto(SubscriberBase subscriber)
        {
            var photo = LoadPhoto(subscriber.ServerId);
            if (photo == null)
            {
                var withPhotoState = DataManager.GetSubscriberBaseWithPhotoState(subscriber.ServerId);
                if (withPhotoState != null)
                    DataManager.DownloadPhotoBySubscriberAsync(withPhotoState).DoNotAwait();
            }
            return photo;
        }

        private Bitmap LoadPhoto(string subscriberServerId)
        {
            string path = DataManager.GetPathPhotoBySubscriberServerId(subscriberServerId);
            return File.Exists(path) ? BitmapFactory.DecodeFile(path) : null;
        }
    }
}
