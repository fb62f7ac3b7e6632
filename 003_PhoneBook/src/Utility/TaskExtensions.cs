using System.Threading.Tasks;
using Utility.Logger;

namespace Utility
{
	public static class TaskExtensions
	{
		/// <summary>
		/// Lets a task run on without waiting for it; its failure is logged instead of being lost.
		/// </summary>
		public static void DoNotAwait(this Task task)
		{
			task.ContinueWith(t => LogManager.LogError(nameof(TaskExtensions), t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
