/*
 * Keeps a JSON log of each distinct app version seen on the device, with the time it was first
 * launched. The single shared instance is created on first access to Instance, which loads the
 * file from the personal storage path at that moment. CheckAppVersionAndAddRecordIfNeeded reads
 * the installed package's version code and name, and it appends and saves a record only when that
 * pair is new. GetItems exposes the loaded list. Load and save errors are logged rather than
 * thrown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.Content.PM;
using Java.Util.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utility.Logger;

namespace Utility
{
    /// <summary>
    /// Сохранение записей об обновлении приложения
    /// </summary>
    public class VersionHistoryManager
    {
        //класс одиночка
        private static VersionHistoryManager instance;

        private static readonly object ctorLocker = new object();

        private string LogTag => nameof(VersionHistoryManager);

        //имя файла журнала обновлений
        public string FileName => "version_history.json";

        //путь к файлу журнала обновлений
        public string FilePath => Path.Combine(StorageHelper.GetPersonalPath(), FileName);

        //экземпляр класса
        public static VersionHistoryManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // In this double-checked lock, the outer check skips locking once the instance
                    // exists. The inner check stops two threads that both saw null from each
                    // creating an instance.
                    lock (ctorLocker)
                    {
                        if (instance == null)
                        {
                            instance = new VersionHistoryManager();
                            // Load runs only here, so the file is read once per process, and later
                            // changes to it are not picked up.
                            instance.Load(); // <-- loading data
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Starts empty, so a missing file leaves an empty history rather than null.
        /// </summary>
        private List<VersionHistoryItem> items = new List<VersionHistoryItem>();

        /// <summary>
        /// Загрузка журнала обновлений из файла
        /// </summary>
        private void Load()
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    items = JsonConvert.DeserializeObject<List<VersionHistoryItem>>(File.ReadAllText(FilePath));
                }
                catch (Exception ex)
                {
                    // An unreadable or malformed file is replaced by an empty history, and an
                    // attempt is made to erase it. The log message records whether that erase
                    // succeeded.
                    items = new List<VersionHistoryItem>();

                    string resulMessage = StorageHelper.SafeEraseFile(FilePath) ? "журнал обновлений был удален" : "не удалось удалить журнал обновлений";
                    LogManager.LogError(LogTag, $"При загрузке журнала обновлений возникла ошибка, {resulMessage}. {ex}");
                }
            }
        }

        /// <summary>
        /// Сохранение журнала обновлений в файл
        /// </summary>
        private void Save()
        {
            try
            {
                // Rewrites the whole file with the full list each time. A write failure is only
                // logged, so the in-memory list and the file can then differ.
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(items));
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, $"При сохранении записей в журнал обновлений возникла ошибка . {ex}");
            }
        }

        /// <summary>
        /// Проверка текущей версии приложения. Сохранение записи в истории обновлений если данных нет в журнале
        /// </summary>
        public void CheckAppVersionAndAddRecordIfNeeded()
        {
            try
            {
                //текущий номер версии
                string currentVersionNumber = string.Empty;
                //короткий текущий номер версии
                string currentShortVersionNumber = string.Empty;

                //получение текущий версии приложения
                PackageInfo packageInfo;

                // From API 33 (Tiramisu) the flags are passed through PackageInfoFlags.Of, while
                // older versions use the int-flags overload. In both cases 0 requests no extra
                // package data.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                {
                    packageInfo = Android.App.Application.Context.PackageManager.GetPackageInfo(
                        Android.App.Application.Context.PackageName,
                        PackageManager.PackageInfoFlags.Of(0));
                }
                else
                {
                    packageInfo = Android.App.Application.Context.PackageManager.GetPackageInfo(
                       Android.App.Application.Context.PackageName, (PackageInfoFlags)0);
                }

                //Это значение, которое вы указывали при выгрузке AAB файла в Google Play
                currentVersionNumber = PackageInfoCompat.GetLongVersionCode(packageInfo).ToString();
                //Это значение, отображаемое для пользователей
                currentShortVersionNumber = packageInfo.VersionName;

                //получение данных о текущей версии
                bool isVersionExist = items.Any(x => x.VersionNumber == currentVersionNumber && x.ShortVersionNumber == currentShortVersionNumber);

                // A new record is added unless both the version code and the version name match an
                // existing one. For example, the same code with a changed name still adds an
                // entry.
                if (!isVersionExist)
                {
                    items.Add(new VersionHistoryItem
                    {
                        VersionNumber = currentVersionNumber,
                        ShortVersionNumber = currentShortVersionNumber,
                        FirstLaunchVersionDateTime = DateTime.Now
                    });
                    Save();
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, $"При получении версии приложения или добавлении записи в журнал обновлений возникла ошибка. {ex}");
            }
        }

        /// <summary>
        /// Получение списка записей об обновлении
        /// </summary>
        public List<VersionHistoryItem> GetItems()
        {
            // Returns the stored list itself, not a copy, so changes made by the caller alter the
            // history held here.
            return items;
        }

    }
}
