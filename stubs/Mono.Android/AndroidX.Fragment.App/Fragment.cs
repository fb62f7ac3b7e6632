// Stand-in for AndroidX.Fragment.App.Fragment: a part of a screen with its own lifecycle, driven by
// the FragmentManager that holds it.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Lifecycle;

namespace AndroidX.Fragment.App
{
	[Register("androidx/fragment/app/Fragment", DoNotGenerateAcw = true)]
	public class Fragment : Java.Lang.Object, ILifecycleOwner, IViewModelStoreOwner, View.IOnCreateContextMenuListener
	{
		FragmentManager childFragmentManager;
		readonly LifecycleRegistry lifecycle;
		ViewModelStore viewModelStore;

		public Fragment()
		{
			lifecycle = new LifecycleRegistry(this);
		}

		protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			lifecycle = new LifecycleRegistry(this);
		}

		internal FragmentState State { get; set; }

		/// <summary>The manager that holds this fragment (null when it is not added).</summary>
		public FragmentManager ParentFragmentManager => FragmentManager ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not associated with a fragment manager.");

		public FragmentManager FragmentManager { get; internal set; }

		public FragmentManager ChildFragmentManager => childFragmentManager ??= new FragmentManager(this);

		internal FragmentManager ChildManagerIfAny => childFragmentManager;

		public FragmentActivity Activity => FragmentManager?.HostActivity;

		public Context Context => Activity;

		public Android.Content.Res.Resources Resources => RequireContext().Resources;

		public Fragment ParentFragment => FragmentManager?.ParentFragment;

		public Bundle Arguments { get; set; }

		public string Tag { get; internal set; }

		public int Id { get; internal set; }

		internal int ContainerId { get; set; }

		public View View { get; private set; }

		public Fragment TargetFragment { get; private set; }

		public int TargetRequestCode { get; private set; }

		public bool RetainInstance { get; set; }

		public bool HasOptionsMenu { get; set; }

		public bool UserVisibleHint { get; set; } = true;

		public bool IsAdded => FragmentManager != null && !IsRemoving;

		public bool IsDetached { get; internal set; }

		public bool IsRemoving { get; internal set; }

		public bool IsHidden { get; internal set; }

		public bool IsResumed => State == FragmentState.Resumed;

		public bool IsVisible => IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;

		/// <summary>
		/// Always false, unlike AndroidX, where it turns true once the host has saved its state.
		/// </summary>
		public bool IsStateSaved => false;

		/// <summary>
		/// Always false, whereas AndroidX returns true for a fragment inflated from a layout's
		/// fragment tag.
		/// </summary>
		public bool IsInLayout => false;

		public LayoutInflater LayoutInflater => OnGetLayoutInflater(null);

		public AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle;

		/// <summary>
		/// The fragment itself stands in for its view's lifecycle, so observers added through it
		/// last until the fragment is destroyed, not, as in AndroidX, until its view is destroyed.
		/// </summary>
		public ILifecycleOwner ViewLifecycleOwner => this;

		public ViewModelStore ViewModelStore => viewModelStore ??= new ViewModelStore();

		public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to a context.");

		public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");

		public View RequireView() => View ?? throw new Java.Lang.IllegalStateException($"Fragment {this} did not return a View from onCreateView() or this was called before onCreateView().");

		public Fragment RequireParentFragment() => ParentFragment ?? throw new Java.Lang.IllegalStateException($"Fragment {this} is not a child Fragment.");

		public Bundle RequireArguments() => Arguments ?? throw new Java.Lang.IllegalStateException($"Fragment {this} does not have any arguments.");

		public string GetString(int resId) => RequireContext().GetString(resId);

		public string GetString(int resId, params Java.Lang.Object[] formatArgs) => RequireContext().GetString(resId, formatArgs);

		public string GetText(int resId) => RequireContext().GetText(resId);

		public void SetTargetFragment(Fragment fragment, int requestCode)
		{
			TargetFragment = fragment;
			TargetRequestCode = requestCode;
		}

		public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

		/// <summary>The result comes back to this fragment, as AndroidX's activity hands it on.</summary>
		public void StartActivityForResult(Intent intent, int requestCode) =>
			Android.Host.Device.Current.StartActivityForCallback(RequireActivity(), intent, (code, data) => OnActivityResult(requestCode, code, data));

		#region Lifecycle callbacks

		public virtual void OnAttach(Context context)
		{
		}

