/*
 * Holds the scanned page images and runs a list-editing session over them. StartListEditing
 * switches to Selection mode. OnImageSelected toggles images, and RemoveSelectedImages moves the
 * selection into a pending removal set, which hides those images from the shown list without
 * touching Images. ApplyListEditing deletes the pending images from Images and raises
 * ImagesChanged, while CancelListEditing drops them; both return to Default. The explicit
 * IDataSource members let a list read the shown images, and CreateResultPdf turns Images, in
 * order, into one PDF.
 */
using System;
using AndroidX.Lifecycle;
using PhoneBook.Core;
using PhoneBook.Droid.Utility.Lifecycle;
using Android.App;
using System.Collections.Generic;
using System.Linq;
using PhoneBook.Core.Utility;
using System.IO;
using Utility;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class DocumentScannerViewModel : AndroidViewModel, IDataSource
    {
        public ImageModel EditingImage { get; set; }
        public List<ImageModel> Images { get; } = new List<ImageModel>();

        public string ImagesFolder => DataManager.Instance.PathToDocScan;
        public string ResultFolder => DataManager.Instance.PathToTemp;
        public enum ListMode
        {
            Default,
            Selection
        }
        public MutableLiveData<bool> IsAutoCaptureOnLD { get; } = new MutableLiveData<bool>(true);
        private readonly MutableLiveData<ListMode> imageListModeLD = new MutableLiveData<ListMode>(ListMode.Default);
        private readonly List<ImageModel> selectedImages = new List<ImageModel>();
        private readonly List<ImageModel> removedImages = new List<ImageModel>();

        public LiveEvent ImagesChanged { get; } = new LiveEvent();

        public DocumentScannerViewModel(Application application) : base(application) { }

        public ListMode ImageListMode => imageListModeLD.Value;

        /// <summary>
        /// Writes every image in Images, in list order, to my.pdf in the temp folder, using each
        /// image's GetActualImagePath(false). A4 width and height are truncated to whole points for
        /// the generator. Removals still pending in an editing session are not applied here.
        /// </summary>
        public string CreateResultPdf()
        {
            var result = Path.Combine(ResultFolder, "my.pdf");
            var pageSize = iTextSharp.text.PageSize.A4;
            var generator = new LibITextPdfGenerator((int)pageSize.Width, (int)pageSize.Height, false);
            generator.CreatePDFFromImages(result, Images.Select(img => img.GetActualImagePath(false)));
            return result;
        }

        public void ObserveImageListMode(AndroidX.Lifecycle.ILifecycleOwner owner, LiveDataObserver<ListMode> observer)
        {
            imageListModeLD.Observe(owner, observer);
        }
        /// <summary>
        /// Toggles the image at a position in the shown list, so in Selection mode the index skips
        /// pending removals. An index beyond the shown list throws from ElementAt.
        /// </summary>
        public void OnImageSelected(int index)
        {
            var image = GetShownImages().ElementAt(index);
            if (IsImageSelected(image))
                selectedImages.Remove(image);
            else
                selectedImages.Add(image);
        }
        /// <summary>
        /// Only marks the images: they stay in Images, hidden by GetShownImages, until
        /// ApplyListEditing deletes them or CancelListEditing or RevertRemovedImages brings them
        /// back.
        /// </summary>
        public void RemoveSelectedImages()
        {
            removedImages.AddRange(selectedImages);
            selectedImages.Clear();
        }
        public void StartListEditing()
        {
            selectedImages.Clear();
            removedImages.Clear();
            imageListModeLD.SetValue(ListMode.Selection);
        }
        public void ApplyListEditing()
        {
            selectedImages.Clear();
            // Captured before removedImages is cleared, so the event below still knows whether
            // anything was deleted.
            var hasRemoved = removedImages.Any();
            if (hasRemoved)
            {
                foreach (var image in removedImages)
                    Images.Remove(image);
                removedImages.Clear();
            }
            // The mode returns to Default before ImagesChanged fires, so listeners reading
            // ImagesCount already see the full, trimmed list.
            imageListModeLD.SetValue(ListMode.Default);
            if (hasRemoved)
                ImagesChanged.Invoke();
        }
        public void CancelListEditing()
        {
            selectedImages.Clear();
            removedImages.Clear();
            imageListModeLD.SetValue(ListMode.Default);
        }
        public void SelectAllImages()
        {
            selectedImages.Clear();
            selectedImages.AddRange(Images);
        }
        public void UnselectAllImages()
        {
            selectedImages.Clear();
        }
        public void RevertRemovedImages()
        {
            removedImages.Clear();
        }
        public bool HasShownImages()
        {
            return GetShownImages().Any();
        }
        public bool HasSelectedImages()
        {
            return selectedImages.Any();
        }
        public bool HasUnselectedImages()
        {
            return GetShownImages().Except(selectedImages).Any();
        }
        public ImageModel GetShownImage(int index)
        {
            return GetShownImages().ElementAt(index);
        }
        public void EraseImages()
        {
            StorageHelper.SafeEraseContentOfDirectory(ImagesFolder);
            Images.Clear();
        }

        /// <summary>
        /// In Selection mode, images pending removal are left out; in Default mode, Images is
        /// returned as is. Except also drops duplicate entries.
        /// </summary>
        private IEnumerable<ImageModel> GetShownImages()
        {
            if (ImageListMode == ListMode.Selection)
            {
                return Images.Except(removedImages);
            }
            else
            {
                return Images;
            }
        }
        private bool IsImageSelected(ImageModel image)
        {
            return selectedImages.Contains(image);
        }

        int IDataSource.ImagesCount => GetShownImages().Count();
        bool IDataSource.IsSelectionMode => ImageListMode == ListMode.Selection;
        ImageModel IDataSource.GetImage(int index)
        {
            return GetShownImage(index);
        }
        bool IDataSource.IsSelected(int index)
        {
            var image = GetShownImages().ElementAt(index);
            return IsImageSelected(image);
        }
        /// <summary>
        /// Moves an item within Images by inserting it first and then removing the old slot, with
        /// each index shifted to allow for the insert. With [A,B,C,D], Move(0,2) inserts A at 3 and
        /// removes index 0, giving [B,C,A,D]; Move(3,1) inserts D at 1 and removes index 4, giving
        /// [A,D,B,C]. Indexes refer to Images, not the shown list.
        /// </summary>
        bool IDataSource.Move(int from, int to)
        {
            Images.Insert(to + (from <= to ? 1 : 0), Images[from]);
            Images.RemoveAt(from + (from > to ? 1 : 0));
            return true;
        }
    }
}
