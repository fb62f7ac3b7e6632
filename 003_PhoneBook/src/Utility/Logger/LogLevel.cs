/*
 * Log severity levels, where a lower number is more severe and FATAL is 0.
 */
namespace Utility.Logger
{
    public enum LogLevel
    {
        TRACE = 5,
        DEBUG = 4,
        INFO = 3,
        WARNING = 2,
        ERROR = 1,
        FATAL = 0
    }
}
