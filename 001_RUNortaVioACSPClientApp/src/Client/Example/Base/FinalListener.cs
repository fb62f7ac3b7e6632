using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Base;

// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/interface[@name='FinalListener']"
[Register ("ru/NortaVio/ACSPClientApp/client/example/base/FinalListener", "", "RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListenerInvoker")]
public interface IFinalListener : global::Android.Runtime.IJavaObject
{

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/interface[@name='FinalListener']/method[@name='onComplete' and count(parameter)=0]"
	[Register ("onComplete", "()V", "GetOnCompleteHandler:RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListenerInvoker, Library_NortaVio")]
	void OnComplete ();
}
