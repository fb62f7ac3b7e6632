/*
 * Typed access to the application-wide Android SharedPreferences store, reached through
 * PhoneBookApplication.SharedPreferences. Each setter opens an editor, writes one key and calls
 * Apply. Each getter reads one key and returns the supplied default when that key is absent.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace PhoneBook.Droid
{
	public class BaseSettings
	{
		/// <summary>
		/// Apply updates the in-memory preferences at once and writes to disk in the background, so
		/// a Get straight after this call already sees the new value.
		/// </summary>
		public void SetString(string key, string value)
		{
			PhoneBookApplication.SharedPreferences.Edit().PutString(key, value).Apply();
		}

		public string GetString(string key, string defValue = null)
		{
			return PhoneBookApplication.SharedPreferences.GetString(key, defValue);
		}

		public void SetInt(string key, int value)
		{
			PhoneBookApplication.SharedPreferences.Edit().PutInt(key, value).Apply();
		}

		/// <summary>
		/// If the key holds a value of another type, SharedPreferences throws instead of returning
		/// the default.
		/// </summary>
		public int GetInt(string key, int defValue = 0)
		{
			return PhoneBookApplication.SharedPreferences.GetInt(key, defValue);
		}

		public void SetBool(string key, bool value)
		{
			PhoneBookApplication.SharedPreferences.Edit().PutBoolean(key, value).Apply();
		}

		public bool GetBool(string key, bool defValue = false)
		{
			return PhoneBookApplication.SharedPreferences.GetBoolean(key, defValue);
		}

		public void SetFloat(string key, float value)
		{
			PhoneBookApplication.SharedPreferences.Edit().PutFloat(key, value).Apply();
		}

		public float GetFloat(string key, float defValue = 0.0f)
		{
			return PhoneBookApplication.SharedPreferences.GetFloat(key, defValue);
		}

		public void SetStringSet(string key, ICollection<string> values)
		{
			PhoneBookApplication.SharedPreferences.Edit().PutStringSet(key, values).Apply();
		}

		public ICollection<string> GetStringSet(
			string key,
			ICollection<string> defValues = null)
		{
			return PhoneBookApplication.SharedPreferences.GetStringSet(key, defValues);
		}
	}
}
