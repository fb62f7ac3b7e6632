// Stand-in for AndroidX.Activity.Result: launching for a result through a contract (a permission
// request, another activity) and getting it back in a callback.
using Android.App;
using Android.Content;
using Android.Runtime;

namespace AndroidX.Activity.Result
{
	[Register("androidx/activity/result/ActivityResultCallback", DoNotGenerateAcw = true)]
	public interface IActivityResultCallback : IJavaObject
	{
		void OnActivityResult(Java.Lang.Object p0);
	}

	[Register("androidx/activity/result/ActivityResult", DoNotGenerateAcw = true)]
	public sealed class ActivityResult : Java.Lang.Object
	{
		public ActivityResult(int resultCode, Intent data)
		{
			ResultCode = resultCode;
			Data = data;
		}

		public int ResultCode { get; }
		public Intent Data { get; }
	}

	[Register("androidx/activity/result/ActivityResultLauncher", DoNotGenerateAcw = true)]
	public class ActivityResultLauncher : Java.Lang.Object
	{
		readonly Func<Android.App.Activity> activity;
		readonly Contract.ActivityResultContract contract;
		readonly IActivityResultCallback callback;

		internal ActivityResultLauncher(Func<Android.App.Activity> activity, Contract.ActivityResultContract contract, IActivityResultCallback callback)
		{
			this.activity = activity;
			this.contract = contract;
			this.callback = callback;
		}

		public void Launch(Java.Lang.Object input)
		{
			var host = activity();
			if (contract.GetSynchronousResult(host, input) is Java.Lang.Object immediate) {
				Android.OS.Looper.MainLooper.Enqueue(() => callback.OnActivityResult(immediate));
				return;
			}
			var intent = contract.CreateIntent(host, input);
			Android.Host.Device.Current.StartActivityForCallback(host, intent, (code, data) => callback.OnActivityResult(contract.ParseResult(code, data)));
		}

		/// <summary>
		/// Does nothing here; in AndroidX the launcher is dropped from its registry and a later
		/// Launch throws.
		/// </summary>
		public void Unregister()
		{
		}
	}
}

namespace AndroidX.Activity.Result.Contract
{
	[Register("androidx/activity/result/contract/ActivityResultContract", DoNotGenerateAcw = true)]
	public abstract class ActivityResultContract : Java.Lang.Object
	{
		public abstract Intent CreateIntent(Context context, Java.Lang.Object input);

		public abstract Java.Lang.Object ParseResult(int resultCode, Intent intent);

		public virtual Java.Lang.Object GetSynchronousResult(Context context, Java.Lang.Object input) => null;
	}

	public static class ActivityResultContracts
	{
		/// <summary>The stand-in device grants what the app asks (its devices answer "absent").</summary>
		public sealed class RequestPermission : ActivityResultContract
		{
			/// <summary>
			/// The intent carries no permission extra, unlike AndroidX, which puts the asked
			/// permission in it.
			/// </summary>
			public override Intent CreateIntent(Context context, Java.Lang.Object input) => new Intent("androidx.activity.result.contract.action.REQUEST_PERMISSIONS");
			/// <summary>
			/// Reads only the result code; AndroidX also needs the grant results in the intent's
			/// extras and answers false without them.
			/// </summary>
			public override Java.Lang.Object ParseResult(int resultCode, Intent intent) => Java.Lang.Boolean.ValueOf(resultCode == (int)Android.App.Result.Ok);
			public override Java.Lang.Object GetSynchronousResult(Context context, Java.Lang.Object input) =>
				Java.Lang.Boolean.ValueOf(context.CheckSelfPermission(input?.ToString()) == Android.Content.PM.Permission.Granted);
		}

		public sealed class StartActivityForResult : ActivityResultContract
		{
			public override Intent CreateIntent(Context context, Java.Lang.Object input) => (Intent)input;
			public override Java.Lang.Object ParseResult(int resultCode, Intent intent) => new ActivityResult(resultCode, intent);
		}

		public sealed class GetContent : ActivityResultContract
		{
			public override Intent CreateIntent(Context context, Java.Lang.Object input) => new Intent(Intent.ActionGetContent).SetType(input?.ToString());
			public override Java.Lang.Object ParseResult(int resultCode, Intent intent) => resultCode == (int)Android.App.Result.Ok ? intent?.Data : null;
		}
	}
}
