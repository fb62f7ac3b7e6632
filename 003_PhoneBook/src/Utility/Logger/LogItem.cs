using System;

namespace Utility.Logger
{
    /// <summary>
    /// One log record: its level, the tag of the part that wrote it, the text and the time (UTC).
    /// </summary>
    public class LogItem
    {
        /// <summary>
        /// The record's number in the order written.
        /// </summary>
        public long Id { get; set; }

        public LogLevel Level { get; set; }

        public string Tag { get; set; }

        public string Message { get; set; }

        public DateTime CreationDateTime { get; set; }
    }
}
