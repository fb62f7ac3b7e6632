using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A toolbar item backed by a Button. It applies its text and a Regular or Medium font whenever
    /// a button is assigned. The font style can be set before or after attaching, and it defaults
    /// to Regular.
    /// </summary>
    public class ToolbarTextButtonItem : ToolbarButtonBaseItem<Button>
    {
        #region Subtypes

        public enum FontStyle
        {
            Regular,
            Medium
        }

        #endregion


        #region Publics

        public string Text { get; private set; }

        public override Button Button 
        {
            get => base.Button;
            set
            {
                base.Button = value;
                Button.Text = Text;
                // The font goes on after the button is stored, because ApplyStyleIfPossible reads
                // Button.
                ApplyStyleIfPossible();
            }
        }

        public ToolbarTextButtonItem(string text)
        {
            Text = text;
        }

        public void SetFontStyle(FontStyle fontStyle)
        {
            this.fontStyle = fontStyle;
            // With no button attached yet, the style is only stored; it is applied when Button is
            // set.
            ApplyStyleIfPossible();
        }

        #endregion


        #region Internals

        private FontStyle fontStyle;

        private void ApplyStyleIfPossible()
        {
            if (Button == null)
            {
                return;
            }
            // Font properties load the typeface on each read, so every call here loads the font
            // again.
            var font = fontStyle == FontStyle.Medium ? Font.Medium : Font.Regular;
            Button.SetTypeface(font, TypefaceStyle.Normal);
        }

        #endregion
    }
}
