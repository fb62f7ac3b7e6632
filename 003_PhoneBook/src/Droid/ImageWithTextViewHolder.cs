/*
 * Resolves an image, a title and a subtitle by fixed ids. Every layout passed in, including both
 * the no-data view and the error view, must contain views with those ids.
 */
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class ImageWithTextViewHolder : BaseViewHolder
    {
        public ImageView ImageView { get; private set; }
        public TextView TitleTextView { get; private set; }
        public TextView SubtitleTextView { get; private set; }

        public ImageWithTextViewHolder(View itemView) : base(itemView)
        {
           ImageView = itemView.FindViewById<ImageView>(Resource.Id.document_no_data_with_image_image_view);
           TitleTextView = itemView.FindViewById<TextView>(Resource.Id.document_no_data_with_image_title);
           SubtitleTextView = itemView.FindViewById<TextView>(Resource.Id.document_no_data_with_image_subtitle);
        }
    }
}
