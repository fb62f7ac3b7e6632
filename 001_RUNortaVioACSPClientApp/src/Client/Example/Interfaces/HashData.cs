using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Interfaces;

// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='HashData']"
[Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/HashData", "", "RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashDataInvoker")]
public interface IHashData : global::Android.Runtime.IJavaObject
{

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='HashData']/field[@name='MAX_CLIENT_TIMEOUT']"
	[Register ("MAX_CLIENT_TIMEOUT")]
	public const int MaxClientTimeout = (int) 3600000;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='HashData']/field[@name='MAX_THREAD_TIMEOUT']"
	[Register ("MAX_THREAD_TIMEOUT")]
	public const int MaxThreadTimeout = (int) 6000000;

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='HashData']/method[@name='getResult' and count(parameter)=0]"
	[Register ("getResult", "()V", "GetGetResultHandler:RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashDataInvoker, Library_NortaVio")]
	void GetResult ();
}
