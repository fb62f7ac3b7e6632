/*
 * Holds a document list's mode-switcher row: the constructor finds the segmented mode switcher and
 * the right button inside the scalable container and exposes them for outside code to wire up.
 */
using Android.Views;
using Android.Widget;
using Utility.Scalable;

namespace PhoneBook.Droid
{
    public class DocumentModeSwitcherViewHolder : ScalableViewHolder<ScalableContainerLayout>
    {
        #region Properties
        public SmallSegmentedControl ModeSwitcher { get; private set; }
        public ImageButton RightButton { get; private set; }
        #endregion

        #region Ctor
        public DocumentModeSwitcherViewHolder(ScalableContainerLayout itemView) 
            : base(itemView)
        {
            ModeSwitcher = ItemView.FindViewById<SmallSegmentedControl>(Resource.Id.modeSwitcher);
            RightButton = ItemView.FindViewById<ImageButton>(Resource.Id.rightButton);
        }
        #endregion
    }
}
