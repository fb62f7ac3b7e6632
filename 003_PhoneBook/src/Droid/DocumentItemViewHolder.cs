/*
 * Binds one Document to a reusable list card wrapped in a swipe-to-pin container. The static
 * Create inflates the card layout and wraps it; the private constructor then finds and styles the
 * child views once. SetData runs on every bind and sets the pin state, highlight colour and alpha,
 * title with search-highlight spans, users, short content, tags, dates, organizer control rows,
 * fate view and document id, choosing each section's visibility from the document. Animate fades
 * the card from highlighted to default values, and the container's swipe callbacks flatten the
 * card's corners and are re-raised as this holder's events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Runtime;
using GraphQL.Utilities;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;
using Organizer = PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;
using PhoneBook.Droid.Views.Documents.Tags;
using PhoneBook.Droid.Views.SwipeToPin;
using AndroidX.Core.Content;
using Math = System.Math;

namespace PhoneBook.Droid
{
    public class DocumentItemViewHolder : BaseViewHolder, SwipeToPinContainer<View>.ICallback
    {
        #region Constants
        /// <summary>
        /// Each key is matched against SearchResultHighlightItem.ContentKey, so the title, users
        /// and short content each get only the keywords meant for them.
        /// </summary>
        private const string TitleKey = "number";
        private const string AuthorListKey = "authorList";
        private const string RecipientListKey = "recipientList";
        private const string ShortContentKey = "shortContent";
        #endregion

        #region Fields
        /// <summary>
        /// Each highlighted/default pair is used twice: SetData jumps straight to one value, and
        /// Animate interpolates from the highlighted value to the default one.
        /// </summary>
        private readonly float highlightedAlpha;
        private readonly float defaultAlpha;

        private readonly int bgColorHighlighted;
        private readonly int bgColorDefault;

        private readonly float cornerRadiusDefault;
        private readonly float elevation;
        
        /// <summary>
        /// This drawable is mainLayout's background and is shared by three writers: SetData sets
        /// its colour, Animate animates the colour, and OnSwipePercentChanged changes its corner
        /// radius.
        /// </summary>
        private readonly GradientDrawable bgDrawable;

        private readonly ArgbEvaluator argbEvaluator;
        private readonly FloatEvaluator floatEvaluator;

        private readonly SwipeToPinContainer<View> swipeToPinContainer;

        private readonly FrameLayout mainLayout;
        private readonly LinearLayout contentLayout;
        private readonly View indicatorView;
        private readonly ImageView pinIndicatorView;
        private readonly TextView titleTextView;
        private readonly TextView urgentTextView;
        private readonly AuthorsAndRecipientsView usersView;
        private readonly TruncatedTextView shortContentTextView;
        private readonly TagsPanel tagsPanel;
        private readonly LinearLayout dspLayout;
        private readonly ImageView dspShieldView;
        private readonly TextView dspTextView;
        private readonly TextView hintView;
        private readonly LinearLayout datesLayout;
        private readonly TextView execDateTextView;
        private readonly TextView controlTextView;
        private readonly TextView receiptDateTextView;
        private readonly TextView documentIdTextView;
        private readonly DocumentShortFateView fateView;
        
        private readonly LinearLayout orderAuthorLayout;
        private readonly TextView orderAuthorNameView;
        private readonly LinearLayout orderControlLayout;
        private readonly TextView orderControlDateView;
        private readonly TextView orderControlStickerView;
        private readonly TextView overdueTextView;

        /// <summary>
        /// The document from the last SetData call, read by the click handler; it stays null until
        /// the first bind, so a click before then does nothing.
        /// </summary>
        private Document item;
        #endregion

        #region Properties
        /// <summary>
        /// SetData reads this flag, so it must be set before binding; it controls the overdue badge
        /// and the order author and control rows.
        /// </summary>
        public bool CanShowOrganizerControl { get; set; }
        public bool CanSwipeToPin
        {
            get => swipeToPinContainer.Enabled;
            set => swipeToPinContainer.Enabled = value;
        }
        
        public bool IsPinShown => swipeToPinContainer.IsPinShown;
        #endregion

        #region Static methods
        /// <summary>
        /// The layout is inflated with no parent and is placed in the container before the holder
        /// is built, because the constructor looks up every child view through the container.
        /// </summary>
        public static DocumentItemViewHolder Create(Context context, Action<Document> clickAction)
        {
            View content = LayoutInflater.From(context)
                .Inflate(Resource.Layout.list_item_document, null, false);
            var swipeToPinContainer = new SwipeToPinContainer<View>(content.Context);
            swipeToPinContainer.SetContentView(content);
            swipeToPinContainer.SetPaddingHorizontal(ViewUtil.DpToPxInt(12));

            return new DocumentItemViewHolder(swipeToPinContainer, clickAction);
        }
        #endregion

        #region Ctor
        private DocumentItemViewHolder(SwipeToPinContainer<View> container, Action<Document> clickAction)
            : base(container)
        {
            highlightedAlpha = 0.5f;
            defaultAlpha = 1f;

            bgColorHighlighted = ContextCompat.GetColor(Context, Resource.Color.normal);
            bgColorDefault = ContextCompat.GetColor(Context, Resource.Color.background);

            cornerRadiusDefault = Context.Resources.GetDimension(Resource.Dimension.gap_element_quarter);
            elevation = Context.Resources.GetDimension(Resource.Dimension.gap_element_zero);

            bgDrawable = new GradientDrawable();
            bgDrawable.SetColor(bgColorDefault);
            bgDrawable.SetCornerRadius(cornerRadiusDefault);

            argbEvaluator = new ArgbEvaluator();
            floatEvaluator = new FloatEvaluator();

            swipeToPinContainer = container;
            // GetShadowOffsets reads elevation and cornerRadiusDefault, so both must be assigned
            // before this line.
            swipeToPinContainer.SetContentOffset(GetShadowOffsets());
            swipeToPinContainer.SetCallback(this);

            mainLayout = ItemView.FindViewById<FrameLayout>(Resource.Id.mainLayout);
            mainLayout.Background = bgDrawable;
            mainLayout.Elevation = elevation;
            // The handler reads the item field when the click happens, so a reused holder always
            // reports the document bound most recently.
            mainLayout.Click += (_, _) =>
            {
                if (item != null)
                {
                    clickAction?.Invoke(item);
                }
            };

            contentLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.contentLayout);

            indicatorView = ItemView.FindViewById(Resource.Id.indicatorView);
            pinIndicatorView = ItemView.FindViewById<ImageView>(Resource.Id.pinIndicatorView);

            titleTextView = ItemView.FindViewById<TextView>(Resource.Id.titleTextView);

            urgentTextView = ItemView.FindViewById<TextView>(Resource.Id.urgentTextView);
            
            usersView = ItemView.FindViewById<AuthorsAndRecipientsView>(Resource.Id.usersView);

            shortContentTextView = ItemView.FindViewById<TruncatedTextView>(Resource.Id.shortContentTextView);
            // Short content is cut to four lines, and the given replacement string marks where
            // text was dropped.
            shortContentTextView.Replacement = " …";
            shortContentTextView.MaxTruncatedTextLines = 4;

            tagsPanel = ItemView.FindViewById<TagsPanel>(Resource.Id.tagsPanel);
            tagsPanel.Enabled = false;
            tagsPanel.SetSingleLineTag(false);
            tagsPanel.SetPaddingVertical(ViewUtil.DpToPxInt(4));

            dspLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.dspLayout);
            dspShieldView = dspLayout.FindViewById<ImageView>(Resource.Id.dspShieldView);
            dspTextView = dspLayout.FindViewById<TextView>(Resource.Id.dspTextView);
            dspLayout.Background = ViewUtil.GetRoundedBgDrawable(new Color(255, 240, 207), ViewUtil.DpToPxInt(8));
            
            dspShieldView.SetImageResource(Resource.Drawable.ic_document_dsp_shield);
            dspTextView.Text = "Документ доступен только в веб-версии";

            hintView = ItemView.FindViewById<TextView>(Resource.Id.hintView);

            orderAuthorLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.orderAuthorLayout);
            orderAuthorNameView = orderAuthorLayout.FindViewById<TextView>(Resource.Id.orderAuthorNameView);

            orderControlLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.orderControlLayout);
            orderControlDateView = orderControlLayout.FindViewById<TextView>(Resource.Id.orderControlDateView);
            orderControlStickerView = orderControlLayout.FindViewById<TextView>(Resource.Id.orderControlStatusView);
            StickerHelper.SetControlStickerStyle(orderControlStickerView, false);

            datesLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.datesLayout);
            execDateTextView = ItemView.FindViewById<TextView>(Resource.Id.execDateTextView);
            
            controlTextView = ItemView.FindViewById<TextView>(Resource.Id.controlStatusView);
            StickerHelper.SetControlStickerStyle(controlTextView, true);

            receiptDateTextView = ItemView.FindViewById<TextView>(Resource.Id.receiptDateTextView);

            documentIdTextView = ItemView.FindViewById<TextView>(Resource.Id.documentIdTextView);

            fateView = ItemView.FindViewById<DocumentShortFateView>(Resource.Id.fateView);

            overdueTextView = ItemView.FindViewById<TextView>(Resource.Id.overdueTextView);
            // The overdue badge gets a white rounded background with a 1 dp outline in the
            // highImportance colour.
            var background = ViewUtil.GetRoundedBgDrawable(Color.White, ViewUtil.DpToPxInt(3));
            background.SetStroke(ViewUtil.DpToPxInt(1), GetColor(Resource.Color.highImportance));
            overdueTextView.Background =background;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Each branch below sets both the content and the visibility of its views, because holders
        /// are reused and any view left untouched would keep the previous document's data.
        /// </summary>
        public void SetData(Document item, bool isHighlighted, bool hideIndicatorView, bool hideDate)
        {
            this.item = item;

            swipeToPinContainer.IsPinned = item.IsPinned;

            bgDrawable.SetColor(GetBackgroundColor(isHighlighted));

            contentLayout.Alpha = GetAlpha(isHighlighted);

            // The unread dot shows only for unviewed, unpinned documents, and the pin icon takes
            // its place for pinned ones; hideIndicatorView hides both.
            indicatorView.SetVisibility(!hideIndicatorView && !item.IsViewed && !item.IsPinned);
            pinIndicatorView.SetVisibility(!hideIndicatorView && item.IsPinned);

            string titleText = item.Number;
            
            // Spans are computed on the bare number before the registration date is appended, so
            // the match positions stay valid in the longer string.
            List<TruncatedTextView.SpanInfo> titleSpans = GetSpans(titleText, item.SearchResultHighlight, TitleKey);

            if (item.RegDate.HasValue)
            {
                string regDateText = $"от {item.RegDate:dd.MM.yyyy}";
                titleText = titleText + " " + regDateText;
                // The date part is "от " plus ten characters, 13 in all; for a 3-character number,
                // titleText has 17 characters and the date spans cover positions 4 to 17.
                int regDateStart = titleText.Length - regDateText.Length;
                int regDateEnd = titleText.Length;

                titleSpans.Add(new TruncatedTextView.SpanInfo(new ForegroundColorSpan(GetColor(Resource.Color.captionText)), regDateStart, regDateEnd));
                titleSpans.Add(new TruncatedTextView.SpanInfo(new CustomTypefaceSpan(Font.Regular), regDateStart, regDateEnd));
                titleSpans.Add(new TruncatedTextView.SpanInfo(new AbsoluteSizeSpan(14, true), regDateStart, regDateEnd));
            }

            titleTextView.TextFormatted = GetTextFormatted(titleText, titleSpans);

            DocumentUrgent urgent = item.Urgent;
            bool hasUrgency = urgent != null;
            urgentTextView.SetVisibility(hasUrgency);
            if (hasUrgency)
            {
                urgentTextView.Text = urgent.Title;
            }

            // A missing author or recipient list becomes an empty list, so usersView always
            // receives non-null lists.
            List<DocumentUser> authors = item.AuthorList?.Select(x => x.User).ToList() ?? new List<DocumentUser>();
            List<MatchedKeyword> authorKeywords = GetKeywords(item.SearchResultHighlight, AuthorListKey);

            List<DocumentUser> recipients = item.RecipientList?.Select(x => x.User).ToList() ?? new List<DocumentUser>();
            List<MatchedKeyword> recipientKeywords = GetKeywords(item.SearchResultHighlight, RecipientListKey);

            usersView.SetData(authors, authorKeywords, recipients, recipientKeywords);

            shortContentTextView.TruncatingText = item.ShortContent;
            shortContentTextView.SetSpans(GetSpans(item.ShortContent, item.SearchResultHighlight, ShortContentKey));
            // Text and spans are set even when the view is hidden, which happens for DSP documents
            // or empty content.
            shortContentTextView.SetVisibility(!item.IsDsp && !string.IsNullOrEmpty(item.ShortContent));

            tagsPanel.SetData(item.Tags);
            tagsPanel.SetVisibility(tagsPanel.HasData);
            
            dspLayout.SetVisibility(item.IsDsp);

            hintView.Text = item.SearchResultHint;
            hintView.SetVisibility(!string.IsNullOrEmpty(hintView.Text));

            // Set by each date row that ends up with text; the dates block shows only when this is
            // true and hideDate is false.
            bool hasDate = false;

            if (item.ExecDate.HasValue)
            {
                execDateTextView.Text = item.ExecDate.Value.ToString("dd.MM.yyyy");
                execDateTextView.SetVisibility(true);
                // The control sticker appears only alongside an execution date and only when
                // IsCentralizedControl is true, with null counting as false.
                controlTextView.SetVisibility(item?.IsCentralizedControl ?? false);
                // Only the date part is compared with today: an execution date before today is
                // coloured highImportance, while today or later uses descriptionText.
                int colorResId = item.ExecDate.Value.Date < DateTime.Today
                    ? Resource.Color.highImportance
                    : Resource.Color.descriptionText;
                execDateTextView.SetTextColor(GetColor(colorResId));
                hasDate = true;
            }
            else
            {
                execDateTextView.Text = string.Empty;
                execDateTextView.SetVisibility(false);
                controlTextView.SetVisibility(false);
            }

            string receiptDateText;

            // Consideration info takes priority over the receipt date, even when it produces no
            // text; in that case the receipt view is cleared and hidden.
            if (item.ConsiderationInfo != null)
            {
                string dateText =  item.ConsiderationInfo.Date?.ToString("dd.MM.yyyy");
                string resultText = item.ConsiderationInfo.Result;

                bool dateExists = !string.IsNullOrEmpty(dateText);
                bool resultExists = !string.IsNullOrEmpty(resultText);

                // Example: result "R" with a date gives "R" followed by the date; a date alone
                // gives just the date; when both are missing the text stays empty and the view is
                // hidden.
                receiptDateText = string.Empty;
                if (dateExists && resultExists)
                {
                    receiptDateText = resultText + " " + dateText;
                }
                else if (dateExists)
                {
                    receiptDateText = dateText;
                }
                else if (resultExists)
                {
                    receiptDateText = resultText;
                }

                if (!string.IsNullOrEmpty(receiptDateText))
                {
                    receiptDateTextView.Text = receiptDateText;
                    receiptDateTextView.SetVisibility(true);
                    hasDate = true;
                }
                else
                {
                    receiptDateTextView.Text = string.Empty;
                    receiptDateTextView.SetVisibility(false);
                }
            }
            else if (item.ReceiptDate.HasValue)
            {
                receiptDateTextView.Text = DateHelper.GetDateText(null, item.ReceiptDate.Value);
                receiptDateTextView.SetVisibility(true);
                hasDate = true;
            }
            else
            {
                receiptDateTextView.Text = string.Empty;
                receiptDateTextView.SetVisibility(false);
            }

            // The overdue badge needs all of the following: organizer control is allowed, a
            // control date exists, the state is On, and that date is earlier than DateTime.Today.
            if (CanShowOrganizerControl && item.OrganizerControl?.Date is not null
                                        && item.OrganizerControl.State == Organizer.ControlState.On)
            {
                bool isOverdueOrderControl = item.OrganizerControl.Date.Value < DateTime.Today;
                overdueTextView.SetVisibility(isOverdueOrderControl);
            }
            else
            {
                overdueTextView.MakeGone();
            }

            // Для порученных авторо итоговая дата отображает дата контроля
            if (!CanShowOrganizerControl || item.OrganizerControl == null
                                         || item.OrganizerControl.Executor?.ServerId != DataManager.Instance.MyUserId)
            {
                // The order rows appear only when organizer control is allowed and the control's
                // executor id equals the current user's id.
                orderAuthorLayout.MakeGone();
                orderControlLayout.MakeGone();
            }
            else
            {
                orderAuthorNameView.Text = item.OrganizerControl.Author.ShortName;
                orderAuthorLayout.MakeVisible();
                if (item.OrganizerControl.State == Organizer.ControlState.On && item.OrganizerControl.Date is not null)
                {
                    // Unlike the execution date, a control date that is not yet overdue uses
                    // attentionText.
                    int colorResId = item.OrganizerControl.Date.Value < DateTime.Today
                        ? Resource.Color.highImportance
                        : Resource.Color.attentionText;
                    orderControlDateView.Text = item.OrganizerControl.Date.Value.ToString("dd.MM.yyyy");
                    orderControlDateView.SetTextColor(GetColor(colorResId));
                    orderControlStickerView.SetVisibility(item.IsCentralizedControl ?? false);
                    orderControlLayout.MakeVisible();
                }
                else
                {
                    orderControlLayout.MakeGone();
                }
            }

            // The fate view is filled only when the document has an execution tree summary.
            if (item.ExecutionTreeSummary is not null)
            {
                fateView.SetData(item);
                fateView.MakeVisible();
            }
            else
            {
                fateView.MakeGone();
            }

            // Setting this last lets both date branches above report through hasDate first.
            datesLayout.SetVisibility(hasDate && !hideDate);

            // Visibility comes from a global DataManager flag rather than from the document, so
            // every card shows or hides the id together.
            documentIdTextView.SetVisibility(DataManager.DocumentIdVisible);
            if (DataManager.DocumentIdVisible)
            {
                documentIdTextView.Text = item.ServerId.ToString();
            }
        }

        /// <summary>
        /// Starts after a 300 ms delay and runs for 300 ms. Each frame, the eased fraction moves
        /// the background colour from highlighted to default and the alpha from 0.5 to 1; a
        /// fraction of 0.5 gives an alpha of 0.75. completionHandler runs on AnimationEnd.
        /// </summary>
        public void Animate(Action completionHandler)
        {
            var animation = new EasyInAnimation(fraction =>
            {
                int color = (int)argbEvaluator.Evaluate(fraction, bgColorHighlighted, bgColorDefault);
                bgDrawable.SetColor(color);
                
                float alpha = (float)floatEvaluator.Evaluate(fraction, highlightedAlpha, defaultAlpha);
                contentLayout.Alpha = alpha;
            })
            {
                StartOffset = 300,
                Duration = 300
            };
            
            animation.AnimationEnd += (_, _) => completionHandler?.Invoke();
            ItemView.StartAnimation(animation);
        }

        /// <summary>
        /// The offsets come from the card's elevation and default corner radius, and the
        /// constructor hands them to the container as its content offset.
        /// </summary>
        public Rect GetShadowOffsets()
        {
            return ViewUtil.GetShadowOffsets(elevation, cornerRadiusDefault);
        }
        
        /// <summary>
        /// These three methods pass straight through to the container; only HidePinButtonAnimated
        /// animates, and it passes no completion callback.
        /// </summary>
        public void ShowPinButton()
        {
            swipeToPinContainer.ShowPin();
        }
        
        public void HidePinButtonAnimated()
        {
            swipeToPinContainer.HidePinAnimated(null);
        }

        public void HidePinButton()
        {
            swipeToPinContainer.HidePin();
        }
        #endregion

        #region Private helper methods
        private int GetBackgroundColor(bool isHighlighted)
        {
            return isHighlighted ? bgColorHighlighted : bgColorDefault;
        }

        private float GetAlpha(bool isHighlighted)
        {
            return isHighlighted ? highlightedAlpha : defaultAlpha;
        }

        /// <summary>
        /// For each keyword, IndexOf finds every non-overlapping occurrence by restarting the
        /// search at the end of the previous match, and each match gets a key-colour foreground
        /// span and a half-alpha highlight background span. Example: text "abab" with keyword "ab"
        /// gives matches at 0–2 and 2–4, so four spans.
        /// </summary>
        private List<TruncatedTextView.SpanInfo> GetSpans(string text, List<SearchResultHighlightItem> searchResultHighlightItems, string key)
        {
            var result = new List<TruncatedTextView.SpanInfo>();

            if (string.IsNullOrEmpty(text))
            {
                return result;
            }

            List<MatchedKeyword> keywords = GetKeywords(searchResultHighlightItems, key);

            foreach (var item in keywords)
            {
                int startPosition = text.IndexOf(item.Keyword);
                while (startPosition != -1)
                {
                    int endPosition = startPosition + item.Keyword.Length;

                    result.Add(new TruncatedTextView.SpanInfo(new ForegroundColorSpan(GetColor(Resource.Color.key)), startPosition, endPosition));
                    result.Add(new TruncatedTextView.SpanInfo(new BackgroundColorSpan(GetColor(Resource.Color.highlightColor, 0.5f)), startPosition, endPosition));

                    startPosition = text.IndexOf(item.Keyword, startPosition + item.Keyword.Length);
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the first highlight item whose ContentKey equals the key; a null list or no match
        /// yields a new empty list.
        /// </summary>
        private static List<MatchedKeyword> GetKeywords(List<SearchResultHighlightItem> searchResultHighlightItems, string key)
        {
            return searchResultHighlightItems?.FirstOrDefault(x => x.ContentKey == key)?.Keywords ?? new();
        }

        /// <summary>
        /// The end of each span is clamped to the text length, so a span from 5 to 20 on 17
        /// characters becomes 5 to 17. The start is not clamped. ExclusiveExclusive keeps text
        /// inserted at a span's edges outside that span.
        /// </summary>
        private static SpannableString GetTextFormatted(string text, List<TruncatedTextView.SpanInfo> spans)
        {
            var result = new SpannableString(text);
            
            foreach (TruncatedTextView.SpanInfo item in spans)
            {
                int end = Math.Min(item.EndPosition, result.Count());
                result.SetSpan(item.Span, item.StartPosition, end, SpanTypes.ExclusiveExclusive);
            }

            return result;
        }
        #endregion

        #region ISwipeToPinContainerCallback implementaion
        /// <summary>
        /// Interpolates the corner radius from its default down to zero as the swipe grows; with a
        /// default of 4, a percent of 0.5 gives 2, and a full swipe gives square corners.
        /// </summary>
        void SwipeToPinContainer<View>.ICallback.OnSwipePercentChanged(float percent)
        {
            float radius = (float)floatEvaluator.Evaluate(percent, cornerRadiusDefault, 0);
            bgDrawable.SetCornerRadius(radius);
        }

        /// <summary>
        /// The container's callbacks are re-raised as this holder's events, with the holder as
        /// sender.
        /// </summary>
        void SwipeToPinContainer<View>.ICallback.OnSwipeStarted()
        {
            SwipeStarted?.Invoke(this, EventArgs.Empty);
        }

        void SwipeToPinContainer<View>.ICallback.OnSwipeEnded()
        {
            SwipeEnded?.Invoke(this, EventArgs.Empty);
        }

        void SwipeToPinContainer<View>.ICallback.OnPinOrUnpin()
        {
            PinOrUnpin?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Events
        public event EventHandler SwipeStarted;
        public event EventHandler SwipeEnded;
        public event EventHandler PinOrUnpin;
        #endregion

        #region EasyInAnimation class
        /// <summary>
        /// Leaves the Transformation untouched and drives views through the delegate instead.
        /// interpolatedTime is turned into elapsed milliseconds (Duration times the time) and
        /// passed to CalculateCircEasyInValue with start 0, change 1 and total Duration, and the
        /// result goes to the delegate as the fraction.
        /// </summary>
        private class EasyInAnimation : Animation
        {
            private readonly Action<float> transformationDelegate;

            public EasyInAnimation(Action<float> transformationDelegate)
            {
                this.transformationDelegate = transformationDelegate;
            }

            protected override void ApplyTransformation(float interpolatedTime, Transformation t)
            {
                float fraction = AnimationFunctions.CalculateCircEasyInValue(Duration * interpolatedTime, 0, 1, Duration);
                transformationDelegate?.Invoke(fraction);
            }
        }
        #endregion
    }
}
