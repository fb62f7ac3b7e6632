using Android.Views;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Gives toolbar items a view property of a given type. The getter returns null when the
    /// attached view is not a T.
    /// </summary>
    public abstract class ToolbarButtonBaseItem<T> : ToolbarBaseItem
    where T : View
    {
        #region Publics

        public virtual T Button 
        {
            get => View as T;
            set => View = value;
        }

        #endregion
    }
}
