using System;

namespace Utility.Logger
{
    /// <summary>
    /// One log record: its level, the tag of the part that wrote it, the text and the time (UTC).
    /// </summary>
    public class LogItem
    {
        public LogLevel Level { get; set; }

        public string Tag { get; set; }

        public string Message { get; set; }

        public DateTime CreationDateTime { get; set; }
    }
}
