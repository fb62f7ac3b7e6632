// Stand-in for AndroidX.Lifecycle: lifecycle owners and their state, LiveData that tells its
// observers of new values while their owner is started, view models and their store.
using Android.Runtime;

namespace AndroidX.Lifecycle
{
	[Register("androidx/lifecycle/LifecycleOwner", DoNotGenerateAcw = true)]
	public interface ILifecycleOwner : IJavaObject
	{
		Lifecycle Lifecycle { get; }
	}

	[Register("androidx/lifecycle/Lifecycle", DoNotGenerateAcw = true)]
	public abstract class Lifecycle : Java.Lang.Object
	{
		public abstract State CurrentState { get; }

		internal event Action StateChanged;

		protected void OnStateChanged() => StateChanged?.Invoke();

		[Register("androidx/lifecycle/Lifecycle$State", DoNotGenerateAcw = true)]
		public sealed class State : Java.Lang.Object
		{
			readonly int order;
			State(int order, string name) { this.order = order; Name = name; }
			public string Name { get; }
			public static readonly State Destroyed = new State(0, "DESTROYED");
			public static readonly State Initialized = new State(1, "INITIALIZED");
			public static readonly State Created = new State(2, "CREATED");
			public static readonly State Started = new State(3, "STARTED");
			public static readonly State Resumed = new State(4, "RESUMED");
			public bool IsAtLeast(State state) => order >= state.order;
			public override string ToString() => Name;
		}

		[Register("androidx/lifecycle/Lifecycle$Event", DoNotGenerateAcw = true)]
		public sealed class Event : Java.Lang.Object
		{
			Event(State target) { Target = target; }
			internal State Target { get; }
			public static readonly Event OnCreate = new Event(State.Created);
			public static readonly Event OnStart = new Event(State.Started);
			public static readonly Event OnResume = new Event(State.Resumed);
			public static readonly Event OnPause = new Event(State.Started);
			public static readonly Event OnStop = new Event(State.Created);
			public static readonly Event OnDestroy = new Event(State.Destroyed);
		}
	}

	[Register("androidx/lifecycle/LifecycleRegistry", DoNotGenerateAcw = true)]
	public class LifecycleRegistry : Lifecycle
	{
		State state = State.Initialized;

		/// <summary>
		/// The provider argument is ignored and not kept, unlike AndroidX, whose registry holds a
		/// weak reference to it; this stub also has no AddObserver, so the registry only changes
		/// state and raises its internal event.
		/// </summary>
		public LifecycleRegistry(ILifecycleOwner provider)
		{
		}

		public override State CurrentState => state;

		public void HandleLifecycleEvent(Event @event)
		{
			state = @event.Target;
			OnStateChanged();
		}
	}

	[Register("androidx/lifecycle/Observer", DoNotGenerateAcw = true)]
	public interface IObserver : IJavaObject
	{
		void OnChanged(Java.Lang.Object p0);
	}

	[Register("androidx/lifecycle/LiveData", DoNotGenerateAcw = true)]
	public abstract class LiveData : Java.Lang.Object
	{
		readonly List<(IObserver observer, ILifecycleOwner owner, int seen)> observers = new();
		Java.Lang.Object value;
		int version;
		bool hasValue;

		protected LiveData() { }
		protected LiveData(Java.Lang.Object value) { this.value = value; hasValue = true; version = 1; }

		public virtual Java.Lang.Object Value => value;

		public bool HasObservers => observers.Count > 0;

		/// <summary>
		/// Unlike AndroidX, nothing here checks that the call is on the main thread; AndroidX
		/// throws IllegalStateException when SetValue or Observe is called from another thread.
		/// </summary>
		protected virtual void SetValue(Java.Lang.Object value)
		{
			this.value = value;
			hasValue = true;
			version++;
			DispatchAll();
		}

		protected virtual void PostValue(Java.Lang.Object value) => Android.OS.Looper.MainLooper.Enqueue(() => SetValue(value));

		public virtual void Observe(ILifecycleOwner owner, IObserver observer)
		{
			if (owner.Lifecycle.CurrentState == Lifecycle.State.Destroyed)
				return;
			// Adding the same observer again makes a second entry, and each entry gets every
			// value; AndroidX ignores a repeat with the same owner and throws
			// IllegalArgumentException when the owner differs.
			observers.Add((observer, owner, hasValue ? 0 : version));
			owner.Lifecycle.StateChanged += () => {
				if (owner.Lifecycle.CurrentState == Lifecycle.State.Destroyed)
					RemoveObserver(observer);
				else
					DispatchAll();
			};
			DispatchAll();
		}

