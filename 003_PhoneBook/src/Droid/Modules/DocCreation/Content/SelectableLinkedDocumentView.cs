/*
 * Shows one document as a selectable list row: the number with its registration date as a title,
 * its authors and recipients, a truncated short content, a check icon and a bottom separator.
 * Initialize builds a vertical content column plus the icon and separator as direct children.
 * MeasureAndLayout runs in two passes: with needLayout false it measures each child, and with
 * needLayout true it places them using those measured sizes. SetData fills the children and turns
 * the document's SearchResultHighlight entries, matched by content key, into coloured spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Java.Lang;
using Orientation = Android.Widget.Orientation;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class SelectableLinkedDocumentView : BaseViewGroup
    {
        /// <summary>
        /// These values are compared with SearchResultHighlightItem.ContentKey; the title uses the
        /// "number" entry because its text starts with the document number.
        /// </summary>
        private const string TitleKey = "number";
        private const string AuthorListKey = "authorList";
        private const string RecipientListKey = "recipientList";
        private const string ShortContentKey = "shortContent";

        private LinearLayout contentView;
        private TextView titleView;
        private AuthorsAndRecipientsView usersView;
        private TruncatedTextView shortContentTextPanel;
        private View bottomSeparatorView;
        private ImageView multiSelectImageView;

        /// <summary>
        /// Holds the document last passed to SetData; it stays null until SetData is called.
        /// </summary>
        public Document Document { get; private set; }

        // Конструкторы...
        public SelectableLinkedDocumentView(Context context) : base(context)
        {
        }

        public SelectableLinkedDocumentView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SelectableLinkedDocumentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SelectableLinkedDocumentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SelectableLinkedDocumentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            contentView = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };
            AddView(contentView);

            titleView = new TextView(Context);
            titleView.SetTextColor(ViewUtil.GetColor(Resource.Color.Gray12, null));
            titleView.SetTextSize(ComplexUnitType.Sp, 17);
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            contentView.AddView(titleView);

            usersView = new AuthorsAndRecipientsView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
                {
                    TopMargin = ViewUtil.DpToPxInt(8)
                }
            };
            contentView.AddView(usersView);

            shortContentTextPanel = new TruncatedTextView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
                {
                    TopMargin = ViewUtil.DpToPxInt(6)
                },
                Replacement = " …",
                MaxTruncatedTextLines = 4
            };
            shortContentTextPanel.SetTextColor(ViewUtil.GetColor(Resource.Color.Gray9, null));
            contentView.AddView(shortContentTextPanel);

            multiSelectImageView = new ImageView(Context);
            // Runs after the image view is created, because SetMultiSelected sets its image; each
            // row starts unselected.
            SetMultiSelected(false);
            AddView(multiSelectImageView);

            bottomSeparatorView = new View(Context);
            bottomSeparatorView.SetBackgroundColor(GetColor(Resource.Color.Gray3, null));
            AddView(bottomSeparatorView);
        }

        /// <summary>
        /// The layout pass needs the measure pass to have run first, since positions come from
        /// MeasuredWidth and MeasuredHeight. The returned height is the 16dp top offset, plus the
        /// content height, plus 14dp spacing, plus the separator height.
        /// </summary>
        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            var xSpacing = DpToPxInt(16);
            var yPosition = DpToPxInt(16);
            var ySpacing = DpToPxInt(14);
            var selectRightSpacing = DpToPxInt(16);

            int width = size.Width;
            int y = yPosition;

            // ImageView
            if (needLayout)
                ViewUtil.Layout(multiSelectImageView, width - selectRightSpacing - multiSelectImageView.MeasuredWidth, y);
            else
                ViewUtil.Measure(multiSelectImageView);

            // The content column gets what is left after the 16dp left margin, the icon and its
            // 16dp right margin; at density 1, a width of 360 with a 24px icon gives 360 - 16 - 16
            // - 24 = 304.
            int contentWidth = width - xSpacing - selectRightSpacing - multiSelectImageView.MeasuredWidth;
            if (needLayout)
                ViewUtil.Layout(contentView, xSpacing, y);
            else
                ViewUtil.Measure(contentView, contentWidth);


            // The separator sits 14dp below the bottom of the content column.
            y += contentView.MeasuredHeight + ySpacing;

            // Composite bottom
            if (needLayout)
                ViewUtil.Layout(bottomSeparatorView, xSpacing, y);
            else
                ViewUtil.SetMeasuredSize(bottomSeparatorView, width - xSpacing, DpToPxInt(0.3f));

            y += bottomSeparatorView.MeasuredHeight;

            return new Android.Util.Size(width, y);
        }

        /// <summary>
        /// For each keyword, finds every non-overlapping match, because the search resumes at the
        /// end of the previous match, and adds two spans per match: a text colour and a
        /// half-opacity background. For example, "abab" with keyword "ab" matches at 0 and 2 and
        /// yields four spans. Null or empty text returns an empty list.
        /// </summary>
        private List<TruncatedTextView.SpanInfo> GetSpans(string text, List<SearchResultHighlightItem> searchResultHighlightItems, string key)
        {
            var spans = new List<TruncatedTextView.SpanInfo>();

            if (string.IsNullOrEmpty(text))
                return spans;

            var keywords = GetKeywords(searchResultHighlightItems, key);

            foreach(var keyword in keywords)
            {
                int index = text.IndexOf(keyword.Keyword);
                while(index != -1)
                {
                    int startIndex = index;
                    int endIndex = startIndex + (int)keyword.Keyword.Length;

                    // Добавляем спан для цвета текста
                    spans.Add(new TruncatedTextView.SpanInfo(new ForegroundColorSpan(GetColor(Resource.Color.DarkSelectedCommon)), startIndex, endIndex));

                    // Добавляем спан для фона текста
                    spans.Add(new TruncatedTextView.SpanInfo(new BackgroundColorSpan(GetColor(Resource.Color.ColorHighlight, 0.5f)), startIndex, endIndex));

                    index = text.IndexOf(keyword.Keyword, index + (int)keyword.Keyword.Length);
                }
            }

            return spans;
        }

        private List<MatchedKeyword> GetKeywords(List<SearchResultHighlightItem> searchResultHighlightItems, string key)
        {
            // Takes the keywords of the first item with a matching ContentKey. It gives an empty
            // list when the items are null, when no item matches, or when that item's Keywords is
            // null.
            return searchResultHighlightItems?.FirstOrDefault(x => x.ContentKey == key)?.Keywords ?? new List<MatchedKeyword>();
        }

        private SpannableString GetTextFormatted(string text, List<TruncatedTextView.SpanInfo> spans)
        {
            var spannable = new SpannableString(text);

            foreach (var spanInfo in spans)
            {
                // The span end is capped at the text length, so an end beyond the text is cut
                // short; the start is used as given.
                int length = System.Math.Min(spanInfo.EndPosition, text.Count());
                spannable.SetSpan(spanInfo.Span, spanInfo.StartPosition, length,
                    SpanTypes.ExclusiveExclusive);
            }

            return spannable;
        }

        public void SetMultiSelected(bool selected)
        {
            multiSelectImageView.SetImageResource(selected ? Resource.Drawable.ic_check_select : Resource.Drawable.ic_check_unselect);
        }

        public void SetData(Document document)
        {
            Document = document;

            // Заголовок
            var titleString = document.Number ?? "";
            // Spans are found in the number alone, before the date is added. Appending the date at
            // the end leaves those offsets valid.
            var titleSpans = GetSpans(titleString, document.SearchResultHighlight, TitleKey);
            if (document.RegDate.HasValue)
            {
                string dateString = $"от {document.RegDate:dd.MM.yyyy}";
                titleString = titleString + " " + dateString;
                // "от dd.MM.yyyy" is always 13 characters, so a number "12" gives a 16-character
                // title, and the date spans cover offsets 3 to 16.
                int dateStartIndex = titleString.Length - dateString.Length;
                int dateEndIndex = titleString.Length;

                // Добавление спанов для даты
                titleSpans.Add(new TruncatedTextView.SpanInfo(new ForegroundColorSpan(GetColor(Resource.Color.Gray5)), dateStartIndex, dateEndIndex));
                titleSpans.Add(new TruncatedTextView.SpanInfo(new CustomTypefaceSpan(Font.Regular), dateStartIndex, dateEndIndex));
                // The true flag makes the 14 a size in dip rather than pixels.
                titleSpans.Add(new TruncatedTextView.SpanInfo(new AbsoluteSizeSpan(14, true), dateStartIndex, dateEndIndex));
            }
            titleView.TextFormatted = GetTextFormatted(titleString, titleSpans);

            // Пользователи
            var authorList = document.AuthorList?.Select(x => x.User).ToList() ?? new List<DocumentUser>();
            var authorKeywords = GetKeywords(document.SearchResultHighlight, AuthorListKey);
            var recipientList = document.RecipientList?.Select(x => x.User).ToList() ?? new List<DocumentUser>();
            var recipientKeywords = GetKeywords(document.SearchResultHighlight, RecipientListKey);
            usersView.SetData(authorList, authorKeywords, recipientList, recipientKeywords);

            // ShortContent
            var shortContent = document.ShortContent;
            // The short content may be null; GetSpans then returns no spans, and the panel is
            // hidden when the text is null or empty.
            shortContentTextPanel.TruncatingText = shortContent;
            shortContentTextPanel.SetSpans(GetSpans(shortContent, document.SearchResultHighlight, ShortContentKey));
            ViewUtil.SetVisibility(shortContentTextPanel, !string.IsNullOrEmpty(shortContent));
        }
    }
}
