/*
 * Holds the outcome of one synchronization: a state, the full exception text and an error message.
 * Json.NET writes the private readonly fields directly and rebuilds the object through the marked
 * constructor. GetUserFriendlyStateString turns the state into Russian text for the user, unless a
 * static converter has been set, which then takes over for every instance.
 */
using System;
using Newtonsoft.Json;

namespace Utility
{
	public class SynchronizationResult
	{
		/// <summary>
		/// The fields carry the JSON names and the properties are ignored, so each value is written
		/// once and the readonly state survives a round trip.
		/// </summary>
		[JsonProperty]
		readonly SynchronizationState syncState;
		[JsonProperty]
		readonly string exceptionFullText;
		[JsonProperty]
		readonly string errorMessage;

		[JsonIgnore]
		public SynchronizationState SyncState
		{
			get
			{
				return syncState;
			}
		}

		[JsonIgnore]
		public string ExceptionFullText
		{
			get
			{
				return exceptionFullText;
			}
		}

		[JsonIgnore]
		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
		}

		/// <summary>
		/// Only Successful counts, so AlreadyUpdates, returned when a sync is already running,
		/// reports false.
		/// </summary>
		[JsonIgnore]
		public bool IsSuccessful
		{
			get
			{
				return syncState == SynchronizationState.Successful;
			}
		}

		/// <summary>
		/// Конвертер SynchronizationState в человеческую строку
		/// </summary>
		[JsonIgnore]
		public static Func<SynchronizationState, string> UserFriendlyStringConverter { get; set; }

		#region Public static & constructor methods

		public static SynchronizationResult CreateSuccessful()
		{
			return new SynchronizationResult(SynchronizationState.Successful, null);
		}

		public static SynchronizationResult CreateFromMessage(SynchronizationState syncState, string message)
		{
			return new SynchronizationResult(syncState, null, message);
		}

		/// <summary>
		/// Json.NET matches these parameter names to the serialized field names, so renaming either
		/// side stops deserialization from filling them.
		/// </summary>
		[JsonConstructor]
		public SynchronizationResult(
			SynchronizationState syncState,
			string exceptionFullText,
			string errorMessage = null)
		{
			this.syncState = syncState;
			this.exceptionFullText = exceptionFullText;
			this.errorMessage = errorMessage;
		}

		#endregion Public static & constructor methods

		#region Public methods

		public string GetUserFriendlyStateString()
		{
			//Если задан преобразователь, то пользуемся им
			var converter = UserFriendlyStringConverter;
			// The converter is read into a local first, so another thread setting it to null
			// between the check and the call cannot cause a null call.
			if (converter != null)
			{
				return converter(syncState);
			}

			//Иначе заполняем вручную
			string result = null;

			// A state with no case here returns null; OtherError shows errorMessage, or the
			// placeholder when it is null.
			switch (syncState)
			{
				case SynchronizationState.Successful:
					result = "Успешно обновлено";
					break;
				case SynchronizationState.TaskCancelled:
					result = "Операция отменена";
					break;
				case SynchronizationState.Unauthorized:
					result = "Неверный логин/пароль";
					break;
				case SynchronizationState.ServerError:
					result = "Ошибка сервера";
					break;
				case SynchronizationState.ConnectionError:
					result = "Ошибка соединения с сервером. Проверьте подключение к Интернету";
					break;
				case SynchronizationState.ReceivedDataFormatError:
					result = "Ошибка формата данных";
					break;
				case SynchronizationState.AttemptsLimit:
					result = "Превышено число попыток синхронизации";
					break;
				case SynchronizationState.AlreadyUpdates:
					result = "Уже обновляется";
					break;
				case SynchronizationState.OtherError:
					result = errorMessage ?? "<Нет данных>";
					break;
			}

			return result;
		}

		public override string ToString()
		{
			// The last value comes from GetUserFriendlyStateString, so it follows
			// UserFriendlyStringConverter when one is set.
			return string.Format("[SynchronizationResult: SyncState={0}, ExceptionFullText={1}, ErrorMessage={2}, UserFriendlyString={3}]", SyncState, ExceptionFullText, ErrorMessage, GetUserFriendlyStateString());
		}

		#endregion Public methods
	}
}
