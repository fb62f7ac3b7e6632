using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Util;

// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/interface[@name='Constants']"
[Register ("ru/NortaVio/ACSPClientApp/util/Constants", "", "RU.NortaVio.ACSPClientApp.Util.IConstantsInvoker")]
public interface IConstants : global::Android.Runtime.IJavaObject
{

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/interface[@name='Constants']/field[@name='APP_LOGGER_TAG']"
	[Register ("APP_LOGGER_TAG")]
	public const string AppLoggerTag = "ACSPClientApp";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/interface[@name='Constants']/field[@name='DEFAULT_ENCODING']"
	[Register ("DEFAULT_ENCODING")]
	public const string DefaultEncoding = "windows-1251";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/interface[@name='Constants']/field[@name='MESSAGE']"
	[Register ("MESSAGE")]
	public const string Message = "Test message!";
}
