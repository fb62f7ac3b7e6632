using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Utility.Logger
{
    /// <summary>
    /// The app's log: keeps the last records in memory for the log viewer and hands each record to
    /// its loggers (by default the debug output).
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// The number of records kept; the oldest ones are dropped first.
        /// </summary>
        private const int MaxItems = 5000;

        private static readonly Lazy<LogManager> instance = new Lazy<LogManager>(() => new LogManager());
        public static LogManager Instance => instance.Value;

        private readonly LinkedList<LogItem> items = new LinkedList<LogItem>();
        private bool stopped;
        private long lastId;

        public List<ILogger> Loggers { get; } = new List<ILogger> { new DebugLogger() };

        public static void LogTrace(string tag, string message) => Instance.Log(LogLevel.TRACE, tag, message);
        public static void LogDebug(string tag, string message) => Instance.Log(LogLevel.DEBUG, tag, message);
        public static void LogInfo(string tag, string message) => Instance.Log(LogLevel.INFO, tag, message);
        public static void LogWarning(string tag, string message) => Instance.Log(LogLevel.WARNING, tag, message);
        public static void LogError(string tag, string message) => Instance.Log(LogLevel.ERROR, tag, message);
        public static void LogFatal(string tag, string message) => Instance.Log(LogLevel.FATAL, tag, message);

        /// <summary>
        /// Records written after Stop are dropped.
        /// </summary>
        public void Log(LogLevel level, string tag, string message)
        {
            var item = new LogItem { Level = level, Tag = tag, Message = message, CreationDateTime = DateTime.UtcNow };
            ILogger[] loggers;
            lock (items)
            {
                if (stopped)
                    return;
                item.Id = ++lastId;
                items.AddLast(item);
                if (items.Count > MaxItems)
                    items.RemoveFirst();
                loggers = Loggers.ToArray();
            }
            foreach (var logger in loggers)
                logger.Write(item);
        }

        /// <summary>
        /// The kept records, newest first unless oldestFirst.
        /// </summary>
        public List<LogItem> FetchAll(bool oldestFirst)
        {
            lock (items)
            {
                return oldestFirst ? items.ToList() : items.Reverse().ToList();
            }
        }

        public Task Stop()
        {
            lock (items)
            {
                stopped = true;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Re-indents a message that is JSON, so the viewer shows it readably; other text stays as
        /// it is.
        /// </summary>
        public static void BeautifyJson(LogItem item)
        {
            try
            {
                item.Message = JToken.Parse(item.Message).ToString(Formatting.Indented);
            }
            catch (JsonException)
            {
            }
        }

        private class DebugLogger : ILogger
        {
            public void Write(LogItem item)
            {
                System.Diagnostics.Debug.WriteLine($"{item.CreationDateTime:O} {item.Level} {item.Tag}: {item.Message}");
            }
        }
    }
}
