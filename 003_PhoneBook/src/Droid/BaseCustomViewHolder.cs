using Android.Content;
using Android.Graphics;
using Android.Views;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Holder of a view that is not a list item: it keeps the view and gives its context and
    /// colours to the subclasses that look up and drive its children.
    /// </summary>
    public class BaseCustomViewHolder
    {
        public BaseCustomViewHolder(View itemView)
        {
            ItemView = itemView;
        }

        public View ItemView { get; private set; }

        protected Context Context => ItemView.Context;

        protected Color GetColor(int colorId) => ViewUtil.GetColor(colorId);
    }
}
