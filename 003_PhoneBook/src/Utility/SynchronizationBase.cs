using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Utility
{
	/// <summary>
	/// Base for a sync client. A counter under workingLocker tracks nested work, so WorkStarted is
	/// raised only on the 0→1 transition and WorkStopped only on the 1→0 transition, both posted to
	/// the UI context captured at construction.
	/// </summary>
	public abstract class SynchronizationBase
	{
		#region Public properties

		public Uri BaseUri
		{
			get { return httpClient.BaseAddress; }
			protected set { httpClient.BaseAddress = value; }
		}

		#endregion Public properties

		#region Events

		/// <summary>
		/// Происходит при начале синхронизации, если она началась
		/// </summary>
		public event EventHandler WorkStarted;

		/// <summary>
		/// Происходит при окончании синхронизации, если она была начата
		/// </summary>
		public event EventHandler WorkStopped;

		/// <summary>
		/// Происходит при окончании выполнения PerformFullSync()
		/// </summary>
		public event EventHandler<SynchronizationResult> FullSyncEnded;

		#endregion Events

		private object workingLocker = new object();

		protected readonly SynchronizationContext uiThreadContext;

		protected IHttpClient httpClient;

		private volatile int workingCounter = 0;

		private CancellationTokenSource scheduleCts = new CancellationTokenSource();

		private bool isScheduled = false;

		protected CancellationTokenSource cts { get; private set; }

		private bool IsUIThread { get { return SynchronizationContext.Current == uiThreadContext; } }

		protected abstract string ApiPrefix { get; }

		/// <summary>
		/// Must be constructed on the UI thread because events are posted to the context captured
		/// here. Constructing without a current context throws.
		/// </summary>
		protected internal SynchronizationBase()
		{
			//Важно, чтобы синхронизация вызовалась из основного потока приложения
			uiThreadContext = SynchronizationContext.Current;

			//Если не инициализирован текущий контекст, то выходим
			if (uiThreadContext == null)
			{
				throw new Exception("SynchronizationContext.Current is null. Call Core from MainThread or try to use it later.");
			}

			//Создаем cts
			CancelAllRequests();
		}

		public static void Log(string format, params object[] arg)
		{
			Console.WriteLine(format, arg);
		}

		public static void LogDebug(string format, params object[] arg)
		{
		}

		/// <summary>
		/// Cancels in-flight HTTP requests and the current token, then installs a fresh source, so
		/// later requests run while earlier callers still see cancellation.
		/// </summary>
		public void CancelAllRequests()
		{
			//Отменяем запросы
			if (httpClient != null)
			{
				httpClient.CancelPendingRequests();
			}

			//Отменяем активные задачи
			if (cts != null)
			{
				cts.Cancel();
			}

			//Создаем новый cts
			cts = new CancellationTokenSource();
		}

		protected string GetApiRelativeUrl(string relativeUrl)
		{
			if (!string.IsNullOrEmpty(ApiPrefix))
			{
				return string.Format("{0}/{1}", ApiPrefix.Trim('/'), relativeUrl.TrimStart('/'));
			}

			return relativeUrl.TrimStart('/');
		}

		/// <summary>
		/// Polls every 10 ms until the counter reaches zero. It returns immediately if no work is
		/// running.
		/// </summary>
		public virtual async Task WaitForWorkCompleted()
		{
			while (workingCounter > 0)
			{
				await Task.Delay(10).ConfigureAwait(false);
			}
		}

		protected virtual void RaiseWorkStartedEvent()
		{
			uiThreadContext.Post(s => { OnWorkStarted(EventArgs.Empty); }, null);
		}

		protected virtual void RaiseWorkStoppedEvent()
		{
			uiThreadContext.Post(s => { OnWorkStopped(EventArgs.Empty); }, null);
		}

		/// <summary>
		/// The check and the increment both run under workingLocker, and StartedWork re-takes the
		/// same lock reentrantly, so two callers cannot both see zero and start.
		/// </summary>
		protected virtual bool StartWorkIfNotWorking()
		{
			lock (workingLocker)
			{
				if (workingCounter == 0)
				{
					StartedWork();
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The UI event is raised outside the lock so that Post is never called while the lock is
		/// held.
		/// </summary>
		protected virtual void StartedWork()
		{
			bool needToInvokeStarted = false;

			lock (workingLocker)
			{
				if (workingCounter == 0)
				{
					needToInvokeStarted = true;
				}

				workingCounter++;
			}

			if (needToInvokeStarted)
			{
				RaiseWorkStartedEvent();
			}
		}

		/// <summary>
		/// Every StartedWork must be paired with exactly one call here. An extra call drives the
		/// counter below zero, and then the stopped event is not raised at zero.
		/// </summary>
		protected virtual void StoppedWork()
		{
			bool needToInvokeStopped = false;

			lock (workingLocker)
			{
				workingCounter--;

				if (workingCounter == 0)
				{
					needToInvokeStopped = true;
				}
			}

			if (needToInvokeStopped)
			{
				RaiseWorkStoppedEvent();
			}
		}

		public bool IsWorking
		{
			get
			{
				lock (workingLocker)
				{
					return workingCounter > 0;
				}
			}
		}

		/// <summary>
		/// This is async void, so callers cannot await it or observe errors. Cancellation through
		/// Unschedule ends up in the catch as TaskCanceledException and clears isScheduled.
		/// </summary>
		public async void Schedule(double dueSeconds, double periodSeconds)
		{
			try
			{
				isScheduled = true;

				// The source is captured once, so Unschedule cancels this loop even though it
				// swaps in a new source for later Schedule calls.
				CancellationTokenSource localCts = scheduleCts;

				//Дожидаемся первой синхронизации
				if (dueSeconds > 0)
				{
					await Task.Delay(TimeSpan.FromSeconds(dueSeconds), localCts.Token).ConfigureAwait(false);
				}

				//Циклически синхронизируемся
				while (!localCts.IsCancellationRequested)
				{
					DateTime startDt = DateTime.Now;
					// Each run starts roughly periodSeconds after the previous start. For example,
					// with a period of 60 and a 15 s sync, the loop waits 45 s; a sync that lasts
					// longer than the period starts the next run at once.
					await ScheduledAction().ConfigureAwait(false);

					//Считаем, сколько времени заняла синхронизация
					double syncDurationSeconds = (DateTime.Now - startDt).TotalSeconds;

					//Считаем, сколько нужно дождаться еще
					double delayRemainingSeconds = periodSeconds - syncDurationSeconds;

					//Дожидаемся следующего запуска
					if (delayRemainingSeconds > 0)
					{
						await Task.Delay(TimeSpan.FromSeconds(delayRemainingSeconds), localCts.Token).ConfigureAwait(false);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Exception in scheduling: {0}", ex.Message);
				LogDebug("Exception in scheduling: {0}", ex);
			}
			finally
			{
				isScheduled = false;
			}
		}

		/// <summary>
		/// Only loops started before this call are cancelled. The replacement source lets a later
		/// Schedule run.
		/// </summary>
		public void Unschedule()
		{
			scheduleCts.Cancel();
			scheduleCts = new CancellationTokenSource();
		}

		public bool IsScheduled
		{
			get { return isScheduled; }
		}

		protected virtual async Task ScheduledAction()
		{
			await PerformFullSyncIfNotSyncing(true).ConfigureAwait(false);
		}

		/// <summary>
		/// Проверяет, не выполняется ли синронизация и если не выполняется, то запускает ее
		/// </summary>
		/// <returns>Возвращает выполненный Task, если синхронизация уже выполняется. В этом случае PerformFullSync() не вызывается
		/// Иначе возвращается и выполняется задача PerformFullSync</returns>
		public async Task<SynchronizationResult> PerformFullSyncIfNotSyncing(bool raiseFullSyncEndedEvent)
		{
			//Определяем, можно ли запустить синхронизацию
			if (StartWorkIfNotWorking())
			{
				try
				{
					//Try-catch, чтобы случай, когда PerformFullSync выбросил исключение, не обработался в UnobservedTaskException (игнорил бы UnobservedTaskException)
					try
					{
						using (TimeMeasurer measurer = TimeMeasurer.Start("Synchronization"))
						{
							// When called on the UI thread, the sync is moved to the thread pool
							// so that a synchronous start inside PerformFullSync does not block
							// the UI.
							SynchronizationResult synchronizationResult = await (IsUIThread ? Task.Run(new Func<Task<SynchronizationResult>>(PerformFullSync)) : PerformFullSync()).ConfigureAwait(false);

							if (raiseFullSyncEndedEvent)
							{
								// The result travels as the Post state argument and is cast back
								// on the UI thread. A null result reaches handlers as null.
								uiThreadContext.Post(s => { OnFullSyncEnded(s as SynchronizationResult); }, synchronizationResult);
							}

							return synchronizationResult;
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex);
					}
				}
				finally
				{
					// This runs on every path after a successful start, including exceptions, so
					// the counter returns to zero.
					StoppedWork();
				}
			}

			return new SynchronizationResult(SynchronizationState.AlreadyUpdates, null);
		}

		/// <summary>
		/// Выполняемы метод синхронизацини. Переопределение этого метода необходимо для того, чтобы PerformFullSyncIfNotSyncing работал корректно, а WaitForWorkCompleted ждал выполнения этого переопределенного метода
		/// </summary>
		/// <returns>Возвращает null, если надо игнорировать результат. Иначе - результат синхронизации</returns>
		public abstract Task<SynchronizationResult> PerformFullSync();

		protected virtual void OnWorkStarted(EventArgs e)
		{
			// Copy to a temporary variable to be thread-safe.
			EventHandler workingStarted = WorkStarted;
			if (workingStarted != null)
			{
				workingStarted(this, e);
			}
		}

		protected virtual void OnWorkStopped(EventArgs e)
		{
			// Copy to a temporary variable to be thread-safe.
			EventHandler workingStopped = WorkStopped;
			if (workingStopped != null)
			{
				workingStopped(this, e);
			}
		}

		protected virtual void OnFullSyncEnded(SynchronizationResult e)
		{
			// Copy to a temporary variable to be thread-safe.
			EventHandler<SynchronizationResult> fullSyncEnded = FullSyncEnded;
			if (fullSyncEnded != null)
			{
				fullSyncEnded(this, e);
			}
		}

		/// <summary>
		/// The message comes from the server body when the exception carries a
		/// StringServerResponse. Otherwise it falls back to ex.Message.
		/// </summary>
		protected SynchronizationResult GenerateSynchronizationResultFromEx(Exception ex)
		{
			var syncState = SyncStateFromException.GetSyncStateFromException(ex);
			var sResp = (ex as ServerResponseException)?.Response as StringServerResponse;
			var message = sResp != null ? GetErrorMessageFromServerResponse(sResp) : ex.Message;
			return new SynchronizationResult(syncState, ex.ToString(), message);
		}

		protected virtual string GetErrorMessageFromServerResponse(StringServerResponse response)
		{
			return response.ReceivedText;
		}

		/// <summary>
		/// Work is counted for the whole call, so WaitForWorkCompleted and IsWorking cover nested
		/// actions. Cancellation is checked before and after the task, so a result that finishes
		/// after CancelAllRequests is discarded with OperationCanceledException.
		/// </summary>
		protected async Task<T> SynchronizationActionAsync<T>(Func<Task<T>> task, IMultiProgress progress = null)
		{
			try
			{
				StartedWork();

				//Делаем локальную копию токена, чтобы ссылка не потерялась при необходимости создать новый токен (при отмене операций)
				CancellationToken tokenLocal = cts.Token;
				tokenLocal.ThrowIfCancellationRequested();

				var result = await task();

				tokenLocal.ThrowIfCancellationRequested();

				return result;
			}
			finally
			{
				//если список пуст, то отобразится вся полоска просся (хотя если задача прервалась, то прогресс будет уже давно пройден)
				if (progress != null)
				{
					progress.Report(1);
					progress.ReportMessage(string.Empty);
				}

				StoppedWork();
			}
		}

		/// <summary>
		/// Never throws. It returns a failure result with default(T) instead, including on
		/// cancellation.
		/// </summary>
		protected async Task<Tuple<SynchronizationResult, T>> SynchronizationActionSafeAsync<T>(Func<Task<T>> task, IMultiProgress progress)
		{
			try
			{
				var result = await SynchronizationActionAsync(task, progress);
				return new Tuple<SynchronizationResult, T>(SynchronizationResult.CreateSuccessful(), result);
			}
			catch (Exception ex)
			{
				var reason = GenerateSynchronizationResultFromEx(ex);
				return new Tuple<SynchronizationResult, T>(reason, default(T));
			}
		}

		protected async Task<StringServerResponse> GenerateStringServerResponse(HttpResponseMessage responseMessage)
		{
			//Генерируем подробный ответ
			string strMessage = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
			return new StringServerResponse(responseMessage.StatusCode, responseMessage.Headers, strMessage);
		}

		#region Upload/Download

		/// <summary>
		/// The content is fully read before the status check, so the error body is still available
		/// in the thrown response.
		/// </summary>
		protected async Task<StringServerResponse> GetStringResponseAsync(string serviceUrl)
		{
			//Формируем запрос
			using (var responseMessage = await httpClient.GetAsync(serviceUrl, HttpCompletionOption.ResponseContentRead, cts.Token).ConfigureAwait(false))
			{
				//Генерируем подробный ответ
				var stringServerResponse = await GenerateStringServerResponse(responseMessage).ConfigureAwait(false);

				//Выбрасываем исключение, если был неуспешный StatusCode
				stringServerResponse.EnsureSuccessfullStatusCode();

				return stringServerResponse;
			}
		}

		protected Task<StringServerResponse> GetStringResponseAsync(string serviceUrl, NameValueCollection getData)
		{
			//Формируем querystring из get параметров
			string serviceUrlWithQueryStr = UrlHelper.GetQueryWithGetParams(serviceUrl, getData);
			return GetStringResponseAsync(serviceUrlWithQueryStr);
		}

		protected Task<StringServerResponse> GetStringResponseAsync(string serviceUrl, string key, string value)
		{
			var getData = new NameValueCollection() { [key] = value };
			return GetStringResponseAsync(serviceUrl, getData);
		}

		protected Task<StringServerResponse> GetStringResponseAsync(string serviceUrl, string key1, string value1, string key2, string value2)
		{
			var getData = new NameValueCollection() { [key1] = value1, [key2] = value2 };
			return GetStringResponseAsync(serviceUrl, getData);
		}

		protected async Task<StringServerResponse> PostStringResponseAsync(string serviceUrl, HttpContent content)
		{
			//Формируем запрос
			using (var responseMessage = await httpClient.PostAsync(serviceUrl, content, cts.Token).ConfigureAwait(false))
			{
				//Генерируем подробный ответ
				var stringServerResponse = await GenerateStringServerResponse(responseMessage);

				//Выбрасываем исключение, если был неуспешный StatusCode
				stringServerResponse.EnsureSuccessfullStatusCode();

				return stringServerResponse;
			}
		}

		protected Task<StringServerResponse> PostStringResponseAsync(string serviceUrl, IEnumerable<KeyValuePair<string, string>> formUrlEncodedContent)
		{
			var content = new FormUrlEncodedContent(formUrlEncodedContent);
			return PostStringResponseAsync(serviceUrl, content);
		}

		protected Task<StringServerResponse> PostStringResponseAsyncWidthGetParams(string serviceUrl, IEnumerable<KeyValuePair<string, HttpContent>> multipartFormDataContent, NameValueCollection getData)
		{
			//Формируем querystring из get параметров
			string serviceUrlWithQueryStr = UrlHelper.GetQueryWithGetParams(serviceUrl, getData);

			//Формируем контент
			var content = new MultipartFormDataContent();
			foreach (var item in multipartFormDataContent)
				content.Add(item.Value, item.Key);// параметр name должен быть в кавычках, иначе с сервера не распарсится json //Именно так формируется MultipartData, если ставить вручную, то кавычки появляются лишние

			return PostStringResponseAsync(serviceUrlWithQueryStr, content);
		}

		protected Task<StringServerResponse> PostStringResponseAsync(string serviceUrl, IEnumerable<KeyValuePair<string, HttpContent>> multipartFormDataContent)
		{
			var content = new MultipartFormDataContent();
			foreach (var item in multipartFormDataContent)
				content.Add(item.Value, item.Key);

			return PostStringResponseAsync(serviceUrl, content);
		}

		protected Task<StringServerResponse> PostStringResponseAsMultipartContentAsync(string serviceUrl, IEnumerable<KeyValuePair<string, string>> postData)
		{
			List<KeyValuePair<string, HttpContent>> multipartFormDataContent = new List<KeyValuePair<string, HttpContent>>();
			foreach (var gd in postData)
				multipartFormDataContent.Add(new KeyValuePair<string, HttpContent>(gd.Key, new StringContent(gd.Value)));

			return PostStringResponseAsync(serviceUrl, multipartFormDataContent);
		}

		protected Task<StringServerResponse> PostStringResponseAsync(string serviceUrl, string stringContent)
		{
			var content = new StringContent(stringContent);
			return PostStringResponseAsync(serviceUrl, content);
		}

		protected async Task<StringServerResponse> PutStringResponseAsync(string serviceUrl, HttpContent content)
		{
			//Формируем запрос
			using (var responseMessage = await httpClient.PutAsync(serviceUrl, content, cts.Token).ConfigureAwait(false))
			{
				//Генерируем подробный ответ
				var stringServerResponse = await GenerateStringServerResponse(responseMessage);

				//Выбрасываем исключение, если был неуспешный StatusCode
				stringServerResponse.EnsureSuccessfullStatusCode();

				return stringServerResponse;
			}
		}

		protected Task<StringServerResponse> PutStringResponseAsync(string serviceUrl, IEnumerable<KeyValuePair<string, string>> putData)
		{
			var content = new FormUrlEncodedContent(putData);
			return PutStringResponseAsync(serviceUrl, content);
		}

		protected async Task<StringServerResponse> DeleteStringResponseAsync(string serviceUrl)
		{
			//Формируем запрос
			using (var responseMessage = await httpClient.DeleteAsync(serviceUrl, cts.Token).ConfigureAwait(false))
			{
				//Генерируем подробный ответ
				var stringServerResponse = await GenerateStringServerResponse(responseMessage);

				//Выбрасываем исключение, если был неуспешный StatusCode
				stringServerResponse.EnsureSuccessfullStatusCode();

				return stringServerResponse;
			}
		}

		protected async Task<StringServerResponse> PatchStringResponseAsync(string serviceUrl)
		{
			var request = new HttpRequestMessage()
			{
				Method = new HttpMethod("PATCH"),
				RequestUri = new Uri(serviceUrl, UriKind.Relative),
			};

			//Формируем запрос
			using (var responseMessage = await httpClient.SendAsync(request, cts.Token).ConfigureAwait(false))
			{
				//Генерируем подробный ответ
				var stringServerResponse = await GenerateStringServerResponse(responseMessage);

				//Выбрасываем исключение, если был неуспешный StatusCode
				stringServerResponse.EnsureSuccessfullStatusCode();

				return stringServerResponse;
			}
		}

		protected Task DownloadFileAsync(string serviceUrl, string localFilePath, CancellationToken token, IProgress<double> progress = null)
		{
			return FileDownloadUtil.DownloadFileAsync(httpClient, serviceUrl, localFilePath, token, progress, 65536);
		}

		#endregion Upload/Download
	}
}
