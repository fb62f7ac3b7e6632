/*
 * Fetches the message to show at login or on the main screen from a route found in the QR auth
 * reply. The request sends bundle id, app version, platform, action and, if known, the user id as
 * query parameters. A received message is stamped with the version and receive time and, when
 * caching is requested, written to a per-action JSON file in storage. On any failure other than
 * cancellation it falls back to the cached message, if caching is on, or else returns an empty
 * message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Newtonsoft.Json;
using System.Collections.Specialized;
using Utility.Logger;
using PhoneBook.Core.Private;
using System.IO;
using System.Net.Http;

namespace PhoneBook.Core
{
	public static class ClientMessageHelper
	{
		public enum Platform
		{
			iOS,
			Android
		}

		public enum Action
		{
			Login,
			Main
		}

		public static string LogTag => nameof(ClientMessageHelper);

		public static async Task<ClientMessage> GetClientMessage(IHttpClient httpClient,
																 QrAuthReply qrAuthReply,
																 string bundleId,
																 string version,
																 Platform platform,
																 Action action,
																 bool cache,
																 CancellationToken ct)
		{
			try
			{
				LogManager.LogInfo(LogTag, "Trying to receive client message from server");

				var path = qrAuthReply.Routes.GetClientMessageRoute();

				// Without a route no request is made; an empty message, not null, is returned so
				// callers can test IsEmpty.
				if (string.IsNullOrEmpty(path))
				{
					LogManager.LogInfo(LogTag, "Client message route is null");
					return new ClientMessage();
				}

				var values = new NameValueCollection()
				{
					{"id", bundleId},
					{"app_version", version},
					{"platform", GetPlatformString(platform)},
					{"action", GetActionString(action)}
				};

				if (qrAuthReply.UserId.HasValue)
				{
					values.Add("user_id", qrAuthReply.UserId.Value.ToString());
				}

				var url = UrlHelper.GetQueryWithGetParams(path, values);

				ClientMessage clientMessage;

				using (var responseMessage = await httpClient.GetAsync(url, HttpCompletionOption.ResponseContentRead, ct))
				{
					var newServerResponse = new StringServerResponse(responseMessage.StatusCode, responseMessage.Headers, await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false));

					newServerResponse.EnsureSuccessfullStatusCode();

					var clientMessageString = newServerResponse.ReceivedText;

					// If the body deserializes to null, the next line throws and control falls
					// through to the fallback below.
					clientMessage = JsonConvert.DeserializeObject<ClientMessage>(clientMessageString);
					clientMessage.IsFromServer = true;
					// These stamps are what GetCachedClientMessage later checks for version and
					// age.
					clientMessage.ForVersion = version;
					clientMessage.ReceiveDate = DateTime.Now;

					LogManager.LogInfo(LogTag, $"Client message received from server: {clientMessageString}");
				}

				if (cache)
				{
					clientMessage.Save(GetClientMessagePath(action));
					LogManager.LogInfo(LogTag, $"Client message cached (action={action})");
				}

				return clientMessage;
			}
			catch (TaskCanceledException e)
			{
				// Cancellation is passed on to the caller instead of being replaced by a cached or
				// empty message.
				throw e;
			}
			catch (Exception e)
			{
				LogManager.LogError(LogTag, e.ToString());
				if (cache)
				{
					return GetCachedClientMessage(version, action) ?? new ClientMessage();
				}
				return new ClientMessage();
			}
		}

		public static ClientMessage GetCachedClientMessage(string version, Action action)
		{
			LogManager.LogInfo(LogTag, $"Trying to get client message from cache for action={action}");

			var clientMessage = ClientMessage.Load(GetClientMessagePath(action));

			if (clientMessage == null)
			{
				LogManager.LogInfo(LogTag, "No client message in cache");
				return null;
			}

			// A cached message stamped with a different app version is ignored.
			if (clientMessage.ForVersion != version)
			{
				LogManager.LogInfo(LogTag, $"Client message from cache is for a different version (message for version = {clientMessage.ForVersion}, current version = {version})");
				return null;
			}

			// Example: received at 09:00 and read at 16:59 is about 7.98 hours and is used; read
			// at 17:00 it is exactly 8 and rejected.
			var cachedHours = 8;
			var totalHours = (DateTime.Now - clientMessage.ReceiveDate).TotalHours;

			if (totalHours >= cachedHours)
			{
				LogManager.LogInfo(LogTag, $"Client message from cache is outdated. {totalHours} hours >= {cachedHours}");
				return null;
			}

			LogManager.LogInfo(LogTag, "Client message got from cache");

			return clientMessage;
		}

		static string GetPlatformString(Platform platform)
		{
			switch (platform)
			{
				case Platform.iOS:
					return "iOS";
				case Platform.Android:
					return "android";
			}
			throw new NotSupportedException();
		}

		static string GetActionString(Action action)
		{
			switch (action)
			{
				case Action.Login:
					return "login";
				case Action.Main:
					return "main";
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// One file per action, so login and main messages are cached and expire separately.
		/// </summary>
		static string GetClientMessagePath(Action action)
		{
			return Path.Combine(Storage.Instance.PathToStorage, $"ClientMessage_{GetActionString(action)}.json");
		}
	}
}
