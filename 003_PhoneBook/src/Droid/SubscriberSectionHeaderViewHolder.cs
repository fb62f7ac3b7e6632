using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Section header row; it only exposes the header text view for the adapter to fill.
    /// </summary>
    public class SubscriberSectionHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView TextView { get; private set; }

        public SubscriberSectionHeaderViewHolder(View itemView) : base(itemView)
        {
            TextView = itemView.FindViewById<TextView>(Resource.Id.subscriber_section_header_text);
        }
    }
}
