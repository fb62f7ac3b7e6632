using System;
using System.IO;
using Utility.Logger;

namespace Utility
{
	/// <summary>
	/// Removes stored data of an older data version: the version is kept as a number in a file of
	/// its own beside the storage.
	/// </summary>
	public static class DataRemover
	{
		const string logTag = "DataRemover";

		/// <summary>
		/// When the file at versionFilePath does not hold dataVersion (also when there is no file
		/// yet), the folder at pathToStorage is erased and dataVersion written to the file.
		/// </summary>
		public static void RemoveDataIfRequired(string versionFilePath, string pathToStorage, int dataVersion)
		{
			var text = File.Exists(versionFilePath) ? File.ReadAllText(versionFilePath).Trim() : null;
			if (int.TryParse(text, out var storedVersion) && storedVersion == dataVersion)
			{
				return;
			}
			LogManager.LogInfo(logTag, $"Data version {text ?? "none"} differs from {dataVersion}: removing {pathToStorage}");
			StorageHelper.SafeEraseDirectory(pathToStorage);
			File.WriteAllText(versionFilePath, dataVersion.ToString());
		}
	}
}
