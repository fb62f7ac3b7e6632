using System;
using System.IO;
using System.Linq;
using Utility;
using Utility.Logger;

namespace PhoneBook.Core.Private
{
    /// <summary>
    /// Рабочее пространство
    /// </summary>
    internal class Storage
    {
        private const string logTag = "Storage";

        private static Storage instance;
        public static Storage Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof(Storage))
                    {
                        if (instance == null)
                        {
                            instance = new Storage();
                        }
                    }
                }
                return instance;
            }
        }


        /// <summary>
        /// Конструктор
        /// </summary>
        private Storage()
        {
            Init();
        }


        /// <summary>
        /// Главная папка рабочего пространства
        /// </summary>
        public string PathToStorage { get; private set; }

        /// <summary>
        /// Папка фотографий
        /// </summary>
        public string PathToPhotos { get; private set; }

        /// <summary>
        /// Папка для аудио-файлов
        /// </summary>
        public string PathToAudio { get; private set; }

        /// <summary>
        /// Папка для загруженных с сервера файлов
        /// </summary>
        public string PathToFiles { get; private set; }


        /// <summary>
        /// Папка для временных файлов (удаляется при запуске приложения)
        /// </summary>
        public string PathToTemp { get; private set; }

        /// <summary>
        /// Папка временных файлов, полученных при отсканированных документов
        /// </summary>
        public string PathToDocScan { get; private set; }


        /// <summary>
        /// Инициализация
        /// </summary>
        private void Init()
        {
            var dir = StorageHelper.GetPersonalPath();

            // The folder name comes from logTag, so renaming logTag moves the whole storage to a
            // new folder and leaves the old one behind.
            PathToStorage = Path.Combine(dir, logTag);
            PathToPhotos = Path.Combine(PathToStorage, "photos");
            PathToAudio = Path.Combine(PathToStorage, "audio");
            PathToFiles = Path.Combine(PathToStorage, "files");

            PathToTemp = Path.Combine(PathToStorage, "temp");
            PathToDocScan = Path.Combine(PathToTemp, "doc_scan");

            // This runs from the constructor, before CreateStorageDirectories. On first launch the
            // folders do not exist yet, and DeleteOldFiles simply returns.
            DeleteOldFiles(PathToFiles, -30);   //удаляем старые приложения из Files
            DeleteOldFiles(PathToAudio, -30);   //удаляем старые приложения из Audio
        }


        /// <summary>
        /// Удаление старых файлов
        /// </summary>
        /// <param name="dir">Папка очистки</param>
        /// <param name="days">Старше этого дня - удаляем</param>
        private void DeleteOldFiles(string dir, int days)
        {
            if (!Directory.Exists(dir))
                return;


            // Only files directly in dir are checked, not subfolders, and the age is taken from
            // the last access time. With days = -30 and today being the 31st, the cutoff is
            // midnight on the 1st.
            var files = Directory.GetFiles(dir)
                .Select(f => new FileInfo(f))
                .Where(f => f.LastAccessTime < DateTime.Today.AddDays(days));

            // This counts every file passed to SafeEraseFile, so the log shows attempted
            // deletions.
            int count = 0;
            foreach (var f in files)
            {
                StorageHelper.SafeEraseFile(f.FullName);
                count++;
            }

            if (count > 0)
            {
                LogManager.LogDebug(logTag, $"Deleted {count} old files");
            }
        }


        /// <summary>
        /// Создание/проверка рабочего пространства
        /// </summary>
        public void CreateStorageDirectories()
        {
            StorageHelper.CreateFolderIfNo(PathToStorage, true);
            StorageHelper.CreateFolderIfNo(PathToPhotos, true);
            StorageHelper.CreateFolderIfNo(PathToAudio, true);
            StorageHelper.CreateFolderIfNo(PathToFiles, true);

            // Temp is emptied on every call. PathToDocScan lies inside it, so it must be created
            // after the erase and after its parent.
            StorageHelper.SafeEraseDirectory(PathToTemp);
            StorageHelper.CreateFolderIfNo(PathToTemp, true);
            StorageHelper.CreateFolderIfNo(PathToDocScan, true);
        }


        /// <summary>
        /// Получить путь к файлу соответсвующему фотографии авторизованнго пользователя
        /// </summary>
        public string GetPathToPhotoForAuthorizedUser()
        {
            // This is a fixed name with no extension, so every signed-in user gets the same path.
            return Path.Combine(PathToPhotos, "currentUser");
        }


        /// <summary>
        /// Получить путь к файлу соответсвующему фотографии прфиля авторизованнго пользователя
        /// </summary>
        public string GetPathToProfilePhotoForAuthorizedUser()
        {
            return Path.Combine(PathToPhotos, "currentProfile");
        }
    }
}
