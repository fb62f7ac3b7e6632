/*
 * Uploads batches of log items to a server and sizes each batch from the unsent count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Utility.Logger
{
    public interface ILogSender
    {
        Task<bool> SendToServer(List<LogItem> items);

        int GetLogsCountInPackage(int notSentLogsCount);
    }
}
