/*
 * Text span that applies one fixed Typeface to the paint both when measuring and when drawing, so
 * measured widths match the rendered glyphs.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace PhoneBook.Droid
{
    public class CustomTypefaceSpan : MetricAffectingSpan
    {
        private readonly Typeface typeface;

        public CustomTypefaceSpan(Typeface typeface) => this.typeface = typeface;

        public override void UpdateDrawState(TextPaint tp) => tp.SetTypeface(typeface);
        public override void UpdateMeasureState(TextPaint textPaint) => textPaint.SetTypeface(typeface);
    }
}
