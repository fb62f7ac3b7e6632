/*
 * Builds the styled Android views and backgrounds used by the document creation screens: rounded
 * drawables, text views for steps, field titles, placeholders and errors, themed buttons, an edit
 * image button and an auto sticker. Each text view factory creates a fresh view from the given
 * context and sets typeface, text size in sp and a color read from resources. Two extension
 * methods set an error view's text and visibility together, so a field's error is shown and
 * cleared in one call. UITexts supplies the fixed user-facing strings these views display.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Google.Android.Material.Button;
using Google.Android.Material.TextField;
using Java.Lang;
using AButton = Android.Widget.Button;
using AImageButton = Android.Widget.ImageButton;
using ATextView = Android.Widget.TextView;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
    public static class UIFactory
    {
        public static GradientDrawable CreateRoundedBg(int colorId, float cornerRadius)
        {
            // Resolves the color resource id to a Color through ViewUtil, then delegates to the
            // Color overload.
            return CreateRoundedBg(ViewUtil.GetColor(colorId), cornerRadius);
        }

        public static GradientDrawable CreateRoundedBg(Color color, float cornerRadius)
        {
            var drawable = new GradientDrawable();
            drawable.SetColor(color);
            drawable.SetCornerRadius(cornerRadius);

            return drawable;
        }

        /// <summary>
        /// radii holds one radius per corner in GradientDrawable order top-left, top-right,
        /// bottom-right, bottom-left; an array shorter than four throws IndexOutOfRangeException.
        /// </summary>
        public static GradientDrawable CreateRoundedBg(Color color, float[] radii)
        {
            var drawable = new GradientDrawable();
            drawable.SetColor(color);
            // Each corner value is doubled into the x,y pair SetCornerRadii expects, so {8, 0, 0,
            // 8} becomes {8, 8, 0, 0, 0, 0, 8, 8} and rounds only the left corners.
            drawable.SetCornerRadii(new float[] { radii[0], radii[0], radii[1], radii[1], radii[2], radii[2], radii[3], radii[3]});

            return drawable;
        }

        public static ATextView CreateStepTextView(Context context)
        {
            var textView = new ATextView(context);
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            textView.SetTextSize(Android.Util.ComplexUnitType.Sp, 15f);
            textView.SetTextColor(ViewUtil.GetColor(Resource.Color.system_gray_1));

            return textView;
        }

        public static AButton CreateButton(Context context, int style)
        {
            // The style id is used twice: as the theme of the wrapping context and as the third
            // constructor argument.
            return new AButton(new ContextThemeWrapper(context, style), null, style)
            {
                TextAlignment = TextAlignment.Center,
            };
        }

        public static ATextView CreateFieldPlaceholder(Context context)
        {
            var textView = new ATextView(context)
            {
                Text = UITexts.FieldPlaceholder,
                Ellipsize = TextUtils.TruncateAt.End
            };
            // Single line plus end ellipsis keeps a long selected value to one truncated row.
            textView.SetSingleLine();
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            textView.SetTextColor(ViewUtil.GetColor(Resource.Color.system_gray_2));
            textView.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);

            return textView;
        }

        public static ATextView CreateFieldTitle(Context context)
        {
            var textView = new ATextView(context);
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            textView.SetTextColor(ViewUtil.GetColor(Resource.Color.brand_gray));
            textView.SetTextSize(Android.Util.ComplexUnitType.Sp, 15f);

            return textView;
        }

        public static ATextView CreateFieldError(Context context)
        {
            var textView = new ATextView(context);
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            textView.SetTextColor(ViewUtil.GetColor(Resource.Color.brand_red));
            textView.SetTextSize(Android.Util.ComplexUnitType.Sp, 13f);

            return textView;
        }

        /// <summary>
        /// Shows the error in the field's error view.
        /// </summary>
        public static void ShowFieldError(this ATextView errorView, string error)
        {
            errorView.Text = error;
            errorView.MakeVisible();
        }

        /// <summary>
        /// Clears and hides the field's error view.
        /// </summary>
        public static void ClearFieldError(this ATextView errorView)
        {
            // Clearing the text as well as hiding the view keeps an old message from reappearing
            // if the view is later made visible without new text.
            errorView.Text = null;
            errorView.MakeGone();
        }

        public static AImageButton CreateFieldEditButton(Context context)
        {
            var button = new AImageButton(context)
            {
                Background = null
            };
            button.SetImageResource(Resource.Drawable.new_file_edit);
            ViewUtil.SetPadding(button, 0);

            return button;
        }

        public static ATextView CreateAutoSticker(Context context)
        {
            var textView = new ATextView(context);
            // All styling comes from StickerHelper.SetAutoStickerStyle; nothing else is set on the
            // view here.
            StickerHelper.SetAutoStickerStyle(textView);

            return textView;
        }
    }

    /// <summary>
    /// Expression-bodied properties return the same literal on each access, so callers always get
    /// these fixed strings.
    /// </summary>
    public static class UITexts
    {
        public static string CategoryFieldTitle => "Категория документа";
        public static string ErrorFieldNotFilled => "Необходимо заполнить поле";
        public static string FieldPlaceholder => "Не выбрано";
    }
}
