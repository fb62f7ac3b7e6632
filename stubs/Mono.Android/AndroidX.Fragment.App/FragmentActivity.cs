// Stand-in for AndroidX.Fragment.App.FragmentActivity: an activity whose fragments follow its
// lifecycle, and whose back stack back pops.
using Android.OS;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
	[Register("androidx/fragment/app/FragmentActivity", DoNotGenerateAcw = true)]
	public class FragmentActivity : AndroidX.Activity.ComponentActivity
	{
		static FragmentActivity()
		{
			Android.Host.Device.FragmentLines = a => a is FragmentActivity fa ? fa.SupportFragmentManager.Describe("") : Enumerable.Empty<string>();
		}

		FragmentManager fragments;
		readonly AndroidX.Activity.OnBackPressedCallback popCallback;

		public FragmentActivity()
		{
			popCallback = new PopBackStackCallback(this);
			OnBackPressedDispatcher.AddCallback(popCallback);
		}

		protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			popCallback = new PopBackStackCallback(this);
			OnBackPressedDispatcher.AddCallback(popCallback);
		}

		public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this);

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SupportFragmentManager.DispatchState(FragmentState.Created);
		}

		internal override void PerformStart()
		{
			SupportFragmentManager.DispatchState(FragmentState.ViewCreated);
			SupportFragmentManager.DispatchState(FragmentState.Started);
			base.PerformStart();
		}

		internal override void PerformResume()
		{
			base.PerformResume();
			SupportFragmentManager.DispatchState(FragmentState.Resumed);
		}

		internal override void PerformPause()
		{
			SupportFragmentManager.DispatchState(FragmentState.Started);
			base.PerformPause();
		}

		internal override void PerformStop()
		{
			SupportFragmentManager.DispatchState(FragmentState.ViewCreated);
			base.PerformStop();
		}

		internal override void PerformDestroy()
		{
			SupportFragmentManager.DispatchState(FragmentState.Initializing);
			base.PerformDestroy();
		}

		internal void OnFragmentBackStackChanged() => popCallback.Enabled = SupportFragmentManager.BackStackEntryCount > 0;

		public virtual void OnAttachFragment(Fragment fragment)
		{
		}

		/// <summary>The activity's options item, else its fragments' (the options panel's items).</summary>
		public override bool OnMenuItemSelected(int featureId, Android.Views.IMenuItem item) =>
			base.OnMenuItemSelected(featureId, item) || featureId == 0 && SupportFragmentManager.DispatchOptionsItemSelected(item);

		/// <summary>
		/// Does nothing, unlike AndroidX, which has the options menu created again so fragments can
		/// change their items.
		/// </summary>
		public void SupportInvalidateOptionsMenu()
		{
		}

		sealed class PopBackStackCallback : AndroidX.Activity.OnBackPressedCallback
		{
			readonly FragmentActivity activity;

			public PopBackStackCallback(FragmentActivity activity) : base(false)
			{
				this.activity = activity;
			}

			public override void HandleOnBackPressed() => activity.SupportFragmentManager.PopBackStackImmediate();
		}
	}
}
