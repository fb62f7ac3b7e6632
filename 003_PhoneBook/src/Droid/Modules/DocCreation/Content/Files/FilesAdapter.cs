/*
 * Shows an ordered list of files in a sectioned RecyclerView: the first file sits alone in its own
 * section and the remaining files share a second one. Each file row carries a number, a checkbox
 * and a delete button revealed by swiping. File data comes from an IFilesSource, and on-screen
 * view holders are looked up through an IAdapterCallback; both are held weakly, so the adapter
 * keeps neither alive. Every adapter position is turned into a section/item index path and then
 * into a file index, and binding, removal and moves all go through that mapping. At most one row's
 * open delete button is tracked, and full refreshes clear that state.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Droid.Modules.DocCreation.Models;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using PhoneBook.Droid.Utility;
using System;
using Utility.Logger;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Files
{
    public class FilesAdapter : SectionedRecyclerViewAdapter.SectionedRecyclerViewAdapter<FileModel>, IItemMarginAdapter, IDragAdapter
    {
        /// <summary>
        /// Lets the adapter reach view holders that are on screen, so it can renumber or animate
        /// them in place instead of rebinding them.
        /// </summary>
        public interface IAdapterCallback
        {
            RecyclerView.ViewHolder? GetViewHolder(int position);
        }

        private string LogTag => nameof(FilesAdapter);
        /// <summary>
        /// Held weakly so the adapter does not keep the source alive. Once the source is unset or
        /// collected, sections, rows and items all report as empty and ShowHeader is false.
        /// </summary>
        private WeakReference<IFilesSource>? filesSourceWeakRef;
        private WeakReference<IAdapterCallback>? callbackWeakRef;

        /// <summary>
        /// Adapter position of the one row whose delete button is open, or null when no row is
        /// open.
        /// </summary>
        private int? swipedItemPosition;

        public FilesAdapter() : base()
        {

        }

        public override bool ShowHeader => TryGetFilesSource(out var source) && source.ShowHeaders;

        public override FileModel? GetItem(SectionedRecyclerViewAdapter.SectionedRecyclerViewAdapter<FileModel>.IndexPath indexPath)
        {
            // Section headers have no item index, so the mapping fails for them and they yield
            // null.
            if (TryGetFilesSource(out var filesSource) && TryGetFileIndex(indexPath, out int fileIndex))
            {
                return filesSource.GetFile(fileIndex);
            }
            return null;
        }

        public override int NumbersOfSections
        {
            get
            {
                if (TryGetFilesSource(out var source))
                {
                    var numberOfFiles = source.NumberOfFiles;
                    // The section count follows the file count. No files give no sections, one
                    // file gives only the main-file section, and two or more files add a second
                    // section for the rest.
                    if (numberOfFiles == 0) return 0;
                    if (numberOfFiles > 1) return 2;
                    return 1;
                }
                return 0;
            }
        }

        public override int RowsInSection(int section)
        {
            if (TryGetFilesSource(out var source))
            {
                // Section 0 always holds only the first file, and section 1 holds the others. For
                // example, 4 files give 1 row and 3 rows.
                if (section == 0) return 1;
                return source.NumberOfFiles - 1;
            }
            return 0;
        }

        public override RecyclerView.ViewHolder OnCreateSectionViewHolder(ViewGroup parent)
        {
            // Section headers are plain text views built in code, with no layout resource.
            var textView = new TextView(parent.Context);
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            textView.SetTextSize(ComplexUnitType.Sp, 15);
            textView.SetTextColor(ViewUtil.GetColor(Resource.Color.primaryText));
            return new BaseViewHolder<TextView>(textView);
        }

        public override void OnBindSectionViewHolder(RecyclerView.ViewHolder holder, int section)
        {
            if (holder is BaseViewHolder<TextView> sectionHolder)
            {
                // Section 0 gets the main-file caption, and every later section gets the
                // additional-files caption.
                if (section == 0)
                {
                    sectionHolder.ItemView.Text = "Главный файл:";
                }
                else
                {
                    sectionHolder.ItemView.Text = "Дополнительные файлы:";
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent)
        {
            Context context = parent.Context;
            var fileView = new FileView(parent.Context);
            var shadowOffsets = fileView.GetShadowOffsets();
            int padding = DimensionExtension.GetDimensionInt(context.Resources, Resource.Dimension.padding_standart_2);

            var deleteContainer = new DeleteBtnContainer<FileView>(context);
            // The container's padding includes the view's shadow offsets, so the shadow is drawn
            // inside the row. GetMarginsForItem later subtracts the same offsets as margins, so
            // rows still line up with the standard padding.
            deleteContainer.SetPadding(
                padding + shadowOffsets.Left,
                shadowOffsets.Top,
                padding + shadowOffsets.Right,
                shadowOffsets.Bottom);
            deleteContainer.SetContentView(fileView);

            // Each holder reports swipe start, swipe end and removal. These events drive the swipe
            // state and the deletion handlers below.
            var fileVH = new FileViewHolder(deleteContainer);
            fileVH.SwipeStarted += FileVH_SwipeStarted;
            fileVH.SwipeEnded += FileVH_SwipeEnded;
            fileVH.Removed += FileVH_Removed;
            return fileVH;
        }

        public override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, IndexPath indexPath)
        {
            if (holder is FileViewHolder fileHolder)
            {
                if (TryGetFilesSource(out var source) && TryGetFileIndex(indexPath, out int index))
                {
                    var file = source.GetFile(index);
                    fileHolder.SetData(file);
                    // Numbers are 1-based file positions, so the main file shows 1.
                    fileHolder.SetNumber(index + 1);
                    // The checkbox is never set for the main file (index 0), even when that file
                    // is allowed.
                    fileHolder.SetCheckBoxState(file.Allowed && index > 0);
                }
                else
                {
                    // In this case the holder keeps whatever data it had before, and only the
                    // delete-button state below is applied.
                    LogManager.LogError(LogTag, $"File not found for ({indexPath.SectionIndex};{indexPath.ItemIndex})");
                }
                // Recycled holders may still show a delete button from an earlier row. Rebinding
                // therefore shows the button on the swiped row and hides it on every other row.
                if (swipedItemPosition.HasValue && swipedItemPosition.Value == indexPath.OriginalPosition)
                {
                    fileHolder.ShowDeleteBtn();
                }
                else
                {
                    fileHolder.HideDeleteBtn();
                }
            }
        }

        /// <summary>
        /// Null detaches the source. Otherwise only a weak reference is kept, so the caller must
        /// hold the source elsewhere.
        /// </summary>
        public void SetFilesCallback(IFilesSource? source)
        {
            if (source == null)
            {
                filesSourceWeakRef = null;
            }
            else
            {
                filesSourceWeakRef = new WeakReference<IFilesSource>(source);
            }
        }

        public void SetCallback(IAdapterCallback? callback)
        {
            if (callback == null)
            {
                callbackWeakRef = null;
            }
            else
            {
                callbackWeakRef = new WeakReference<IAdapterCallback>(callback);
            }
        }

        /// <summary>
        /// Hides the base method, so every full refresh made through this type also forgets the
        /// open delete button. Calls made through a base-typed reference go straight to the base
        /// method and skip this reset.
        /// </summary>
        public new void NotifyDataSetChanged()
        {
            swipedItemPosition = null;
            base.NotifyDataSetChanged();
        }

        private bool TryGetFileIndex(IndexPath indexPath, out int fileIndex)
        {
            if (indexPath.ItemIndex.HasValue)
            {
                // Items in section 1 are shifted by one because section 0 holds file 0. For
                // example, section 1 item 2 maps to file 3, and section 0 item 0 maps to file 0.
                fileIndex = indexPath.ItemIndex.Value + (indexPath.SectionIndex > 0 ? 1 : 0);
                return true;
            }
            // A missing item index marks a section header, which has no file.
            fileIndex = -1;
            return false;
        }

        private bool TryGetFilesSource(out IFilesSource? filesSource)
        {
            if (filesSourceWeakRef == null)
            {
                filesSource = null;
                return false;
            }
            return filesSourceWeakRef.TryGetTarget(out filesSource);
        }

        private bool TryGetCallback(out IAdapterCallback? callback)
        {
            if (callbackWeakRef == null)
            {
                callback = null;
                return false;
            }
            return callbackWeakRef.TryGetTarget(out callback);
        }

        private void ClearSwipedItemPosition()
        {
            if (swipedItemPosition.HasValue)
            {
                int position = swipedItemPosition.Value;
                // The field is cleared before the view is touched, so the rebind below, and any
                // later bind, sees no open row and hides the button.
                swipedItemPosition = null;
                if (TryGetCallback(out var callback))
                {
                    // A holder still on screen is closed with an animation. Otherwise the row is
                    // marked changed with a payload, so its next bind finds no open row and hides
                    // the button.
                    if (callback.GetViewHolder(position) is FileViewHolder fileVH)
                    {
                        fileVH.HideDeleteBtnAnimated();
                        return;
                    }
                }
                base.NotifyItemChanged(position, bool.FalseString);
            }
        }

        private void FileVH_SwipeStarted(object? sender, EventArgs e)
        {
            if (sender is FileViewHolder fileVH)
            {
                int fileVHPosition = fileVH.AbsoluteAdapterPosition;
                // Starting to swipe a different row closes the row already open, so at most one
                // delete button stays visible.
                if (swipedItemPosition.HasValue && swipedItemPosition.Value != fileVHPosition)
                {
                    ClearSwipedItemPosition();
                }
            }
        }

        private void FileVH_SwipeEnded(object? sender, EventArgs e)
        {
            if (sender is FileViewHolder fileVH)
            {
                int fileVHPosition = fileVH.AbsoluteAdapterPosition;
                // The swipe is recorded only if it left the delete button visible. Any other
                // outcome clears the record.
                if (fileVH.GetDeleteBtnMode() == DeleteBtnContainer<FileView>.DeleteBtnMode.Visible)
                {
                    swipedItemPosition = fileVHPosition;
                }
                else
                {
                    swipedItemPosition = null;
                }
            }
        }

        private void FileVH_Removed(object? sender, EventArgs e)
        {
            if (sender is FileViewHolder fileVH)
            {
                int fileVHPosition = fileVH.AbsoluteAdapterPosition;
                // The holder's adapter position is mapped back to a file index. The list is
                // refreshed only if the source reports that it removed the file.
                if (TryGetFileIndex(GetIndexPathWithPosition(fileVHPosition), out var fileIndex) &&
                    TryGetFilesSource(out var filesSource) &&
                    filesSource.RemoveFile(fileIndex))
                {
                    // When the main file is removed, the next file moves into index 0, so the
                    // source is told to select the first file before the sections are rebuilt.
                    if (fileIndex == 0)
                        filesSource.MakeFirstFileSelected();
                    NotifyDataSetChanged();
                }
            }
        }

        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            Rect rect = new Rect();
            Context context = viewHolder.ItemView.Context;
            int position = viewHolder.AbsoluteAdapterPosition;
            // Only the first row gets a top margin, and every row gets an 8 dp bottom margin.
            if (position == 0)
            {
                rect.Top = 8f.DpToPxInt();
            }
            rect.Bottom = 8f.DpToPxInt();
            var viewType = (ItemType)GetItemViewType(position);
            switch (viewType)
            {
                case ItemType.Section:
                    // Section headers are bare text views, so they get an extra 8 dp above them
                    // and the standard side padding.
                    rect.Top += 8f.DpToPxInt();
                    rect.Left = rect.Right = DimensionExtension.GetDimensionInt(context.Resources, Resource.Dimension.padding_standart_2);
                    break;
                case ItemType.Item:
                    if (viewHolder is FileViewHolder fileViewHolder)
                    {
                        var shadowOffsets = fileViewHolder.GetShadowOffsets();
                        // File rows subtract their shadow offsets, which cancels the extra padding
                        // added in OnCreateItemViewHolder. For example, with a 3 px bottom shadow
                        // the bottom margin becomes 8 dp in pixels minus 3.
                        rect.Left -= shadowOffsets.Left;
                        rect.Top -= shadowOffsets.Top;
                        rect.Right -= shadowOffsets.Right;
                        rect.Bottom -= shadowOffsets.Bottom;
                    }
                    break;
            }
            return rect;
        }

        bool IDragAdapter.OnItemMove(int fromPosition, int toPosition)
        {
            // Both positions must map to files, so a move from or onto a section header is refused
            // and returns false.
            if (TryGetFileIndex(GetIndexPathWithPosition(fromPosition), out var fromIndex) &&
                TryGetFileIndex(GetIndexPathWithPosition(toPosition), out var toIndex) &&
                TryGetFilesSource(out var source) &&
                source.MoveFile(fromIndex, toIndex))
            {
                // NotifyItemMoved does not rebind, so visible holders are renumbered directly. For
                // example, moving file index 2 to index 1 makes the dragged row show 2 and the
                // other row show 3.
                if (TryGetCallback(out var dragCallback))
                {
                    if (dragCallback.GetViewHolder(fromPosition) is FileViewHolder fromVH)
                    {
                        fromVH.SetNumber(toIndex + 1);
                    }
                    if (dragCallback.GetViewHolder(toPosition) is FileViewHolder toVH)
                    {
                        toVH.SetNumber(fromIndex + 1);
                    }
                }
                // Sections and checkbox states are not recomputed here; OnInteractionEnded does a
                // full refresh when the drag ends.
                NotifyItemMoved(fromPosition, toPosition);
                return true;
            }
            return false;
        }

        bool IDragAdapter.IsDragEnabled(int position)
        {
            // Only file rows can be dragged, and never the row whose delete button is open.
            var itemType = (ItemType)GetItemViewType(position);
            if (itemType == ItemType.Item)
            {
                if (!swipedItemPosition.HasValue || swipedItemPosition.Value != position)
                {
                    // Allowing a drag first closes any other open delete button.
                    ClearSwipedItemPosition();
                    return true;
                }
            }
            return false;
        }

        void IDragAdapter.OnInteractionEnded()
        {
            if (TryGetFilesSource(out var source))
            {
                // After a drag, a different file may be at index 0. The source therefore selects
                // the first file again, and the whole list is rebound to rebuild sections, numbers
                // and checkboxes.
                source.MakeFirstFileSelected();
            }
            NotifyDataSetChanged();
        }
    }
}