		public virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public virtual LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState) => LayoutInflater.From(RequireContext());

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		/// <summary>
		/// Transitions are not played: the enter transition starts at once whether postponed or not.
		/// </summary>
		public void PostponeEnterTransition()
		{
		}

		public void StartPostponedEnterTransition()
		{
		}

		public Java.Lang.Object SharedElementEnterTransition { get; set; }

		/// <summary>
		/// A long press on the view would open the fragment's context menu; the stand-in has none.
		/// </summary>
		public void RegisterForContextMenu(View view)
		{
		}

		public virtual void OnViewCreated(View view, Bundle savedInstanceState)
		{
		}

		public virtual void OnActivityCreated(Bundle savedInstanceState)
		{
		}

		public virtual void OnViewStateRestored(Bundle savedInstanceState)
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual void OnResume()
		{
		}

		public virtual void OnPause()
		{
		}

		public virtual void OnStop()
		{
		}

		public virtual void OnDestroyView()
		{
		}

		public virtual void OnDestroy()
		{
		}

		public virtual void OnDetach()
		{
		}

		public virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		public virtual void OnHiddenChanged(bool hidden)
		{
		}

		public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
		}

		/// <summary>The device answers at once what it grants; the answer comes to this fragment.</summary>
		public void RequestPermissions(string[] permissions, int requestCode)
		{
			var results = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(permissions, p => Activity.CheckSelfPermission(p)));
			Android.OS.Looper.MainLooper.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, results));
		}

		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
		}

		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
		{
		}

		public virtual bool OnContextItemSelected(IMenuItem item) => false;

		public virtual void OnLowMemory()
		{
		}

		#endregion

		#region Moves (called by FragmentManager)

		internal void PerformAttach(Context context)
		{
			IsDetached = false;
			OnAttach(context);
			State = FragmentState.Attached;
		}

		/// <summary>
		/// MoveTo passes null here, and PerformCreateView passes null to the view callbacks, so
		/// fragments get no saved state back, whereas AndroidX passes the saved bundle when a
		/// fragment is re-created.
		/// </summary>
		internal void PerformCreate(Bundle savedInstanceState)
		{
			OnCreate(savedInstanceState);
			State = FragmentState.Created;
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnCreate);
		}

		internal virtual void PerformCreateView(ViewGroup container)
		{
			var inflater = OnGetLayoutInflater(null);
			View = OnCreateView(inflater, container, null);
			if (View != null) {
				if (container != null && View.Parent == null)
					container.AddView(View);
				OnViewCreated(View, null);
			}
			OnActivityCreated(null);
			OnViewStateRestored(null);
			if (View != null && IsHidden)
				View.Visibility = ViewStates.Gone;
			State = FragmentState.ViewCreated;
			childFragmentManager?.DispatchViewCreated();
		}

		internal virtual void PerformStart()
		{
			OnStart();
			State = FragmentState.Started;
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnStart);
			childFragmentManager?.DispatchState(FragmentState.Started);
		}

		internal void PerformResume()
		{
			OnResume();
			State = FragmentState.Resumed;
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnResume);
			childFragmentManager?.DispatchState(FragmentState.Resumed);
		}

		internal void PerformPause()
		{
			childFragmentManager?.DispatchState(FragmentState.Started);
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnPause);
			OnPause();
			State = FragmentState.Started;
		}

		internal virtual void PerformStop()
		{
			childFragmentManager?.DispatchState(FragmentState.ViewCreated);
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnStop);
			OnStop();
			State = FragmentState.ViewCreated;
		}

		internal virtual void PerformDestroyView()
		{
			childFragmentManager?.DispatchState(FragmentState.Created);
			OnDestroyView();
			if (View?.Parent is ViewGroup parent)
				parent.RemoveView(View);
			View = null;
			State = FragmentState.Created;
		}

		internal void PerformDestroy()
		{
			childFragmentManager?.DispatchState(FragmentState.Initializing);
			lifecycle.HandleLifecycleEvent(AndroidX.Lifecycle.Lifecycle.Event.OnDestroy);
			OnDestroy();
			viewModelStore?.Clear();
			State = FragmentState.Attached;
		}

		internal void PerformDetach()
		{
			OnDetach();
			IsDetached = true;
			State = FragmentState.Initializing;
		}

		#endregion

		public AndroidX.Activity.Result.ActivityResultLauncher RegisterForActivityResult(AndroidX.Activity.Result.Contract.ActivityResultContract contract, AndroidX.Activity.Result.IActivityResultCallback callback) =>
			new AndroidX.Activity.Result.ActivityResultLauncher(() => RequireActivity(), contract, callback);

		public override string ToString() => GetType().Name + (Tag != null ? $" ({Tag})" : "");
	}

	/// <summary>How far a fragment is in its lifecycle.</summary>
	enum FragmentState
	{
		Initializing,
		Attached,
		Created,
		ViewCreated,
		Started,
		Resumed,
	}
}

namespace Android.Views
{
	[Register("android/view/MenuInflater", DoNotGenerateAcw = true)]
	public class MenuInflater : Java.Lang.Object
	{
		/// <summary>
		/// Adds no items to the menu, unlike Android, which fills it from the menu resource.
		/// </summary>
		public void Inflate(int menuRes, IMenu menu)
		{
		}
	}
}
