// Stand-in for Microsoft.AppCenter.AppCenter: plain, it starts no services and sends nothing; the
// install id is made once per run.
namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		static readonly Guid installId = Guid.NewGuid();

		public static bool Configured { get; private set; }

		public static void Start(string appSecret, params Type[] services) => Configured = true;

		public static void SetUserId(string userId)
		{
		}

		public static Task<Guid?> GetInstallIdAsync() => Task.FromResult<Guid?>(installId);
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics
	{
		public static void TrackEvent(string name, IDictionary<string, string> properties = null)
		{
		}
	}
}
