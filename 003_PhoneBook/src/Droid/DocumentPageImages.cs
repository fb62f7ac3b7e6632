using System;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	public static class DocumentPageImages
	{
		/// <summary>
		/// The page's picture, downloaded from the server (through a file of its own in the temp
		/// folder, removed once read).
		/// </summary>
		public static async Task<Bitmap> Download(DocumentPage page)
		{
			var path = System.IO.Path.Combine(DataManager.Instance.PathToTemp, $"page-{Guid.NewGuid()}");
			try
			{
				await DataManager.Instance.DocumentsSynchronization.DownloadFile(page.Url, path);
				return BitmapFactory.DecodeFile(path);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
