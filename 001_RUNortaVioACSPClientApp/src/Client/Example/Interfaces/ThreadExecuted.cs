using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Interfaces;

// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ThreadExecuted']"
[Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/ThreadExecuted", "", "RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IThreadExecutedInvoker")]
public interface IThreadExecuted : global::Android.Runtime.IJavaObject
{

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ThreadExecuted']/method[@name='execute' and count(parameter)=0]"
	[Register ("execute", "()V", "GetExecuteHandler:RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IThreadExecutedInvoker, Library_NortaVio")]
	void Execute ();
}
