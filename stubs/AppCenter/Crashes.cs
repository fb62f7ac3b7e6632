// Stand-in for Microsoft.AppCenter.Crashes: plain, errors are neither recorded nor sent, so the
// attachments callback is kept and never asked.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
	public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

	public class Crashes
	{
		public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

		public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
		{
		}
	}

	public class ErrorReport
	{
	}

	public class ErrorAttachmentLog
	{
		public string FileName { get; private set; }

		public string Text { get; private set; }

		public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) => new ErrorAttachmentLog { Text = text, FileName = fileName };
	}
}
