// Stand-in for AndroidX.Fragment.App.FragmentManager and FragmentTransaction: the fragments of an
// activity (or of a parent fragment), transactions that add, replace and remove them, and the back
// stack that undoes them. Fragments follow their host's lifecycle.
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
	[Register("androidx/fragment/app/FragmentManager", DoNotGenerateAcw = true)]
	public class FragmentManager : Java.Lang.Object
	{
		readonly List<Fragment> added = new();
		readonly List<Fragment> inBackStack = new();
		readonly List<BackStackRecord> backStack = new();
		readonly List<BackStackRecord> pending = new();
		readonly List<IOnBackStackChangedListener> backStackListeners = new();
		FragmentState hostState = FragmentState.Initializing;
		bool executing, scheduled;
		int nextId = 1;

		internal FragmentManager(FragmentActivity activity)
		{
			Activity = activity;
		}

		internal FragmentManager(Fragment parent)
		{
			ParentFragment = parent;
			hostState = parent.State;
		}

		FragmentActivity Activity { get; }

		internal Fragment ParentFragment { get; }

		internal FragmentActivity HostActivity => Activity ?? ParentFragment?.Activity;

		public IList<Fragment> Fragments => added.ToList();

		public int BackStackEntryCount => backStack.Count;

		public bool IsDestroyed => hostState == FragmentState.Initializing && Activity?.IsDestroyed == true;

		/// <summary>
		/// Always false, so commits do not fail for state loss, unlike AndroidX, where it turns
		/// true once the host has saved its state and a plain Commit then throws.
		/// </summary>
		public bool IsStateSaved => false;

		public event EventHandler BackStackChanged;

		public FragmentTransaction BeginTransaction() => new BackStackRecord(this);

		public Fragment FindFragmentByTag(string tag) =>
			tag == null ? null : added.LastOrDefault(f => f.Tag == tag) ?? inBackStack.LastOrDefault(f => f.Tag == tag);

		public Fragment FindFragmentById(int id) =>
			added.LastOrDefault(f => f.Id == id || f.ContainerId == id) ?? inBackStack.LastOrDefault(f => f.Id == id || f.ContainerId == id);

		public IBackStackEntry GetBackStackEntryAt(int index) => backStack[index];

		public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => backStackListeners.Add(listener);

		public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) => backStackListeners.Remove(listener);

		internal void Enqueue(BackStackRecord record)
		{
			pending.Add(record);
			if (scheduled)
				return;
			scheduled = true;
			Looper.MainLooper.Enqueue(() => ExecutePendingTransactions());
		}

		/// <summary>Runs the committed transactions now.</summary>
		public bool ExecutePendingTransactions()
		{
			scheduled = false;
			if (executing)
				return false;
			bool any = false;
			executing = true;
			try {
				while (pending.Count > 0) {
					var record = pending[0];
					pending.RemoveAt(0);
					Execute(record);
					any = true;
				}
			} finally {
				executing = false;
			}
			return any;
		}

		internal void ExecuteNow(BackStackRecord record)
		{
			bool wasExecuting = executing;
			executing = true;
			try {
				Execute(record);
			} finally {
				executing = wasExecuting;
			}
		}

		void Execute(BackStackRecord record)
		{
			foreach (var op in record.Ops.ToList()) {
				switch (op.Command) {
					case OpCommand.Add:
						Add(op.Fragment, op.ContainerId, op.Tag);
						break;
					case OpCommand.Replace:
						// As on Android, the container's fragments are removed from the last added down, so a pop adds them back in their order.
						foreach (var old in added.Where(f => f.ContainerId == op.ContainerId).Reverse().ToList()) {
							record.Ops.Insert(record.Ops.IndexOf(op), new Op(OpCommand.Remove, old, old.ContainerId, old.Tag));
							Remove(old, record.AddToBackStackCalled);
						}
						op.Command = OpCommand.Add;
						Add(op.Fragment, op.ContainerId, op.Tag);
						break;
					case OpCommand.Remove:
						Remove(op.Fragment, record.AddToBackStackCalled);
						break;
					case OpCommand.Hide:
						SetHidden(op.Fragment, true);
						break;
					case OpCommand.Show:
						SetHidden(op.Fragment, false);
						break;
					case OpCommand.Detach:
						if (added.Remove(op.Fragment)) {
							MoveTo(op.Fragment, FragmentState.Created);
							op.Fragment.IsDetached = true;
						}
						break;
					case OpCommand.Attach:
						if (!added.Contains(op.Fragment)) {
							op.Fragment.IsDetached = false;
							added.Add(op.Fragment);
							MoveTo(op.Fragment, hostState);
						}
						break;
				}
			}
			if (record.AddToBackStackCalled) {
				backStack.Add(record);
				OnBackStackChanged();
			}
		}

		void Add(Fragment fragment, int containerId, string tag)
		{
			if (added.Contains(fragment))
				throw new Java.Lang.IllegalStateException($"Fragment already added: {fragment}");
			inBackStack.Remove(fragment);
			fragment.FragmentManager = this;
			fragment.ContainerId = containerId;
			fragment.Id = containerId;
			if (tag != null)
				fragment.Tag = tag;
			fragment.IsRemoving = false;
			added.Add(fragment);
			MoveTo(fragment, hostState);
		}

		void Remove(Fragment fragment, bool keepInBackStack)
		{
			if (!added.Remove(fragment))
				return;
			fragment.IsRemoving = true;
			if (keepInBackStack) {
				inBackStack.Add(fragment);
				MoveTo(fragment, FragmentState.Created);
			} else {
				MoveTo(fragment, FragmentState.Initializing);
				fragment.FragmentManager = null;
			}
		}

		void SetHidden(Fragment fragment, bool hidden)
		{
			if (fragment.IsHidden == hidden)
				return;
			fragment.IsHidden = hidden;
			if (fragment.View != null)
				fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
			fragment.OnHiddenChanged(hidden);
		}

		void OnBackStackChanged()
		{
			foreach (var l in backStackListeners.ToList())
				l.OnBackStackChanged();
			BackStackChanged?.Invoke(this, EventArgs.Empty);
			HostActivity?.OnFragmentBackStackChanged();
		}

		#region Back stack

		public void PopBackStack() => Looper.MainLooper.Enqueue(() => PopBackStackImmediate());

		public void PopBackStack(string name, int flags) => Looper.MainLooper.Enqueue(() => PopBackStackImmediate(name, flags));

		public void PopBackStack(int id, int flags) => Looper.MainLooper.Enqueue(() => PopBackStackImmediate(id, flags));

		public bool PopBackStackImmediate()
		{
			ExecutePendingTransactions();
			if (backStack.Count == 0)
				return false;
			Pop(backStack.Count - 1);
			return true;
		}

		public bool PopBackStackImmediate(string name, int flags)
		{
			ExecutePendingTransactions();
			int index = name == null ? (flags & PopBackStackInclusive) != 0 ? 0 : backStack.Count - 1 : backStack.FindLastIndex(r => r.Name == name);
			if (index < 0)
				return false;
			if (name != null && (flags & PopBackStackInclusive) == 0)
				index++;
			if (index >= backStack.Count)
				return false;
			Pop(index);
			return true;
		}

		public bool PopBackStackImmediate(int id, int flags)
		{
			ExecutePendingTransactions();
			int index = backStack.FindIndex(r => r.Id == id);
			if (index < 0)
				return false;
			if ((flags & PopBackStackInclusive) == 0)
				index++;
			if (index >= backStack.Count)
				return false;
			Pop(index);
			return true;
		}

		/// <summary>Undoes the back stack records from the top down to <paramref name="index"/>.</summary>
		void Pop(int index)
		{
			for (int i = backStack.Count - 1; i >= index; i--) {
				var record = backStack[i];
				backStack.RemoveAt(i);
				for (int j = record.Ops.Count - 1; j >= 0; j--) {
					var op = record.Ops[j];
					// Detach and Attach ops are not undone by a pop, unlike AndroidX, whose pop
					// attaches a detached fragment again and detaches an attached one.
					switch (op.Command) {
						case OpCommand.Add:
							Remove(op.Fragment, false);
							break;
						case OpCommand.Remove:
							Add(op.Fragment, op.ContainerId, op.Tag);
							break;
						case OpCommand.Hide:
							SetHidden(op.Fragment, false);
							break;
						case OpCommand.Show:
							SetHidden(op.Fragment, true);
							break;
					}
				}
			}
			OnBackStackChanged();
		}

		public const int PopBackStackInclusive = 1;

		#endregion

		#region Lifecycle

		/// <summary>Moves the host's fragments along with the host.</summary>
		internal void DispatchState(FragmentState state)
		{
			hostState = state;
			var fragments = state == FragmentState.Initializing ? added.Concat(inBackStack).ToList() : added.ToList();
			if (state < FragmentState.Resumed)
				fragments.Reverse();
			foreach (var fragment in fragments)
				MoveTo(fragment, state);
			if (state == FragmentState.Initializing) {
				added.Clear();
				inBackStack.Clear();
			}
		}

		/// <summary>An options item goes to the shown fragments that have a menu (and their children) until one handles it.</summary>
		internal bool DispatchOptionsItemSelected(Android.Views.IMenuItem item) =>
			added.ToList().Any(f => !f.IsHidden && (f.HasOptionsMenu && f.OnOptionsItemSelected(item) || f.ChildManagerIfAny?.DispatchOptionsItemSelected(item) == true));

		internal void DispatchViewCreated()
		{
			if (hostState < FragmentState.ViewCreated)
				DispatchState(FragmentState.ViewCreated);
		}

		void MoveTo(Fragment f, FragmentState target)
		{
			while (f.State < target) {
				switch (f.State) {
					case FragmentState.Initializing:
						f.PerformAttach(HostActivity);
						break;
					case FragmentState.Attached:
						f.PerformCreate(null);
						break;
					case FragmentState.Created:
						f.PerformCreateView(Container(f));
						break;
					case FragmentState.ViewCreated:
						f.PerformStart();
						break;
					case FragmentState.Started:
						f.PerformResume();
						break;
				}
			}
			while (f.State > target) {
				switch (f.State) {
					case FragmentState.Resumed:
						f.PerformPause();
						break;
					case FragmentState.Started:
						f.PerformStop();
						break;
					case FragmentState.ViewCreated:
						f.PerformDestroyView();
						break;
					case FragmentState.Created:
						f.PerformDestroy();
						break;
					case FragmentState.Attached:
						f.PerformDetach();
						break;
				}
			}
		}

		ViewGroup Container(Fragment f)
		{
			if (f.ContainerId == 0)
				return null;
			var container = Activity != null ? Activity.FindViewById(f.ContainerId) : ParentFragment?.View?.FindViewById(f.ContainerId);
			return container as ViewGroup ?? throw new Java.Lang.IllegalArgumentException(
				$"No view found for id 0x{f.ContainerId:x} ({Android.Content.Res.ResourceTable.Current.NameOf(f.ContainerId)}) for fragment {f}");
		}

		/// <summary>The fragments a person sees, for the stand-in host's screen.</summary>
		internal IEnumerable<string> Describe(string indent)
		{
			foreach (var f in added) {
				yield return $"{indent}fragment {f.GetType().FullName}{(f.Tag != null ? $" ({f.Tag})" : "")}{(f.IsHidden ? " [hidden]" : "")}";
				if (f.ChildManagerIfAny != null)
					foreach (var line in f.ChildManagerIfAny.Describe(indent + "  "))
						yield return line;
			}
		}

		#endregion

		internal int NextId() => nextId++;

		public interface IOnBackStackChangedListener : IJavaObject
		{
			void OnBackStackChanged();
		}

		public interface IBackStackEntry : IJavaObject
		{
			int Id { get; }
			string Name { get; }
		}
	}

	enum OpCommand
	{
		Add,
		Replace,
		Remove,
		Hide,
		Show,
		Detach,
		Attach,
	}

	sealed class Op
	{
		public Op(OpCommand command, Fragment fragment, int containerId, string tag)
		{
			Command = command;
			Fragment = fragment;
			ContainerId = containerId;
			Tag = tag;
		}

		public OpCommand Command { get; set; }
		public Fragment Fragment { get; }
		public int ContainerId { get; }
		public string Tag { get; }
	}

	[Register("androidx/fragment/app/FragmentTransaction", DoNotGenerateAcw = true)]
	public abstract class FragmentTransaction : Java.Lang.Object
	{
		internal List<Op> Ops { get; } = new();
		internal bool AddToBackStackCalled { get; private set; }
		internal string Name { get; private set; }

		FragmentTransaction Op(OpCommand command, Fragment fragment, int containerId = 0, string tag = null)
		{
			Ops.Add(new Op(command, fragment, containerId, tag));
			return this;
		}

		public FragmentTransaction Add(Fragment fragment, string tag) => Op(OpCommand.Add, fragment, 0, tag);
		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(OpCommand.Add, fragment, containerViewId);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(OpCommand.Add, fragment, containerViewId, tag);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(OpCommand.Replace, fragment, containerViewId);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(OpCommand.Replace, fragment, containerViewId, tag);
		public FragmentTransaction Remove(Fragment fragment) => Op(OpCommand.Remove, fragment);
		public FragmentTransaction Hide(Fragment fragment) => Op(OpCommand.Hide, fragment);
		public FragmentTransaction Show(Fragment fragment) => Op(OpCommand.Show, fragment);
		public FragmentTransaction Detach(Fragment fragment) => Op(OpCommand.Detach, fragment);
		public FragmentTransaction Attach(Fragment fragment) => Op(OpCommand.Attach, fragment);

		public FragmentTransaction AddToBackStack(string name)
		{
			AddToBackStackCalled = true;
			Name = name;
			return this;
		}

		/// <summary>
		/// Returns the transaction unchanged, so a later AddToBackStack still succeeds, unlike
		/// AndroidX, where it then throws.
		/// </summary>
		public FragmentTransaction DisallowAddToBackStack() => this;
		/// <summary>
		/// These calls, down to SetPrimaryNavigationFragment, return the transaction and do
		/// nothing: no animation, transition or shared element plays, reordering is not applied and
		/// no primary navigation fragment is set, unlike AndroidX.
		/// </summary>
		public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
		public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
		public FragmentTransaction SetTransition(int transit) => this;
		public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
		public FragmentTransaction AddSharedElement(View sharedElement, string name) => this;
		public FragmentTransaction SetPrimaryNavigationFragment(Fragment fragment) => this;
		/// <summary>
		/// AndroidX's RunOnCommit forbids adding the transaction to the back stack; this one does
		/// not.
		/// </summary>
		public FragmentTransaction RunOnCommit(Action runnable) { commitActions.Add(runnable); return this; }
		protected readonly List<Action> commitActions = new();
		public bool IsEmpty => Ops.Count == 0;

		public abstract int Commit();
		public abstract int CommitAllowingStateLoss();
		public abstract void CommitNow();
		public abstract void CommitNowAllowingStateLoss();
	}

	sealed class BackStackRecord : FragmentTransaction, FragmentManager.IBackStackEntry
	{
		readonly FragmentManager manager;
		bool committed;

		public BackStackRecord(FragmentManager manager)
		{
			this.manager = manager;
		}

		public int Id { get; private set; } = -1;

		string FragmentManager.IBackStackEntry.Name => Name;

		void CheckNotCommitted()
		{
			if (committed)
				throw new Java.Lang.IllegalStateException("commit already called");
			committed = true;
			if (AddToBackStackCalled)
				Id = manager.NextId();
		}

		public override int Commit()
		{
			CheckNotCommitted();
			manager.Enqueue(this);
			foreach (var a in commitActions)
				Android.OS.Looper.MainLooper.Enqueue(a);
			return Id;
		}

		public override int CommitAllowingStateLoss() => Commit();

		public override void CommitNow()
		{
			if (AddToBackStackCalled)
				throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
			CheckNotCommitted();
			manager.ExecuteNow(this);
			foreach (var a in commitActions)
				a();
		}

		public override void CommitNowAllowingStateLoss() => CommitNow();
	}
}
