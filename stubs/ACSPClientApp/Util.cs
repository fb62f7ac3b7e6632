// Stand-in for the Java side of the SDK's util package (ru/NortaVio/ACSPClientApp/util/...): the
// provider types and their algorithms, the examples' container adapter and their logger.
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.Widget;
using Java.Interop;

namespace ACSPClientApp
{
	[JavaClass("ru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType")]
	public sealed class DefaultProviderType
	{
		public string Name { get; }
		public Gost Gost { get; }

		DefaultProviderType(string name, Gost gost)
		{
			Name = name;
			Gost = gost;
		}

		[JavaMember("pt2001.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;")]
		public static readonly DefaultProviderType Pt2001 = new DefaultProviderType("pt2001", Gost.R2001);

		[JavaMember("pt2012Short.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;")]
		public static readonly DefaultProviderType Pt2012Short = new DefaultProviderType("pt2012Short", Gost.R2012Short);

		[JavaMember("pt2012Long.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;")]
		public static readonly DefaultProviderType Pt2012Long = new DefaultProviderType("pt2012Long", Gost.R2012Long);

		[JavaMember("ptUnknown.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;")]
		public static readonly DefaultProviderType PtUnknown = new DefaultProviderType("ptUnknown", null);

		public override string ToString() => Name;
	}

	[JavaClass("ru/NortaVio/ACSPClientApp/util/ContainerAdapter")]
	public class ContainerAdapter
	{
		public Context Context { get; }
		public DefaultProviderType ProviderType { get; }
		public string ClientAlias { get; }
		public char[] ClientPassword { get; }

		/// <summary>By default the test message in the default encoding (windows-1251).</summary>
		public byte[] Message { get; private set; }

		[JavaMember("<init>.(Landroid/content/Context;Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;Ljava/lang/String;[C)V")]
		public ContainerAdapter(Context context, DefaultProviderType providerType, string clientAlias, char[] clientPassword)
		{
			Context = context;
			ProviderType = providerType;
			ClientAlias = clientAlias;
			ClientPassword = clientPassword;
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			Message = Encoding.GetEncoding("windows-1251").GetBytes("Test message!");
		}

		[JavaMember("setMessage.([B)V")]
		public void SetMessage(byte[] message)
		{
			Message = message;
		}
	}

	/// <summary>The examples' log: lines go to the log view, the outcome to the status view.</summary>
	[JavaClass("ru/NortaVio/ACSPClientApp/util/Logger")]
	public static class Logger
	{
		static TextView log;
		static TextView status;

		[JavaMember("init.(Landroid/content/res/Resources;Landroid/widget/EditText;Landroid/widget/TextView;)V")]
		public static void Init(Resources resources, EditText logView, TextView statusView)
		{
			log = logView;
			status = statusView;
		}

		[JavaMember("log.(Ljava/lang/String;)V")]
		public static void Log(string message)
		{
			if (log != null)
				log.Text += message + "\n";
		}

		/// <summary>Bytes are logged in Base64 or in hex.</summary>
		[JavaMember("log.([BZ)V")]
		public static void Log(byte[] message, bool base64) => Log(base64 ? Convert.ToBase64String(message) : Convert.ToHexString(message));

		[JavaMember("setStatusOK.()V")]
		public static void SetStatusOK() => SetStatus("OK");

		[JavaMember("setStatusFailed.()V")]
		public static void SetStatusFailed() => SetStatus("Failed");

		static void SetStatus(string text)
		{
			if (status != null)
				status.Text = text;
		}
	}
}
