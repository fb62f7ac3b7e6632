using System;
using System.Threading.Tasks;
using Utility.Logger;

namespace Utility
{
	/// <summary>
	/// Base of an app's data manager: its encrypted config, opening and closing the core (the
	/// storage the subclass opens in Open), clearing the storage, and the scheduled synchronization
	/// of the object set by SetSynchronizationObject.
	/// </summary>
	public abstract class DataManagerBase
	{
		const string logTag = "DataManagerBase";

		protected Config config;

		SynchronizationBase synchronizationObject;

		/// <summary>
		/// True between OpenCore and ClearStorage.
		/// </summary>
		public bool IsOpened { get; private set; }

		protected abstract string PathToStorage { get; }

		protected abstract void Open();

		protected abstract void Close();

		protected virtual void OnStorageCleared()
		{
		}

		/// <summary>
		/// The config is kept in the folder at path, encrypted with the key and initialization vector.
		/// </summary>
		protected void InitConfig(string path, string cryptKey, string initializationVector)
		{
			config = new Config(path, cryptKey, initializationVector);
		}

		protected void LogDebug(string message)
		{
			LogManager.LogDebug(logTag, message);
		}

		protected void SetSynchronizationObject(SynchronizationBase synchronization)
		{
			synchronizationObject = synchronization;
		}

		public void OpenCore()
		{
			Open();
			IsOpened = true;
		}

		/// <summary>
		/// Closes the core and erases the storage folder; the core stays closed until the next
		/// OpenCore. All of it is done before the returned task, so a caller on the synchronization's
		/// path (a server asking to clear the data before it sends new data) finds the storage
		/// cleared when it goes on.
		/// </summary>
		public Task ClearStorage()
		{
			if (IsOpened)
			{
				Close();
				IsOpened = false;
			}
			StorageHelper.SafeEraseDirectory(PathToStorage);
			OnStorageCleared();
			return Task.CompletedTask;
		}

		public virtual void Schedule(double dueSeconds, double periodSeconds)
		{
			synchronizationObject.Schedule(dueSeconds, periodSeconds);
		}

		public virtual void Unschedule()
		{
			synchronizationObject.Unschedule();
		}

		public virtual void StopUpdating()
		{
			synchronizationObject.CancelAllRequests();
		}

		public Task<SynchronizationResult> SynchronizeDataIfNotSyncingAsync(bool raiseFullSyncEndedEvent)
		{
			return synchronizationObject.PerformFullSyncIfNotSyncing(raiseFullSyncEndedEvent);
		}
	}
}
