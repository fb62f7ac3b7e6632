// Stand-in for AndroidX.Activity.ComponentActivity and its back dispatcher: back goes to the
// enabled callbacks, newest first, before the activity finishes.
using Android.Runtime;
using AndroidX.Lifecycle;

namespace AndroidX.Activity
{
	[Register("androidx/activity/ComponentActivity", DoNotGenerateAcw = true)]
	public class ComponentActivity : AndroidX.Core.App.ComponentActivity, ILifecycleOwner, IViewModelStoreOwner
	{
		readonly LifecycleRegistry lifecycle;
		ViewModelStore viewModelStore;

		public ComponentActivity()
		{
			lifecycle = new LifecycleRegistry(this);
			OnBackPressedDispatcher = new OnBackPressedDispatcher(() => base.OnBackPressed());
		}

		protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			lifecycle = new LifecycleRegistry(this);
			OnBackPressedDispatcher = new OnBackPressedDispatcher(() => base.OnBackPressed());
		}

		public OnBackPressedDispatcher OnBackPressedDispatcher { get; }

		public AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle;

		public ViewModelStore ViewModelStore => viewModelStore ??= new ViewModelStore();

		public override void OnBackPressed() => OnBackPressedDispatcher.OnBackPressed();

		internal override void PerformStart()
		{
			base.PerformStart();
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnStart);
		}

		internal override void PerformResume()
		{
			base.PerformResume();
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnResume);
		}

		internal override void PerformPause()
		{
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnPause);
			base.PerformPause();
		}

		internal override void PerformStop()
		{
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnStop);
			base.PerformStop();
		}

		internal override void PerformDestroy()
		{
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnDestroy);
			base.PerformDestroy();
			// Cleared on every destroy; AndroidX keeps the store across a configuration change.
			viewModelStore?.Clear();
		}

		/// <summary>
		/// Works at any time; AndroidX throws if the activity is already started when it registers.
		/// </summary>
		public AndroidX.Activity.Result.ActivityResultLauncher RegisterForActivityResult(AndroidX.Activity.Result.Contract.ActivityResultContract contract, AndroidX.Activity.Result.IActivityResultCallback callback) =>
			new AndroidX.Activity.Result.ActivityResultLauncher(() => this, contract, callback);
	}

	[Register("androidx/activity/OnBackPressedCallback", DoNotGenerateAcw = true)]
	public abstract class OnBackPressedCallback : Java.Lang.Object
	{
		internal OnBackPressedDispatcher Dispatcher { get; set; }

		protected OnBackPressedCallback(bool enabled)
		{
			Enabled = enabled;
		}

		public bool Enabled { get; set; }

		public abstract void HandleOnBackPressed();

		public void Remove() => Dispatcher?.Remove(this);
	}

	[Register("androidx/activity/OnBackPressedDispatcher", DoNotGenerateAcw = true)]
	public sealed class OnBackPressedDispatcher : Java.Lang.Object
	{
		readonly List<OnBackPressedCallback> callbacks = new();
		readonly Action fallback;

		internal OnBackPressedDispatcher(Action fallback)
		{
			this.fallback = fallback;
		}

		public bool HasEnabledCallbacks => callbacks.Any(c => c.Enabled);

		public void AddCallback(OnBackPressedCallback callback)
		{
			callback.Dispatcher = this;
			callbacks.Add(callback);
		}

		/// <summary>
		/// The owner is ignored: AndroidX adds the callback only while the owner is started and
		/// removes it when the owner is destroyed.
		/// </summary>
		public void AddCallback(ILifecycleOwner owner, OnBackPressedCallback callback) => AddCallback(callback);

		internal void Remove(OnBackPressedCallback callback) => callbacks.Remove(callback);

		public void OnBackPressed()
		{
			var callback = callbacks.LastOrDefault(c => c.Enabled);
			if (callback != null)
				callback.HandleOnBackPressed();
			else
				fallback();
		}
	}
}

namespace AndroidX.Core.App
{
	[Register("androidx/core/app/ComponentActivity", DoNotGenerateAcw = true)]
	public class ComponentActivity : Android.App.Activity
	{
		public ComponentActivity()
		{
		}

		protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
