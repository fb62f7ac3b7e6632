using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A toolbar item backed by an ImageButton. The item applies its image resource every time a
    /// button is assigned.
    /// </summary>
    public class ToolbarImageButtonItem : ToolbarButtonBaseItem<ImageButton>
    {
        #region Publics

        public override ImageButton Button
        {
            get => base.Button;
            set
            {
                base.Button = value;
                // The image is set after base.Button so that it goes onto the newly attached view.
                Button.SetImageResource(ImageResId);
            }
        }

        public int ImageResId { get; private set; }

        public ToolbarImageButtonItem(int imageResId)
        {
            ImageResId = imageResId;
        }

        #endregion
    }
}
