using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Interfaces;

// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']"
[Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/ACSPIntent", "", "RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntentInvoker")]
public interface IACSPIntent : global::Android.Runtime.IJavaObject
{

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_ID_BUILD_CHAIN']"
	[Register ("INTENT_ID_BUILD_CHAIN")]
	public const int IntentIdBuildChain = (int) 3;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_ID_COPY_CONTAINER']"
	[Register ("INTENT_ID_COPY_CONTAINER")]
	public const int IntentIdCopyContainer = (int) 1;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_ID_CREATE_CONTAINER']"
	[Register ("INTENT_ID_CREATE_CONTAINER")]
	public const int IntentIdCreateContainer = (int) 6;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_ID_INSTALL_CERT']"
	[Register ("INTENT_ID_INSTALL_CERT")]
	public const int IntentIdInstallCert = (int) 2;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_ID_INSTALL_CERT_OFFSET']"
	[Register ("INTENT_ID_INSTALL_CERT_OFFSET")]
	public const int IntentIdInstallCertOffset = (int) 1000;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_ID_SIGN_DATA']"
	[Register ("INTENT_ID_SIGN_DATA")]
	public const int IntentIdSignData = (int) 4;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_ID_VERIFY_SIGN']"
	[Register ("INTENT_ID_VERIFY_SIGN")]
	public const int IntentIdVerifySign = (int) 5;

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_NAME_BUILD_CHAIN']"
	[Register ("INTENT_NAME_BUILD_CHAIN")]
	public const string IntentNameBuildChain = (string) "ru.cprocsp.intent.BUILD_CHAIN";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_NAME_COPY_CONTAINER']"
	[Register ("INTENT_NAME_COPY_CONTAINER")]
	public const string IntentNameCopyContainer = (string) "ru.cprocsp.intent.COPY_CONTAINER";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_NAME_CREATE_CONTAINER']"
	[Register ("INTENT_NAME_CREATE_CONTAINER")]
	public const string IntentNameCreateContainer = (string) "ru.cprocsp.intent.GEN_CONT";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_NAME_INSTALL_CERT']"
	[Register ("INTENT_NAME_INSTALL_CERT")]
	public const string IntentNameInstallCert = (string) "ru.cprocsp.intent.INSTALL_CERTIFICATE";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_NAME_SIGN_DATA']"
	[Register ("INTENT_NAME_SIGN_DATA")]
	public const string IntentNameSignData = (string) "ru.cprocsp.intent.SIGN_DATA";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='INTENT_NAME_VERIFY_SIGN']"
	[Register ("INTENT_NAME_VERIFY_SIGN")]
	public const string IntentNameVerifySign = (string) "ru.cprocsp.intent.VERIFY_SIGN";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='STORAGE_INTERMEDIATE']"
	[Register ("STORAGE_INTERMEDIATE")]
	public const string StorageIntermediate = (string) "Intermediate";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='STORAGE_PERSONAL']"
	[Register ("STORAGE_PERSONAL")]
	public const string StoragePersonal = (string) "Personal";

	// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.interfaces']/interface[@name='ACSPIntent']/field[@name='STORAGE_TRUST']"
	[Register ("STORAGE_TRUST")]
	public const string StorageTrust = (string) "Trust";
}
