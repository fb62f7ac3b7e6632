/*
 * View holder for one file row: a FileView wrapped in a swipeable delete-button container. The
 * constructor subscribes to the container's swipe and delete events and re-raises them as the
 * holder's own events, so list code can tell which row was involved. The remaining methods forward
 * delete-button control to the container, and data, numbering, check-box and shadow calls to the
 * inner file view.
 */
using Android.Graphics;
using System;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Files
{
    public class FileViewHolder : BaseViewHolder<UIComponents.DeleteBtnContainer<FileView>>
    {
        /// <summary>
        /// ItemView is the container given to the base constructor, so this only exposes it under a
        /// more specific name.
        /// </summary>
        private UIComponents.DeleteBtnContainer<FileView> DeleteBtnContainer => ItemView;
        private FileView FileView => DeleteBtnContainer.ContentView;

        public event EventHandler SwipeStarted;
        public event EventHandler SwipeEnded;
        public event EventHandler Removed;

        public FileViewHolder(UIComponents.DeleteBtnContainer<FileView> itemView) : base(itemView)
        {
            itemView.SwipeStarted += ItemView_SwipeStarted;
            itemView.SwipeEnded += ItemView_SwipeEnded;
            itemView.DeleteBtnActivated += ItemView_DeleteBtnActivated;
        }

        public UIComponents.DeleteBtnContainer<FileView>.DeleteBtnMode GetDeleteBtnMode()
        {
            return DeleteBtnContainer.GetDeleteBtnMode();
        }

        public void ShowDeleteBtn()
        {
            DeleteBtnContainer.ShowDeleteBtn();
        }

        public void HideDeleteBtn()
        {
            DeleteBtnContainer.HideDeleteBtn();
        }

        /// <summary>
        /// A null completionHandler is passed through unchanged to the container.
        /// </summary>
        public void HideDeleteBtnAnimated(Action completionHandler = null)
        {
            DeleteBtnContainer.HideDeleteBtnAnimated(completionHandler);
        }

        public void SetData(Models.FileModel file)
        {
            FileView.SetData(file);
        }

        public void SetNumber(int number)
        {
            FileView.SetNumber(number);
        }

        public void SetCheckBoxState(bool enabled)
        {
            FileView.SetCheckBoxState(enabled);
        }

        public Rect GetShadowOffsets()
        {
            return FileView.GetShadowOffsets();
        }

        private void ItemView_SwipeStarted(object sender, EventArgs e)
        {
            // The sender becomes this holder instead of the container, and the event args pass
            // through as they are.
            SwipeStarted?.Invoke(this, e);
        }

        private void ItemView_SwipeEnded(object sender, EventArgs e)
        {
            SwipeEnded?.Invoke(this, e);
        }

        /// <summary>
        /// Activating the delete button only raises Removed; the holder removes nothing itself.
        /// </summary>
        private void ItemView_DeleteBtnActivated(object sender, EventArgs e)
        {
            Removed?.Invoke(this, e);
        }
    }
}
