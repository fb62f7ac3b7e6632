/*
 * Application settings exposed as read-write properties plus a Save method; AutoSyncPeriod is a
 * string, with a read-only TimeSpan form alongside it.
 */
using System;

namespace PhoneBook.Core
{
    public interface ISettings
    {
        string AutoSyncPeriod { get; set; }
        TimeSpan AutoSyncPeriodTimeSpan { get; }
        int FontSizeCorrection { get; set; }
        int LastSelectedTab { get; set; }
        bool Eds { get; set; }
        /// <summary>
        /// Held as an int rather than the ConnectionType enum.
        /// </summary>
        int ConnectionType { get; set; }
        bool IgnoreSslErrors { get; set; }
        bool IndicateFoldersLoadCompletion { get; set; }
        void Save();
    }
}
