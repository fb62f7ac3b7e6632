/*
 * Shows a local image file in a zoomable view. The path and title travel in the fragment's
 * arguments bundle, so both can be read back when the view is created and when the toolbar asks
 * for its title.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.IO;

namespace PhoneBook.Droid
{
    public class ImageViewerFragment : CustomizableFragment
    {
        const string TitleArgKey = "TitleArgKey";
        const string ImagePathArgKey = "ImagePathArgKey";

        private ScalableImageView scalableImV;

        private MainActivity MainActivity => Activity as MainActivity;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (view != null)
                return view;

            // The layout's root is the ScalableImageView itself, and the view is inflated only
            // once per instance.
            view = inflater.Inflate(Resource.Layout.frag_image_viewer, container, false);

            scalableImV = view as ScalableImageView;
            scalableImV.SetImageURI(Android.Net.Uri.Parse("file://" + Arguments.GetString(ImagePathArgKey)));

            return view;
        }

        public static ImageViewerFragment NewInstance(string path, string title)
        {
            var fragment = new ImageViewerFragment();
            var bundle = new Bundle();
            bundle.PutString(ImagePathArgKey, path);
            bundle.PutString(TitleArgKey, title);
            fragment.Arguments = bundle;

            return fragment;
        }

        //CustomizableFragment's members
        public override string Title => Arguments.GetString(TitleArgKey);

        public override int IconResId => Resource.Drawable.back_arrow;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.white_2;
    }
}
