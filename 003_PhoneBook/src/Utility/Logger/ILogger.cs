namespace Utility.Logger
{
    /// <summary>
    /// An output of the log; LogManager hands every record to each of its loggers.
    /// </summary>
    public interface ILogger
    {
        void Write(LogItem item);
    }
}
