/*
 * Static font catalogues for the PT Astra Sans, PT Mono and PT Astra Serif families. Each property
 * passes its font resource id to BaseFont.GetFont.
 */
using Android.Graphics;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class Font : BaseFont
    {
        #region Publics

        /// <summary>
        /// None of these properties caches its value, so every read loads the typeface through
        /// ResourcesCompat again. Store the result if it is used often.
        /// </summary>
        public static Typeface Thin => GetFont(Resource.Font.PT_Astra_Sans_Thin);
        public static Typeface Light => GetFont(Resource.Font.PT_Astra_Sans_Light);
        public static Typeface Regular => GetFont(Resource.Font.PT_Astra_Sans_Regular);
        public static Typeface Medium => GetFont(Resource.Font.PT_Astra_Sans_Medium);
        public static Typeface Bold => GetFont(Resource.Font.PT_Astra_Sans_Bold);
        public static Typeface Black => GetFont(Resource.Font.PT_Astra_Sans_Black);

        public Font() { }

        #endregion
    }

    public class MonoFont : BaseFont
    {
        #region Publics

        public static Typeface Semibold => GetFont(Resource.Font.PT_Mono_Semibold);
        public static Typeface Bold => GetFont(Resource.Font.PT_Mono_Bold);

        public MonoFont() { }

        #endregion
    }

    public class PTAstraSerif : BaseFont
    {
        #region Publics

        public static Typeface Regular => GetFont(Resource.Font.PT_Astra_Serif_Regular);

        public PTAstraSerif() { }

        #endregion
    }
}
