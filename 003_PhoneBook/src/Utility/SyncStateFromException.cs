/*
 * Maps an exception to a SynchronizationState by its type, testing cancellation, web errors, JSON
 * errors, server responses and unknown hosts in that order, and reports anything else as
 * OtherError.
 */
using System;
using System.Net;
using Java.Net;
using Newtonsoft.Json;

namespace Utility
{
	public static class SyncStateFromException
	{
		public static SynchronizationState GetSyncStateFromException(Exception ex)
		{
			SynchronizationState result = SynchronizationState.Successful;
			
			if(ex is OperationCanceledException) {
				result = SynchronizationState.TaskCancelled;
			}
			else if(ex is System.Net.WebException) {
				result = SynchronizationState.ConnectionError;
			}
			else if(ex is JsonException) {
				result = SynchronizationState.ReceivedDataFormatError;
			}
			else if(ex is ServerResponseException) {
				// Only a 401 Unauthorized status counts as an authorization failure; every other
				// server status becomes ServerError.
				if((ex as ServerResponseException).Response.StatusCode == HttpStatusCode.Unauthorized)
					result = SynchronizationState.Unauthorized;
				else
					result = SynchronizationState.ServerError;
			}
				else if(ex is UnknownHostException) {
				result = SynchronizationState.ConnectionError;
			}
			else {
				result = SynchronizationState.OtherError;
			}
			
			return result;
		}
	}
}
