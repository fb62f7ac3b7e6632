using System;
using System.Threading;
using System.Threading.Tasks;
using Utility;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Reports an event only once a burst of them is over: each new event replaces the one waiting,
	/// and the last is sent after a second without another.
	/// </summary>
	public class DelayedReporter
	{
		private static readonly TimeSpan Delay = TimeSpan.FromSeconds(1);

		private CancellationTokenSource waiting;

		public void ReportEvent(string message, string key, string value)
		{
			waiting?.Cancel();
			waiting = new CancellationTokenSource();
			ReportLater(message, key, value, waiting.Token).DoNotAwait();
		}

		private static async Task ReportLater(string message, string key, string value, CancellationToken token)
		{
			try
			{
				await Task.Delay(Delay, token);
			}
			catch (TaskCanceledException)
			{
				return;
			}
			YandexMetricaPCL.YandexMetrica.Implementation.ReportEvent(message, key, value);
		}
	}
}
