using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Utility.Logger;

namespace PhoneBook.Droid
{
	/// <summary>
	/// What a crash report carries besides the crash: the app's recent log, oldest first.
	/// </summary>
	public static class AppCenterHelper
	{
		/// <summary>
		/// Null when the log is empty.
		/// </summary>
		public static Task<ErrorAttachmentLog> GetLogsAttachment()
		{
			var items = LogManager.Instance.FetchAll(true);
			if (!items.Any())
				return Task.FromResult<ErrorAttachmentLog>(null);
			var text = new StringBuilder();
			foreach (var item in items)
				text.AppendLine($"{item.CreationDateTime:O} {item.Level} {item.Tag}: {item.Message}");
			return Task.FromResult(ErrorAttachmentLog.AttachmentWithText(text.ToString(), "logs.txt"));
		}
	}
}
