/*
 * Draws one order of a resolution as a vertical stack: executor rows, an optional OG question
 * panel, an optional italic note about a hidden or confidential comment, the order text and a
 * question line. SetData fills the children and toggles their visibility. The single
 * MeasureAndLayout method is called with needLayout false to measure and with true to place. Both
 * passes walk the same visible children in the same order and add their measured heights to a
 * running y. Executor views are reused between SetData calls and are only added or removed at the
 * end of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Вид порученичка (актуального или поручения управленца)
    /// </summary>
    public class ResolutionOrderView : BaseViewGroup
    {
        /// <summary>
        /// Top and bottom padding around the stacked content; horizontal padding comes from
        /// InnerOffsetHorizontal.
        /// </summary>
        public int InnerOffsetVertical { get; set; }

        private ExpandableTextPanel ogTextPanel;
        private TextView commentInfoView;
        private ExpandableTextPanel textPanel;
        private TextView questionView;
        /// <summary>
        /// Width reserved on the first executor row while measuring; when it is null nothing is
        /// reserved.
        /// </summary>
        public Size OptionsButtonSize { get; set; }

        /// <summary>
        /// Executor rows in display order; after SetData, index i shows executors[i], and
        /// UpdateExecutorViews keeps the count equal to the executor count.
        /// </summary>
        private readonly List<ResolutionExecutorView> executorViews = new List<ResolutionExecutorView>();
        private bool isProjectStyle;
        /// <summary>
        /// Question for questionView, which is visible only when this is non-null; the measure pass
        /// relies on that when it reads Number and Theme.
        /// </summary>
        private OgQuestion question;

        public ResolutionOrderView(Context context) : base(context) { }
        public ResolutionOrderView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ResolutionOrderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ResolutionOrderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ResolutionOrderView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();

            ClipToOutline = true;

            ogTextPanel = new ExpandableTextPanel(Context);
            ogTextPanel.SetPreviewMaxLines(3);
            ogTextPanel.SetTextColor(GetColor(Resource.Color.ogTextColor));
            // Starts hidden; SetData shows it only when the order has an OG question.
            ViewUtil.SetVisibility(ogTextPanel, false);
            AddView(ogTextPanel);

            commentInfoView = new TextView(Context);
            commentInfoView.SetTypeface(Font.Regular, TypefaceStyle.Italic);
            commentInfoView.SetTextColor(ViewUtil.GetColor(Resource.Color.secondaryTextColor));
            commentInfoView.SetTextSize(ComplexUnitType.Sp, 15f);
            // Starts gone and is shown only for hidden or confidential comments.
            ViewUtil.MakeGone(commentInfoView);
            AddView(commentInfoView);

            textPanel = new ExpandableTextPanel(Context);
            AddView(textPanel);

            questionView = new TextView(Context);
            questionView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            questionView.SetTextSize(ComplexUnitType.Sp, 15f);
            questionView.SetTextColor(GetColor(Resource.Color.mainTextColor));
            AddView(questionView);
        }

        /// <summary>
        /// Measures (needLayout false) or positions (needLayout true) the children and returns the
        /// total height. The layout pass reuses the MeasuredHeight values from the measure pass, so
        /// visibility must not change between the two. Example: two executors of 60 and 50 px,
        /// InnerOffsetVertical 16, only the text panel visible at 100 px with a small margin of 8
        /// gives 16+60+50+8+100+16 = 250.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            // Width left after horizontal padding on both sides; the text children use it, while
            // executor views get the full width and pad themselves.
            int contentWidth = width - InnerOffsetHorizontal * 2;

            int posY = InnerOffsetVertical;

            for (int i = 0; i < executorViews.Count; i++)
            {
                var executorView = executorViews[i];
                // Passed down so executor content lines up with the text below it.
                executorView.InnerOffsetHorizontal = InnerOffsetHorizontal;

                if (needLayout)
                {
                    // Executors span the full width from x 0 and stack down from the top offset.
                    ViewUtil.Layout(executorView, 0, posY);
                }
                else
                {
                    int viewWidth = width;
                    if (i == 0)
                    {
                        // Only the first row leaves room for the options button: width 400 with a
                        // button width of 48 measures it at 352, while later rows get 400.
                        viewWidth -= OptionsButtonSize?.Width ?? 0;
                    }

                    ViewUtil.Measure(executorView, viewWidth, int.MaxValue, true);
                }

                posY += executorView.MeasuredHeight;
            }

            if (ViewUtil.IsVisible(ogTextPanel))
            {
                if (needLayout)
                {
                    ViewUtil.Layout(ogTextPanel, InnerOffsetHorizontal, posY);
                }
                else
                {
                    ViewUtil.Measure(ogTextPanel, contentWidth);
                }

                posY += ogTextPanel.MeasuredHeight;
            }

            if (ViewUtil.IsVisible(commentInfoView))
            {
                if (needLayout)
                {
                    ViewUtil.Layout(commentInfoView, InnerOffsetHorizontal, posY);
                }
                else
                {
                    ViewUtil.Measure(commentInfoView, contentWidth);
                }

                posY += commentInfoView.MeasuredHeight;
            }

            var textPanelVisible = ViewUtil.IsVisible(textPanel);
            var questionVisible = ViewUtil.IsVisible(questionView);
            if (textPanelVisible)
            {
                // The small gap between text and executor rows is added only when there are rows.
                if (executorViews.Any())
                {
                    posY += GetDimensionInt(Resource.Dimension.marginVerticalSmall);
                }

                if (needLayout)
                {
                    ViewUtil.Layout(textPanel, InnerOffsetHorizontal, posY);
                }
                else
                {
                    ViewUtil.Measure(textPanel, contentWidth, int.MaxValue, true);
                }

                posY += textPanel.MeasuredHeight;
            }

            if (questionVisible)
            {
                if (textPanelVisible)
                {
                    // The gap between text and question is added only when both are shown.
                    posY += GetDimensionInt(Resource.Dimension.resolutionExecutorsMarginBottom);
                }

                if (needLayout)
                {
                    ViewUtil.Layout(questionView, InnerOffsetHorizontal, posY);
                }
                else
                {
                    // The spannable text is rebuilt on each measure pass because truncation
                    // depends on contentWidth.
                    var computedFontBold = Font.Bold;
                    var textPaint = new TextPaint { AntiAlias = true, TextSize = questionView.TextSize };
                    textPaint.SetTypeface(computedFontBold);
                    // Prefix 'Вопрос N.' followed by the theme name.
                    var prefixText = $"Вопрос {question.Number}.";
                    var fullText = $"{prefixText} {question.Theme.Name}";
                    var ellipsisText = "[...]";
                    SpannableString resultSS;
                    // Fits fullText into at most 3 lines of contentWidth, measured with the bold
                    // paint. When it returns true, the last ellipsisText.Length characters of
                    // outputText are coloured grey, so the result is expected to end with the
                    // ellipsis.
                    if (Truncater.TruncateText(fullText, textPaint, questionView.LineHeight, ellipsisText, contentWidth, 3, out string outputText))
                    {
                        resultSS = new SpannableString(outputText);
                        var ellipsisTextColor = GetColor(Resource.Color.greyTextColor);
                        resultSS.SetSpan(new ForegroundColorSpan(ellipsisTextColor), outputText.Length - ellipsisText.Length, outputText.Length, SpanTypes.ExclusiveExclusive);
                    }
                    else
                    {
                        resultSS = new SpannableString(fullText);
                    }
                    // Bolds the first prefixText.Length characters in both branches.
                    resultSS.SetSpan(new CustomTypefaceSpan(computedFontBold), 0, prefixText.Length, SpanTypes.ExclusiveExclusive);
                    questionView.TextFormatted = resultSS;
                    ViewUtil.Measure(questionView, contentWidth);
                }

                posY += questionView.MeasuredHeight;
            }

            // Bottom padding equal to the top one.
            posY += InnerOffsetVertical;

            return new Size(width, posY);
        }

        /// <summary>
        /// Заполнение данными вида порученичка.
        /// </summary>
        /// <param name="resolutionType">Тип управленца (резолюция/поручение), к которой относится порученичек.</param>
        /// <param name="data">Порученичек (резолюции/поручения).</param>
        /// <param name="description">Описание исполнения порученичка.</param>
        public void SetData(ResolutionType resolutionType, ResolutionOrder data = null, string description = null)
        {
            // Executors without a User are dropped, so there can be fewer rows than
            // data.Executors; a null data gives no rows.
            var executors = (data?.Executors.Where(ex => ex.User != null).ToList()) ?? new List<ResolutionTo>();
            string text = data?.Text;

            bool isCommentInfo = false;
            // For execution orders the shown text is the caller's description instead of the order
            // text, and no comment note is set.
            if (resolutionType == ResolutionType.EXECUTION || resolutionType == ResolutionType.INTERMEDIATE_EXECUTION)
            {
                text = description;
            }
            else if (data != null)
            {
                // A hidden comment gets a note in place of its text. A private comment with text
                // gets a 'confidential' heading. A private comment with empty text gets no note.
                if (data.IsHidden)
                {
                    commentInfoView.Text = data.IsPrivate ? "Конфиденциальный комментарий скрыт" : "Комментарий скрыт";
                    isCommentInfo = true;
                }
                else if (data.IsPrivate && !string.IsNullOrEmpty(text))
                {
                    commentInfoView.Text = "Конфиденциальный комментарий:";
                    isCommentInfo = true;
                }
            }
            ViewUtil.SetVisibility(commentInfoView, isCommentInfo);

            string ogText = null;
            var ogQuestion = data?.OgQuestion;
            if (ogQuestion != null)
            {
                // Builds the line 'Вопрос N: theme'; the panel stays hidden when data or its
                // question is null.
                ogText = $"Вопрос {ogQuestion.Number}: {ogQuestion.Theme.Name}";
            }
            ogTextPanel.SetText(ogText);
            ViewUtil.SetVisibility(ogTextPanel, !string.IsNullOrEmpty(ogText));

            // The question is passed as null, so through this overload the bold question line
            // never shows; the OG question goes to ogTextPanel instead.
            SetData(executors, text, null);
        }

        /// <summary>
        /// Заполнение данными вида порученичка.
        /// </summary>
        public void SetData(List<ResolutionTo> executors, string text, OgQuestion question)
        {
            // Text panel and question line are hidden when their value is null or empty; executors
            // must be non-null.
            textPanel.SetText(text);
            ViewUtil.SetVisibility(textPanel, !string.IsNullOrEmpty(text));
            this.question = question;
            ViewUtil.SetVisibility(questionView, this.question != null);

            // Resizes the row list first so that index i exists for each executor below.
            UpdateExecutorViews(executors.Count);

            for (int i = 0; i < executors.Count; i++)
            {
                var executor = executors[i];
                executorViews[i].SetData(executor);
            }
        }

        /// <summary>
        /// Устанавливаем оформление.
        /// </summary>
        /// <param name="isProjectStyle"><value>Оранжевое оформление</value></param>
        public void SetStyle(bool isProjectStyle)
        {
            // Stores the flag and asks for a new measure and layout.
            this.isProjectStyle = isProjectStyle;
            RequestLayout();
        }

        private void UpdateExecutorViews(int count)
        {
            // Makes the row count equal to count while keeping existing rows, which the caller
            // then refills; it does nothing when the counts already match.
            var oldCount = executorViews.Count;
            if (oldCount == count) return;

            if (oldCount < count)
            {
                // Add new executor views.
                for (int i = 0; i < count - oldCount; i++)
                {
                    var executorView = new ResolutionExecutorView(Context);
                    AddView(executorView);
                    executorViews.Add(executorView);
                }
            }
            else
            {
                // Remove unnecessary executor views.
                for (int i = oldCount - 1; i >= count; i--)
                {
                    // Removes from the end backwards: going from 5 to 2 drops indices 4, 3 and 2,
                    // so earlier indices stay valid.
                    var executorView = executorViews[i];
                    RemoveView(executorView);
                    executorViews.Remove(executorView);
                }
            }
        }
    }
}
