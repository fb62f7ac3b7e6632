/*
 * Holds an item view whose title TextView gets its text and size once, at construction, and can
 * later have its text and color changed. Every constructor ends in Init, so the text view is
 * looked up before any other member uses it.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class TitleViewHolder : BaseViewHolder
    {
        /// <summary>
        /// Resolves the string resource through the item view's context, then delegates to the
        /// string constructor.
        /// </summary>
        public TitleViewHolder(View itemView, int titleTextResId, bool isSmallTitleTextSize = false) : this(itemView, itemView.Context.GetText(titleTextResId), isSmallTitleTextSize)
        {
        }
        public TitleViewHolder(View itemView, string title, bool isSmallTitleTextSize = false) : base(itemView)
        {
            var textSize = (isSmallTitleTextSize ? TitleSmallTextSize : TitleLargeTextSize);
            // Px matches the preset sizes, which come from GetDimensionInt as pixel values.
            Init(title, textSize, ComplexUnitType.Px);
        }
        public TitleViewHolder(View itemView, string title, int textSize, ComplexUnitType unitType) : base(itemView)
        {
            Init(title, textSize, unitType);
        }
        void Init(string title, int textSize, ComplexUnitType unitType)
        {
            // Init runs from the base constructor chain, so overrides of the virtual id and size
            // properties run before a subclass's constructor body and must not rely on its fields.
            TitleTextView = ItemView.FindViewById<TextView>(TitleTextViewId);
            TitleTextView.Text = title;
            TitleTextView.SetTextSize(unitType, textSize);
        }

        protected TextView TitleTextView { get; private set; }

        protected virtual int TitleTextViewId => Resource.Id.titleTextView;

        protected virtual int TitleSmallTextSize => GetDimensionInt(Resource.Dimension.textSizeLittleMedium);

        protected virtual int TitleLargeTextSize => GetDimensionInt(Resource.Dimension.textSizeMedium);

        public void SetTitle(string title)
        {
            TitleTextView.Text = title;
        }

        public void SetTextColor(Color textColor)
        {
            TitleTextView.SetTextColor(textColor);
        }
    }
}
