// Stand-in for Microsoft.AppCenter.AppCenter: plain, it starts nothing and keeps no install id.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		public static void Start(string appSecret, params Type[] services)
		{
		}

		/// <summary>
		/// No install id: null.
		/// </summary>
		public static Task<Guid?> GetInstallIdAsync()
		{
			return Task.FromResult<Guid?>(null);
		}

		public static void SetUserId(string userId)
		{
		}
	}
}
