using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Utility.Logger;

namespace Utility
{
	/// <summary>
	/// String settings by key, kept in one file encrypted with TripleDES: the key is the first 24
	/// bytes of the SHA-256 hash of the crypt key text, the initialization vector the 8 bytes of its
	/// text. A missing or unreadable file reads as empty. Setting a key to null removes it.
	/// </summary>
	public class Config
	{
		const string logTag = "Config";
		const string fileName = "config";

		readonly string pathToFile;
		readonly byte[] key;
		readonly byte[] initializationVector;
		readonly Dictionary<string, string> items;

		public Config(string path, string cryptKey, string initializationVector)
		{
			pathToFile = Path.Combine(path, fileName);
			key = SHA256.HashData(Encoding.UTF8.GetBytes(cryptKey))[..24];
			this.initializationVector = Encoding.UTF8.GetBytes(initializationVector);
			items = Load();
		}

		public string GetItem(string key)
		{
			lock (items)
			{
				return items.TryGetValue(key, out var value) ? value : null;
			}
		}

		public bool SetItem(string key, string value)
		{
			return SetItems(new[] { new KeyValuePair<string, string>(key, value) });
		}

		/// <summary>
		/// All items are written in one save; false when the file could not be written.
		/// </summary>
		public bool SetItems(IEnumerable<KeyValuePair<string, string>> list)
		{
			lock (items)
			{
				foreach (var item in list)
				{
					if (item.Value == null)
						items.Remove(item.Key);
					else
						items[item.Key] = item.Value;
				}
				return Save();
			}
		}

		Dictionary<string, string> Load()
		{
			try
			{
				if (File.Exists(pathToFile))
				{
					using var tripleDes = TripleDES.Create();
					tripleDes.Key = key;
					var json = Encoding.UTF8.GetString(tripleDes.DecryptCbc(File.ReadAllBytes(pathToFile), initializationVector));
					return JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
				}
			}
			catch (Exception e)
			{
				LogManager.LogError(logTag, $"Couldn't read {pathToFile}: {e}");
			}
			return new Dictionary<string, string>();
		}

		bool Save()
		{
			try
			{
				using var tripleDes = TripleDES.Create();
				tripleDes.Key = key;
				var json = JsonConvert.SerializeObject(items);
				File.WriteAllBytes(pathToFile, tripleDes.EncryptCbc(Encoding.UTF8.GetBytes(json), initializationVector));
				return true;
			}
			catch (Exception e)
			{
				LogManager.LogError(logTag, $"Couldn't write {pathToFile}: {e}");
				return false;
			}
		}
	}
}
