/*
 * Tracks the files of one scanned page: the original, plus cropped and filtered copies beside it,
 * each with a .temp sibling that holds edits not yet kept. GetActualImagePath returns the most
 * processed file that exists. ReleaseTemp moves temp files over the kept ones, and ClearTemp
 * deletes them.
 */
using Android.Graphics;
using System.IO;
using Path = System.IO.Path;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
	public class ImageModel
	{
		public string ImagePath { get; }
		public string CroppedImagePath { get; }
		public string FilteredImagePath { get; }

		public string TempCroppedImagePath { get; }
		public string TempFilteredImagePath { get; }

		public bool ApplyFilter { get; set; } = true;

		public ImageModel(string imagePath)
		{
			ImagePath = imagePath;

			var dir = Path.GetDirectoryName(imagePath);
			var name = Path.GetFileNameWithoutExtension(imagePath);
			var ext = Path.GetExtension(imagePath);
			// For /p/a.jpg this gives /p/a_cropped.jpg and /p/a_filtered.jpg, and temp paths such
			// as /p/a_cropped.jpg.temp.
			CroppedImagePath = Path.Combine(dir, name + "_cropped" + ext);
			FilteredImagePath = Path.Combine(dir, name + "_filtered" + ext);

			TempCroppedImagePath = CroppedImagePath + ".temp";
			TempFilteredImagePath = FilteredImagePath + ".temp";
		}

		/// <summary>
		/// The lookup order is temp filtered, filtered, temp cropped, cropped, then the original.
		/// Filtered files count only when ApplyFilter is set, and temp files only when supportTemp
		/// is true.
		/// </summary>
		public string GetActualImagePath(bool supportTemp)
		{
            if (ApplyFilter)
            {
                if (supportTemp && File.Exists(TempFilteredImagePath))
                    return TempFilteredImagePath;

                if (File.Exists(FilteredImagePath))
                    return FilteredImagePath;
            }

            if (supportTemp && File.Exists(TempCroppedImagePath))
                return TempCroppedImagePath;

            if (File.Exists(CroppedImagePath))
                return CroppedImagePath;

            return ImagePath;
		}

        /// <summary>
        /// With the default supportTemp of false, only kept files are decoded, never pending temp
        /// edits.
        /// </summary>
        public Bitmap GetActualBitmap(bool supportTemp = false)
        {
            var path = GetActualImagePath(supportTemp);
			return BitmapFactory.DecodeFile(path);
        }

		public void ReleaseTemp()
		{
			ReleaseFile(TempFilteredImagePath, FilteredImagePath);
			ReleaseFile(TempCroppedImagePath, CroppedImagePath);
		}

		public void ClearTemp()
		{
			EraseFile(TempCroppedImagePath);
			EraseFile(TempFilteredImagePath);
		}

		private void EraseFile(string path)
		{
			if (File.Exists(path))
				File.Delete(path);
		}

		private void ReleaseFile(string sourcePath, string destPath)
		{
			if (File.Exists(sourcePath))
			{
				// The destination is deleted first because File.Move throws if the target already
				// exists.
				EraseFile(destPath);
				File.Move(sourcePath, destPath);
			}
		}

    }
}
