namespace PhoneBook.Droid
{
    using System.Collections.Generic;
    using System.Linq;
    using Android.Content;
    using Android.Graphics;
    using Android.Text;
    using Android.Text.Style;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using Core.BusinessLayer.Model.Documents;
    using Java.Lang;
    using Math = System.Math;

    /// <summary>
    /// Класс вью отображения автора и получателей документа.
    /// </summary>
    public class AuthorsAndRecipientsView : BaseViewGroup
    {
        /// <summary>
        /// Вью с именами автора.
        /// </summary>
        private TextView authorsTextView;

        /// <summary>
        /// Вью с картинкой стрелки между именами автора и получателей.
        /// </summary>
        private ImageView arrowImageView;

        /// <summary>
        /// Вью имен получателей.
        /// </summary>
        private TextView recipientsTextView;

        /// <summary>
        /// Идентификатор для логирования.
        /// </summary>
        private string LogTag => nameof(AuthorsAndRecipientsView);

        public AuthorsAndRecipientsView(Context context) : base(context)
        {
        }

        public AuthorsAndRecipientsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AuthorsAndRecipientsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public AuthorsAndRecipientsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected AuthorsAndRecipientsView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Инициализация вью.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Both name views are single-line and ellipsize in the middle, so capping their width
            // in MeasureAndLayout shortens the name from the middle.
            authorsTextView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.Middle,
                TranslationY = GetDimension(Resource.Dimension.SecondTextViewYOffset)
            };
            authorsTextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            authorsTextView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.ItemAdditionalTextSize));
            authorsTextView.SetSingleLine();
            // Font padding is off, so the measured heights that decide maxHeight and the arrow's
            // centring hold only the text.
            authorsTextView.SetIncludeFontPadding(false);
            AddView(authorsTextView);

            arrowImageView = new ImageView(Context);
            arrowImageView.SetImageResource(Resource.Drawable.ic_arrow);
            AddView(arrowImageView);

            recipientsTextView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.Middle,
                TranslationY = GetDimension(Resource.Dimension.SecondTextViewYOffset)
            };
            recipientsTextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            recipientsTextView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.ItemAdditionalTextSize));
            recipientsTextView.SetSingleLine();
            recipientsTextView.SetIncludeFontPadding(false);
            AddView(recipientsTextView);
        }

        /// <summary>
        /// Измерение контентов и, при необходимости, их раскладка.
        /// </summary>
        /// <param name="size">Доступный размер.</param>
        /// <param name="needLayout">Нужно ли расположить контенты.</param>
        /// <returns>Максимальный размер из всех контентов.</returns>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            // Inner offset is taken from both sides, so the three items share only the inner body.
            int bodyWidth = width - InnerOffsetHorizontal * 2;

            int imageHorizontalMargin = GetDimensionInt(Resource.Dimension.AuthorsArrowImageHorizontalMargin);

            // An unspecified spec gives each child its natural, untruncated width.
            int unspecifiedSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);

            int GetItemsWidth()
            {
                // Both arrow margins are counted because one sits before the arrow and one after
                // it.
                return authorsTextView.MeasuredWidth + imageHorizontalMargin * 2 + arrowImageView.MeasuredWidth + recipientsTextView.MeasuredWidth;
            }

            // измеряем контенты
            authorsTextView.Measure(unspecifiedSpec, unspecifiedSpec);
            arrowImageView.Measure(unspecifiedSpec, unspecifiedSpec);
            recipientsTextView.Measure(unspecifiedSpec, unspecifiedSpec);

            // если все элементы не помещаются, ограничиваем ширину и пытаемся измерить еще раз
            if (GetItemsWidth() > bodyWidth)
            {
                // Each name is first capped to a third of the body, e.g. a 300 px body gives 100
                // px.
                int maxTextViewWidth = bodyWidth / 3;

                // ограничиваем ширину имен автора
                if (authorsTextView.MeasuredWidth > maxTextViewWidth)
                {
                    ViewUtil.Measure(authorsTextView, maxTextViewWidth);

                    // если после этой операции осталось свободное место, измеряем имена автора заново без ограничений
                    if (GetItemsWidth() < bodyWidth)
                    {
                        // Spare space after capping goes back to the authors: natural width is
                        // restored, then capped to what recipients and arrow leave. E.g. body 300,
                        // arrow with margins 40, recipients 60, authors 250: 350 is too wide, the
                        // cap gives 200, the restore gives 350 again, and the final cap is 300 -
                        // 60 - 40 = 200.
                        authorsTextView.Measure(unspecifiedSpec, unspecifiedSpec);

                        // если элементы снова не помещаются, то ограничиваем ширину имен автора по факту свободного места
                        if (GetItemsWidth() > bodyWidth)
                        {
                            ViewUtil.Measure(authorsTextView, bodyWidth - recipientsTextView.MeasuredWidth - arrowImageView.MeasuredWidth - imageHorizontalMargin * 2);
                        }
                    }
                }

                // ограничиваем ширину имен получателей по факту свободного места
                if (GetItemsWidth() > bodyWidth)
                {
                    // Recipients get whatever the authors and the arrow leave.
                    ViewUtil.Measure(recipientsTextView, bodyWidth - authorsTextView.MeasuredWidth - imageHorizontalMargin * 2 - arrowImageView.MeasuredWidth);
                }
            }

            // вычисляем максимальный размер из всех контентов
            int maxHeight = Math.Max(authorsTextView.MeasuredHeight, recipientsTextView.MeasuredHeight);

            // A measure-only pass returns the size without positioning the children.
            if (needLayout)
            {
                // расставляем контент
                int offset = InnerOffsetHorizontal;
                // Hidden views are skipped so their width and margin do not push the next item
                // right.
                if (ViewUtil.IsVisible(authorsTextView))
                {
                    ViewUtil.Layout(authorsTextView, offset, 0);
                    offset += authorsTextView.MeasuredWidth + imageHorizontalMargin;
                }

                if (ViewUtil.IsVisible(arrowImageView))
                {
                    // The arrow is centred vertically against the taller of the two names.
                    ViewUtil.Layout(arrowImageView, offset, (maxHeight - arrowImageView.MeasuredHeight) / 2);
                    offset += arrowImageView.MeasuredWidth + imageHorizontalMargin;
                }

                ViewUtil.Layout(recipientsTextView, offset, 0);
            }

            // Width is always the full available width; height comes from the names only, not the
            // arrow.
            return new Size(width, maxHeight);
        }

        /// <summary>
        /// Получает форматированную строку отображения авторов или получателей по правилам.
        /// </summary>
        /// <param name="users">Пользователи.</param>
        /// <param name="usersMatches">Список ключевых слов из ФТС.</param>
        /// <returns>Строка отображения.</returns>
        private SpannableStringBuilder GetTextFormatted(List<DocumentUser> users, List<MatchedKeyword> usersMatches)
        {
            DocumentUser firstUser = users.FirstOrDefault();

            // An empty list yields empty text.
            if (firstUser == null)
            {
                return new SpannableStringBuilder();
            }

            // форматированная строка по правилам
            SpannableStringBuilder builder = new SpannableStringBuilder(firstUser.ShortName);

            var firstTextSpans = new List<Object>
            {
                new ForegroundColorSpan(GetColor(Resource.Color.black)),
                new CustomTypefaceSpan(Font.Regular)
            };

            foreach (var span in firstTextSpans)
            {
                builder.SetSpan(span, 0, builder.Length(), SpanTypes.ExclusiveExclusive);
            }

            // задаем дополнительный текст отображения при наличии нескольких пользователей
            if (users.Count > 1)
            {
                // The marker is added only when there is more than one user and is coloured grey,
                // apart from the name.
                builder.Append(" [...]");

                var secondTextSpans = new List<Object>
                {
                    new ForegroundColorSpan(GetColor(Resource.Color.grayText)),
                    new CustomTypefaceSpan(Font.Regular)
                };

                foreach (var span in secondTextSpans)
                {
                    // The range covers just the marker at the end of the text.
                    builder.SetSpan(span, builder.Length() - " [...]".Length, builder.Length(), SpanTypes.ExclusiveExclusive);
                }
            }

            // задаем подсветку результатов по поиску слов из ФТС
            foreach (MatchedKeyword matches in usersMatches)
            {
                // проверка что это первый пользователь и соответствующий список ключевых слов
                if (!string.IsNullOrEmpty(matches.ItemId) && firstUser.Identifier.Equals(matches.ItemId))
                {
                    var spans = new List<Object>
                    {
                        new ForegroundColorSpan(GetColor(Resource.Color.keywordsHighlightText)),
                        new BackgroundColorSpan(GetColor(Resource.Color.keywordsHighlight, 0.5f))
                    };

                    // Spans do not change the text, so indices found in this snapshot stay valid
                    // while spans are set. The search is case-sensitive and can also match inside
                    // the marker.
                    var builderString = builder.ToString();

                    int startIndex = builderString.IndexOf(matches.Keyword);

                    while (startIndex != -1)
                    {
                        foreach (var span in spans)
                        {
                            builder.SetSpan(span, startIndex, startIndex + matches.Keyword.Length, SpanTypes.ExclusiveExclusive);
                        }

                        // The next search starts after the current match, so matches do not
                        // overlap.
                        startIndex = builderString.IndexOf(matches.Keyword, startIndex + matches.Keyword.Length);
                    }
                }
            }

            return builder;
        }

        /// <summary>
        /// Устанавливает данные вью.
        /// </summary>
        /// <param name="authors">Данные об авторах для отображения.</param>
        /// <param name="authorKeywords">Список ключевых слов из ФТС авторов.</param>
        /// <param name="recipients">Данные о получателях для отображения.</param>
        /// <param name="recipientKeywords">Список ключевых слов из ФТС получателей.</param>
        public void SetData(List<DocumentUser> authors, List<MatchedKeyword> authorKeywords, List<DocumentUser> recipients, List<MatchedKeyword> recipientKeywords)
        {
            // Both lists must be non-null; an empty list hides its view.
            bool hasAuthors = authors.Any();
            bool hasRecipients = recipients.Any();

            ViewUtil.SetVisibility(authorsTextView, hasAuthors);
            // Hidden views get null text so stale names are not kept.
            authorsTextView.TextFormatted = hasAuthors ? GetTextFormatted(authors, authorKeywords) : null;

            // The arrow follows the recipients only: with authors but no recipients there is no
            // arrow, and with recipients but no authors the arrow leads the row.
            ViewUtil.SetVisibility(arrowImageView, hasRecipients);

            ViewUtil.SetVisibility(recipientsTextView, hasRecipients);
            recipientsTextView.TextFormatted = hasRecipients ? GetTextFormatted(recipients, recipientKeywords) : null;
        }
    }
}
