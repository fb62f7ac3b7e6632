/*
 * Adds a boolean installation flag to the IHashData contract, which includes its timeout constants
 * and GetResult.
 */
using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Interfaces;

// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='CAdESData']"
[Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/CAdESData", "", "RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESDataInvoker")]
public interface ICAdESData : global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData
{

	/// <summary>
	/// This maps to the Java method isAlreadyInstalled with signature ()Z. When the Java object has
	/// no managed class, calls go through ICAdESDataInvoker.
	/// </summary>
	bool IsAlreadyInstalled {
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='CAdESData']/method[@name='isAlreadyInstalled' and count(parameter)=0]"
		[Register ("isAlreadyInstalled", "()Z", "GetIsAlreadyInstalledHandler:RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESDataInvoker, Library_NortaVio")] get;
	}
}
