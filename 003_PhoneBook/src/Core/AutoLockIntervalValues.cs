/*
 * Builds, on first read, the auto-lock choices keyed by minutes with their labels. It drops the -1
 * "off" entry when the security features forbid disabling the code.
 */
using System.Collections.Generic;

namespace PhoneBook.Core
{
	public static class AutoLockIntervalValues
	{
		static Dictionary<int, string> autoLockIntervalDict;

		public static int AutoLockIntervalDefaultValue { get; private set; }

		public static Dictionary<int, string> AutoLockIntervalDict
		{
			get
			{
				if (autoLockIntervalDict == null)
				{
					autoLockIntervalDict = new Dictionary<int, string>
					{
						{ -1, "Выключена" },
						{ 1, "Через 1 минуту" },
						{ 5, "Через 5 минут" },
						{ 10, "Через 10 минут" },
						{ 60, "Через 1 час" }
					};

					if (!FeaturesList.Features.Security.CodeCanBeDisabled)
					{
						autoLockIntervalDict.Remove(-1);
					}

					// AutoLockIntervalDefaultValue stays 0 until the dictionary is first read, so
					// callers must touch AutoLockIntervalDict before relying on it.
					AutoLockIntervalDefaultValue = 10;
				}

				return autoLockIntervalDict;
			}
		}
	}
}
