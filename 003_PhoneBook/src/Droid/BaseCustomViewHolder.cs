using Android.Views;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Base of the view holders that build their row from their own layout rather than a bound data view.
    /// </summary>
    public class BaseCustomViewHolder : BaseViewHolder
    {
        public BaseCustomViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
