// Stand-in for Android.App.Application: the app's process-wide object; the stand-in host makes it
// from the app's [Application] class and runs OnCreate before any activity.
using Android.Content;
using Android.Runtime;

namespace Android.App
{
	[Register("android/app/Application", DoNotGenerateAcw = true)]
	public partial class Application : ContextWrapper
	{
		public Application()
		{
		}

		protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>The application's context (the running app's Application).</summary>
		public static Context Context { get; internal set; }

		public static SynchronizationContext SynchronizationContext => Android.OS.Looper.MainLooper == null ? null : new Android.OS.LooperSynchronizationContext(Android.OS.Looper.MainLooper);

		public override Context ApplicationContext => this;

		public virtual void OnCreate()
		{
		}

		public virtual void OnLowMemory()
		{
		}

		public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level)
		{
		}

		public virtual void OnTerminate()
		{
		}

		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
		}

		/// <summary>
		/// With no current host device the callback is silently dropped, where Android always keeps
		/// it on the application.
		/// </summary>
		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Android.Host.Device.Current?.LifecycleCallbacks.Add(callback);

		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Android.Host.Device.Current?.LifecycleCallbacks.Remove(callback);

		public interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState);
			void OnActivityDestroyed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState);
			void OnActivityStarted(Activity activity);
			void OnActivityStopped(Activity activity);
		}
	}

	[Register("android/app/ActionBar", DoNotGenerateAcw = true)]
	public abstract class ActionBar : Java.Lang.Object
	{
	}

	public enum TrimMemory
	{
		Complete = 80,
		Moderate = 60,
		Background = 40,
		UiHidden = 20,
		RunningCritical = 15,
		RunningLow = 10,
		RunningModerate = 5,
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
		public bool Conditional { get; set; }
	}
}
