/*
 * Holds app-wide string constants (a logger tag, the windows-1251 encoding name and a test
 * message) under Java names for Android interop, with the class and every constant marked obsolete
 * in favour of IConstants.
 */
namespace RU.NortaVio.ACSPClientApp.Util;

using Android.Runtime;
using Java.Lang;
using System;

/// <summary>
/// Consts
/// </summary>
[Register("ru/NortaVio/ACSPClientApp/util/Constants", DoNotGenerateAcw = true)]
 [Obsolete("Use the 'RU.NortaVio.ACSPClientApp.Util.IConstants' type. This class will be removed in a future release.")]
public abstract class Constants : Java.Lang.Object
{
    /// <summary>
    /// Тэг для логгера.
    /// </summary>
    [Register ("APP_LOGGER_TAG")]
    [Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IConstants.AppLoggerTag'. This class will be removed in a future release.")]
    public const string AppLoggerTag = "ACSPClientApp";

    /// <summary>
    /// Кодировка "windows-1251"
    /// </summary>
    [Register ("DEFAULT_ENCODING")]
    [Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IConstants.DefaultEncoding'. This class will be removed in a future release.")]
    public const string DefaultEncoding = "windows-1251";

    /// <summary>
    /// Тестовое сообщение.
    /// </summary>
    [Register ("MESSAGE")]
    [Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IConstants.Message'. This class will be removed in a future release.")]
    public const string Message = "Test message!";

    /// <summary>
    /// The internal constructor means only code in this assembly can derive from this abstract
    /// class; it does no work.
    /// </summary>
    internal Constants()
    {
    }
}
