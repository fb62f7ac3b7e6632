using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A toolbar item whose view is a ProgressBar.
    /// </summary>
    public class ToolbarLoaderItem : ToolbarBaseItem
    {
        #region Publics

        public ProgressBar ProgressBar
        {
            get => View as ProgressBar;
            set => View = value;
        }

        public ToolbarLoaderItem() { }

        #endregion
    }
}
