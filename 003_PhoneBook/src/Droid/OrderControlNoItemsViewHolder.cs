/*
 * Fills the empty-list message for the order list. It picks one of four strings by list side
 * (to-do or sent) and by whether the adding hint applies. The adding variants get a pink add icon
 * set into the text; the others are set as plain text.
 */
using Android.Views;
using Android.Widget;
using Utility;

namespace PhoneBook.Droid
{
    public class OrderControlNoItemsViewHolder : BaseViewHolder
    {
        public OrderControlNoItemsViewHolder(View itemView) : base(itemView)
        {
            textView = itemView.FindViewById<TextView>(Resource.Id.text_view);
        }

        public void SetData(bool isTodoOrders, bool showAddingOrdersText)
        {
            int resId;
            if (isTodoOrders)
            {
                resId = showAddingOrdersText ? Resource.String.no_orders_todo_adding : Resource.String.no_orders_todo_managing;
            }
            else
            {
                resId = showAddingOrdersText ? Resource.String.no_orders_sent_adding : Resource.String.no_orders_sent_managing;
            }

            string text = Context.GetText(resId);
            // Only the adding variants use TextFormatted. The others assign plain Text, which
            // replaces any formatted text from an earlier bind.
            if (showAddingOrdersText)
            {
                var iconDrawable = ViewUtil.GetColoredDrawable(Resource.Drawable.Ic_Add_Xs, GetColor(Resource.Color.Icon_Pink));
                textView.TextFormatted = ViewUtil.GetTextFormattedWithIcon(text, iconDrawable, false);
            }
            else
            {
                textView.Text = text;
            }
        }

        private readonly TextView textView;
    }
}
