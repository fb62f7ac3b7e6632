// Stand-in for Android.App.Application, as far as the app's signer (DocumentManager2's SignNative)
// uses it: the application's context, which the host sets when it starts the app.
using Android.Content;

namespace Android.App
{
	public partial class Application
	{
		public static Context Context { get; protected set; }
	}
}