		public virtual void ObserveForever(IObserver observer)
		{
			observers.Add((observer, null, hasValue ? 0 : version));
			DispatchAll();
		}

		public virtual void RemoveObserver(IObserver observer) => observers.RemoveAll(o => o.observer == observer);

		public virtual void RemoveObservers(ILifecycleOwner owner) => observers.RemoveAll(o => o.owner == owner);

		/// <summary>Each active observer (owner started or forever) gets the latest value once.</summary>
		void DispatchAll()
		{
			if (!hasValue)
				return;
			for (int i = 0; i < observers.Count; i++) {
				var o = observers[i];
				bool active = o.owner == null || o.owner.Lifecycle.CurrentState.IsAtLeast(Lifecycle.State.Started);
				if (!active || o.seen >= version)
					continue;
				observers[i] = (o.observer, o.owner, version);
				o.observer.OnChanged(value);
			}
		}
	}

	[Register("androidx/lifecycle/MutableLiveData", DoNotGenerateAcw = true)]
	public class MutableLiveData : LiveData
	{
		public MutableLiveData() { }
		public MutableLiveData(Java.Lang.Object value) : base(value) { }

		public new virtual void SetValue(Java.Lang.Object value) => base.SetValue(value);

		public new virtual void PostValue(Java.Lang.Object value) => base.PostValue(value);
	}

	[Register("androidx/lifecycle/ViewModel", DoNotGenerateAcw = true)]
	public abstract class ViewModel : Java.Lang.Object
	{
		protected virtual void OnCleared()
		{
		}

		internal void Clear() => OnCleared();
	}

	[Register("androidx/lifecycle/AndroidViewModel", DoNotGenerateAcw = true)]
	public class AndroidViewModel : ViewModel
	{
		public AndroidViewModel(Android.App.Application application)
		{
			Application = application;
		}

		public Android.App.Application Application { get; }
	}

	[Register("androidx/lifecycle/ViewModelStoreOwner", DoNotGenerateAcw = true)]
	public interface IViewModelStoreOwner : IJavaObject
	{
		ViewModelStore ViewModelStore { get; }
	}

	[Register("androidx/lifecycle/ViewModelStore", DoNotGenerateAcw = true)]
	public class ViewModelStore : Java.Lang.Object
	{
		readonly Dictionary<string, ViewModel> models = new();

		internal ViewModel Get(string key) => models.TryGetValue(key, out var m) ? m : null;

		/// <summary>
		/// Replacing a view model under a key that is already taken does not clear the old one
		/// here, while AndroidX calls OnCleared on the model it replaces.
		/// </summary>
		internal void Put(string key, ViewModel model) => models[key] = model;

		public void Clear()
		{
			foreach (var m in models.Values)
				m.Clear();
			models.Clear();
		}
	}

	[Register("androidx/lifecycle/ViewModelProvider", DoNotGenerateAcw = true)]
	public class ViewModelProvider : Java.Lang.Object
	{
		readonly ViewModelStore store;
		readonly IFactory factory;

		public ViewModelProvider(IViewModelStoreOwner owner) : this(owner, null)
		{
		}

		public ViewModelProvider(IViewModelStoreOwner owner, IFactory factory)
		{
			store = owner.ViewModelStore;
			this.factory = factory;
		}

		/// <summary>The owner's view model of the class, made on first use.</summary>
		public Java.Lang.Object Get(Java.Lang.Class modelClass)
		{
			string key = "androidx.lifecycle.ViewModelProvider.DefaultKey:" + modelClass.Name;
			var model = store.Get(key);
			if (model == null) {
				model = (ViewModel)(factory?.Create(modelClass) ?? Create(modelClass.Type));
				store.Put(key, model);
			}
			return model;
		}

		public T Get<T>() where T : ViewModel => (T)Get(Java.Lang.Class.FromType(typeof(T)));

		static Java.Lang.Object Create(Type type)
		{
			var withApplication = type.GetConstructor(new[] { typeof(Android.App.Application) });
			return (Java.Lang.Object)(withApplication != null ? withApplication.Invoke(new object[] { Android.App.Application.Context }) : Activator.CreateInstance(type));
		}

		public interface IFactory : IJavaObject
		{
			Java.Lang.Object Create(Java.Lang.Class modelClass);
		}
	}
}
