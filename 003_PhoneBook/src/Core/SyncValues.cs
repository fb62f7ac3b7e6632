/*
 * Choices for the automatic sync period: codes mapped to Russian display labels, with a default
 * code that is one of the dictionary keys.
 */
using System.Collections.Generic;

namespace PhoneBook.Core
{
    public static class SyncValues
    {
        /// <summary>
        /// Must stay a key of AutoSyncPeriodDict so that looking up its label succeeds.
        /// </summary>
        public static string AutoSyncPeriodDefaultValue => "sync_24_0";
        public static readonly Dictionary<string, string> AutoSyncPeriodDict = new Dictionary<string, string>
        {
            {"sync_0_0",  "Не обновлять"},
            {"sync_0_10", "10 минут"},
            {"sync_0_20", "20 минут"},
            {"sync_0_30", "30 минут"},
            {"sync_1_0",  "1 час"},
            {"sync_6_0",  "6 часов"},
            {"sync_12_0", "12 часов"},
            {"sync_24_0", "24 часа"},
            {"sync_168_0", "Неделя"},
        };
    }
}
