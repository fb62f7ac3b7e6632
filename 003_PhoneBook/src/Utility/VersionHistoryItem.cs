using System;

namespace Utility
{
    /// <summary>
    /// Запись журнала обновлений приложения
    /// </summary>
    public class VersionHistoryItem
    {
        //номер версии (код версии сборки)
        public string VersionNumber { get; set; }

        //короткий номер версии, отображаемый пользователям
        public string ShortVersionNumber { get; set; }

        //дата и время первого запуска этой версии
        public DateTime FirstLaunchVersionDateTime { get; set; }
    }
}
