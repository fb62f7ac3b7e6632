// Stand-in for Guava's ListenableFuture (Google.Common.Util.Concurrent) and a future that is done
// when made.
using Android.Runtime;
using Java.Util.Concurrent;

namespace Google.Common.Util.Concurrent
{
	[Register("com/google/common/util/concurrent/ListenableFuture", "", "")]
	public interface IListenableFuture : IJavaObject
	{
		void AddListener(Java.Lang.IRunnable listener, IExecutor executor);
		Java.Lang.Object Get();
	}

	public sealed class DoneFuture : Java.Lang.Object, IListenableFuture
	{
		readonly Java.Lang.Object value;

		public DoneFuture(Java.Lang.Object value) => this.value = value;

		public void AddListener(Java.Lang.IRunnable listener, IExecutor executor) => executor.Execute(listener);

		public Java.Lang.Object Get() => value;
	}
}
