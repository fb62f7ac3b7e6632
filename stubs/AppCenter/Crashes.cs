// Stand-in for Microsoft.AppCenter.Crashes: plain, errors and attachments are not sent anywhere.
namespace Microsoft.AppCenter.Crashes
{
	public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

	public static class Crashes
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
		ErrorAttachmentLog(string fileName, string contentType, byte[] data)
		{
			FileName = fileName;
			ContentType = contentType;
			Data = data;
		}

		public string FileName { get; }
		public string ContentType { get; }
		public byte[] Data { get; }

		public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) =>
			new ErrorAttachmentLog(fileName, "text/plain", System.Text.Encoding.UTF8.GetBytes(text ?? ""));

		public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string fileName, string contentType) =>
			new ErrorAttachmentLog(fileName, contentType, data);
	}
}
