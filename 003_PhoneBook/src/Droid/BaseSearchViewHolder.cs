/*
 * Shared base for search result rows: it holds the row's model, highlighter and cell shade, shows
 * or hides the separators and multi-select checkbox, and colours background and title by press
 * state. SetData stores its inputs and then calls UpdateUI without animation. Subclasses override
 * UpdateUI to fill the title after the base has set the colours. GetHighlightedText turns the
 * highlighter's ranges into coloured spans for such titles.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.Utility;

namespace PhoneBook.Droid
{
    public abstract class BaseSearchViewHolder<T> : BaseViewHolderWithSelectionAnim
    {
        protected const int defaultWhiteBackgroundColorId = Resource.Color.search_white_background;
        protected const int defaultBlueBackgroundColorId = Resource.Color.search_blue_background;
        protected const int selectedBackgroundColorId = Resource.Color.subscriber_selected_background;
        protected const int defaultTitleTextColorId = Resource.Color.search_title_text;
        protected const int selectedTitleTextColorId = Resource.Color.subscriber_selected_content;

        /// <summary>
        /// Picks the unpressed background in UpdateUI: white when true, blue otherwise; SetData
        /// sets it before UpdateUI runs.
        /// </summary>
        protected bool IsWhiteCellBackground;

        /// <summary>
        /// Text a subclass shows instead of an empty title.
        /// </summary>
        protected abstract string LabelEmptyString { get; }

        protected View TopSeparator { get; set; }
        protected ImageView MultiSelectImV { get; set; }
        protected TextView TitleTv { get; set; }
        protected View BottomSeparator { get; set; }
        public T Model { get; protected set; }
        protected SearchHighlighter Highlighter { get; set; }

        protected ObjectAnimator BackgroundColorAnim { get; private set; }
        protected ObjectAnimator TitleTextColorAnim { get; private set; }

        /// <summary>
        /// The click handler receives the holder itself, so the caller can read Model from it.
        /// </summary>
        protected BaseSearchViewHolder(View itemView, Action<BaseSearchViewHolder<T>> viewClick) : base(itemView, itemView as CustomLinearLayout)
        {
            itemView.Click += (_, __) => viewClick?.Invoke(this);
        }

        protected override void UpdateUI(bool animate, bool pressed = false)
        {
            // Any running colour animation is cancelled first, so a late frame from an earlier
            // press cannot overwrite the state set below.
            BackgroundColorAnim?.Cancel();
            TitleTextColorAnim?.Cancel();

            var defaultBackroundColorId = IsWhiteCellBackground ? defaultWhiteBackgroundColorId : defaultBlueBackgroundColorId;

            var backgroundColorId = pressed ? selectedBackgroundColorId : defaultBackroundColorId;
            var titleTextColorId = pressed ? selectedTitleTextColorId : defaultTitleTextColorId;

            if (animate)
            {
                // With animation the colours run from the opposite state to the target: pressing a
                // white cell fades the background from search_white_background to
                // subscriber_selected_background, and releasing runs the other way.
                var animatedBackgroundColorId = !pressed ? selectedBackgroundColorId : defaultBackroundColorId;
                var animatedTitleTextColorId = !pressed ? selectedTitleTextColorId : defaultTitleTextColorId;

                StartAnimation(CustomLinearLayout, "backgroundColor", animatedBackgroundColorId, backgroundColorId, out var backgroundColorAnim);
                StartAnimation(TitleTv, "textColor", animatedTitleTextColorId, titleTextColorId, out var titleTextColorAnim);

                BackgroundColorAnim = backgroundColorAnim;
                TitleTextColorAnim = titleTextColorAnim;
            }
            else
            {
                CustomLinearLayout.SetBackgroundResource(backgroundColorId);
                TitleTv.SetTextColor(GetColor(titleTextColorId));
            }
        }

        protected SpannableString GetHighlightedText(string text, SearchHighlighter highlighter)
        {
            var spannableString = new SpannableString(text);

            // Each range is a start index and a length: (3, 2) colours characters 3 and 4, ending
            // the span at 5. Exclusive-exclusive spans do not grow when text is inserted at their
            // edges.
            foreach (var range in highlighter.Highlight(text))
            {
                spannableString.SetSpan(new ForegroundColorSpan(GetColor(Resource.Color.search_highlight_text)), range.Item1, range.Item1 + range.Item2, SpanTypes.ExclusiveExclusive);
            }

            return spannableString;
        }

        protected void SetSeparatorsVisibility(bool isTopSeparatorNeeded, bool isBottomSeparatorNeeded)
        {
            TopSeparator.Visibility = isTopSeparatorNeeded ? ViewStates.Visible : ViewStates.Gone;
            BottomSeparator.Visibility = isBottomSeparatorNeeded ? ViewStates.Visible : ViewStates.Gone;
        }

        public virtual void SetData(T model, bool isTopSeparatorNeeded, bool isBottomSeparatorNeeded, SearchHighlighter highlighter, bool isWhiteCellBackground)
        {
            // Fields are stored before UpdateUI because it reads IsWhiteCellBackground, and
            // subclass overrides read Model and Highlighter.
            Model = model;
            Highlighter = highlighter;
            IsWhiteCellBackground = isWhiteCellBackground;

            SetSeparatorsVisibility(isTopSeparatorNeeded, isBottomSeparatorNeeded);

            UpdateUI(false);
        }

        public void SetMultiSelectVisible(bool visible)
        {
            MultiSelectImV.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetMultiSelected(bool selected)
        {
            MultiSelectImV.SetImageResource(selected ? Resource.Drawable.ic_multiselect_checked : Resource.Drawable.ic_multiselect_unchecked);
        }
    }
}
