/*
 * Extension methods that turn a TextView into a small colored badge with fixed text, a rounded
 * GradientDrawable background, black centered text and set padding. The three styles differ in
 * background color, text, font weight, size and padding. Each method returns the same TextView, so
 * the calls can be chained.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public static class StickerHelper
    {
        /// <summary>
        /// Dimensions are read from the application resources on every property access; they are
        /// not cached.
        /// </summary>
        static Context AppContext => global::Android.App.Application.Context;
        private static int GetDimension(int dimenId) => AppContext.Resources.GetDimensionInt(dimenId);

        private static int StickerPaddingHorizontal => GetDimension(Resource.Dimension.sticker_padding_horizontal);
        private static int StickerPaddingVertical => GetDimension(Resource.Dimension.sticker_padding_vertical);
        private static int TextSizeInSp => 14;
        private static int CornerRadius => GetDimension(Resource.Dimension.sticker_radius);

        public static TextView SetResponsibleStickerStyle(this TextView sticker)
        {
            // A new background is created on each call, so two stickers never share a drawable
            // whose color or radius could change under the other.
            var stickerBackground = new GradientDrawable();
            stickerBackground.SetColor((int)ViewUtil.GetColor(Resource.Color.colorYellow));
            stickerBackground.SetCornerRadius(CornerRadius);

            sticker.Text = "Отв.";
            sticker.Alpha = 0.8f;
            sticker.TextAlignment = TextAlignment.Center;
            sticker.Background = stickerBackground;
            sticker.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            sticker.SetTextSize(global::Android.Util.ComplexUnitType.Sp, TextSizeInSp);
            sticker.SetTextColor(ViewUtil.GetColor(Resource.Color.black));
            sticker.SetPadding(StickerPaddingHorizontal, StickerPaddingVertical, StickerPaddingHorizontal, StickerPaddingVertical);
            // Removes the font's extra top and bottom padding, so the vertical padding alone sets
            // the badge height.
            sticker.SetIncludeFontPadding(false);

            return sticker;
        }

        /// <summary>
        /// smallStyle only narrows the horizontal padding; the vertical padding stays the same as
        /// in the default style.
        /// </summary>
        public static TextView SetControlStickerStyle(this TextView sticker, bool smallStyle = false)
        {
            var stickerBackground = new GradientDrawable();
            stickerBackground.SetColor((int)ViewUtil.GetColor(Resource.Color.colorRed));
            stickerBackground.SetCornerRadius(CornerRadius);
            
            sticker.Text = "К";
            sticker.Alpha = 0.8f;
            sticker.TextAlignment = TextAlignment.Center;
            sticker.Background = stickerBackground;
            sticker.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            sticker.SetTextSize(global::Android.Util.ComplexUnitType.Sp, TextSizeInSp);
            sticker.SetTextColor(ViewUtil.GetColor(Resource.Color.black));
            sticker.SetIncludeFontPadding(false);

            int paddingHorizontal = smallStyle
                ? GetDimension(Resource.Dimension.sticker_padding_horizontal_small)
                : StickerPaddingHorizontal;
            sticker.SetPadding(paddingHorizontal, StickerPaddingVertical, paddingHorizontal, StickerPaddingVertical);

            return sticker;
        }

        /// <summary>
        /// Unlike the other two styles, this one sets no Alpha and leaves font padding alone, so a
        /// TextView reused from another style keeps those settings.
        /// </summary>
        public static TextView SetAutoStickerStyle(this TextView sticker)
        {
            var stickerBackground = new GradientDrawable();
            stickerBackground.SetColor((int)ViewUtil.GetColor(Resource.Color.pink));
            stickerBackground.SetCornerRadius(CornerRadius);
            
            sticker.Text = "АВТО";
            sticker.TextAlignment = TextAlignment.Center;
            sticker.Background = stickerBackground;
            sticker.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            sticker.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 9);
            sticker.SetTextColor(ViewUtil.GetColor(Resource.Color.black));
            // One value for all four sides: 2 dp converted to pixels.
            sticker.SetPadding(ViewUtil.DpToPxInt(2));

            return sticker;
        }
    }
}
