/*
 * Draws one file row as a horizontal strip: a file-type icon, the file name filling the remaining
 * width, and a warning icon that starts hidden. The child views are built once in the constructor.
 * SetData then fills in the name, text colour and icon, and SetWarningIconVisibility toggles the
 * warning.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
    public class FileView : LinearLayout
    {
        private ImageView? iconView;
        private TextView? nameTextView;
        private ImageView? warningIcon;

        public FileView(Context? context) : base(context)
        {
            // The children are built before the background is set. SetData uses these children, so
            // it must only be called after construction.
            Initialize();
            SetBackgroundResource(Resource.Drawable.file_background);
        }

        public void SetData(string fileName, bool allowed, FileData fileData)
        {
            // Files that are not allowed are shown in the hint colour instead of the primary text
            // colour.
            nameTextView.SetTextColor(allowed ? ViewUtil.GetColor(Resource.Color.primaryText) : ViewUtil.GetColor(Resource.Color.hintText));
            nameTextView.Text = fileName;
            // The icon is chosen by the file-type string, and any other value falls back to the
            // document icon.
            var iconId = fileData.FileType switch
            {
                "document_file_type" => Resource.Drawable.doc_file_icon,
                "image_file_type" => Resource.Drawable.image_file_icon,
                "pdf_file_type" => Resource.Drawable.pdf_file_icon,
                _ => Resource.Drawable.doc_file_icon
            };
            iconView.SetImageResource(iconId);
        }

        public void SetWarningIconVisibility(bool visible)
        {
            warningIcon?.SetVisibility(visible);
        }

        private void Initialize()
        {
            Context? context = Context;

            Orientation = Orientation.Horizontal;
            LayoutParameters = new ViewGroup.LayoutParams(
                LinearLayout.LayoutParams.MatchParent,
                LinearLayout.LayoutParams.MatchParent
            );

            int paddingHorizontal = context.Resources.GetDimensionPixelSize(Resource.Dimension.padding_standart_2);

            int icon_width = context.Resources.GetDimensionPixelSize(Resource.Dimension.size_24);
            iconView = new ImageView(context);
            iconView.LayoutParameters = new ViewGroup.MarginLayoutParams(icon_width, icon_width);
            iconView.SetScaleType(ImageView.ScaleType.CenterInside);
            ((MarginLayoutParams)iconView.LayoutParameters).SetMargins(paddingHorizontal, 0, paddingHorizontal, 0);

            nameTextView = new TextView(context);
            // A weight of 1 makes the name take the space between the two icons, which keeps the
            // warning icon at the end.
            nameTextView.LayoutParameters = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent,
                LinearLayout.LayoutParams.WrapContent,
                1f);
            nameTextView.SetTextSize(ComplexUnitType.Sp, 15f);
            nameTextView.Typeface = Font.Regular;

            warningIcon = new ImageView(context);
            warningIcon.SetImageResource(Resource.Drawable.icon_warning_yellow);
            warningIcon.LayoutParameters = new ViewGroup.MarginLayoutParams(icon_width, icon_width);
            warningIcon.SetScaleType(ImageView.ScaleType.CenterInside);
            ((MarginLayoutParams)warningIcon.LayoutParameters).SetMargins(paddingHorizontal, 0, paddingHorizontal, 0);
            // Stays hidden until SetWarningIconVisibility(true) is called.
            warningIcon.SetVisibility(false);

            AddView(iconView);
            AddView(nameTextView);
            AddView(warningIcon);
        }
    }
}
