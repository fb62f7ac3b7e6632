/*
 * Holds a message the server may send for display (title, text, blocking flag and buttons), plus
 * the app version and receive time. It is saved to or loaded from a JSON file.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Utility.Logger;
using System.IO;

namespace PhoneBook.Core
{
	public class ClientMessage
	{
		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("message")]
		public string Message { get; set; }

		[JsonProperty("blocking")]
		public bool Blocking { get; set; }

		[JsonProperty("buttons")]
		public List<ClientMessageButton> Buttons { get; set; } = new List<ClientMessageButton>();

		[JsonProperty("forVersion")]
		public string ForVersion { get; set; }

		[JsonProperty("receiveDate")]
		public DateTime ReceiveDate { get; set; }

		[JsonIgnore]
		public bool IsEmpty => string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Message) && !Blocking && Buttons.Count == 0;

		[JsonIgnore]
		public bool IsFromServer { get; set; }

		public void Save(string filepath)
		{
			File.WriteAllText(filepath, Newtonsoft.Json.JsonConvert.SerializeObject(this));
		}

		/// <summary>
		/// Returns null when the file is absent, and also when reading or parsing throws, in which
		/// case the error is logged.
		/// </summary>
		public static ClientMessage Load(string filepath)
		{
			try
			{
				if (File.Exists(filepath))
				{
					return Newtonsoft.Json.JsonConvert.DeserializeObject<ClientMessage>(File.ReadAllText(filepath));
				}
			}
			catch (Exception e)
			{
				LogManager.LogError(nameof(ClientMessage), e.ToString());
			}
			return null;
		}
	}

	public class ClientMessageButton
	{
		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("type")]
		public ClientMessageButtonType Type { get; set; }

		[JsonProperty("link")]
		public string Link { get; set; }
	}
}
