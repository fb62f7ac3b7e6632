// Stand-in for Microsoft.AppCenter.Analytics.Analytics: a service to name at the start, plain.
namespace Microsoft.AppCenter.Analytics
{
	public class Analytics
	{
	}
}
