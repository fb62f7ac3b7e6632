/*
 * Builds the detail panel for one Member: a red-tinted warning banner, five label/value rows, a
 * separator, the decision comment and its files. All of these are created once in Initialize.
 * SetData copies a Member into these children and shows or hides each one, and MeasureAndLayout
 * stacks only the visible ones from top to bottom. MeasureAndLayout runs twice through the same
 * code: with needLayout false it measures, and with needLayout true it places children using the
 * MeasuredHeight values from the measure pass, so visibility must not change in between. File
 * events from the embedded files view are re-raised through this view's three events.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Utility;
using Size = Android.Util.Size;
using DocumentFile = PhoneBook.Core.BusinessLayer.Model.Documents.DocumentFile;

namespace PhoneBook.Droid
{
    public class CsdrUserInfoContentView : BaseViewGroup
    {
        /// <summary>
        /// Raised when the embedded files view reports a click on a file; the sender passed on is
        /// the files view, not this panel.
        /// </summary>
        public event EventHandler<DocumentFile> FileClicked;
        public event EventHandler<DocumentFile> FileDownloadClicked;
        public event EventHandler<DocumentFile> CancelFileDownloadClicked;

        /// <summary>
        /// Every child is assigned once in Initialize; SetData only changes their content and
        /// visibility.
        /// </summary>
        private LinearLayout warningLayout;
        private ImageView warningImageView;
        private TextView warningTextView;
        private CsdrUserInfoFieldView<ImageView> statusFieldView;
        private CsdrUserInfoFieldView<TextView> deadlineFieldView;
        private CsdrUserInfoFieldView stopControlFieldView;
        private CsdrUserInfoFieldView startDateFieldView;
        private CsdrUserInfoFieldView decisionDateFieldView;
        private View separatorView;
        private TextView commentTitleView;
        private TextView commentTextView;
        private DocumentFilesView filesView;

        public CsdrUserInfoContentView(Context context) : base(context) { }
        public CsdrUserInfoContentView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CsdrUserInfoContentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CsdrUserInfoContentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected CsdrUserInfoContentView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();
            // Horizontal inset for the whole panel. The banner, separator and comment are shifted
            // by it directly, while field rows and the files view take the full width and receive
            // it through their own InnerOffsetHorizontal.
            InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.list_side_offset);
            var warningLayoutPadding = GetDimensionInt(Resource.Dimension.list_warning_layout_padding);
            var warningLayoutCornerRadius = GetDimensionInt(Resource.Dimension.list_warning_layout_corner_radius);

            // Banner background: a rounded rectangle with border thickness 0, a transparent border
            // and a translucent red fill, built by CreateBackground.
            warningLayout = new LinearLayout(Context) {
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent),
                Orientation = Orientation.Horizontal,
                Background = CreateBackground(
                    cornerRadius: warningLayoutCornerRadius,
                    borderThickness: 0,
                    borderColor: Color.Transparent,
                    fillColor: new Color(243, 0, 0, 30)
                )
            };
            warningLayout.SetPadding(
                warningLayoutPadding,
                warningLayoutPadding,
                warningLayoutPadding,
                warningLayoutPadding
            );
            AddView(warningLayout);

            warningImageView = new ImageView(Context);
            warningImageView.SetImageResource(Resource.Drawable.icon_warning);
            warningLayout.AddView(warningImageView);

            // The text fills the rest of the banner row and is set off from the icon by a left
            // margin only.
            var warningTextLayoutParams = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            warningTextLayoutParams.SetMargins(GetDimensionInt(Resource.Dimension.list_warning_layout_margin), 0, 0, 0);

            warningTextView = new TextView(Context) {
                LayoutParameters = warningTextLayoutParams
            };
            warningTextView.SetTextColor(Color.Black);
            warningTextView.SetTextSize(ComplexUnitType.Sp, 14f);
            warningTextView.SetTypeface(Font.Regular, 0);
            warningLayout.AddView(warningTextView);

            // Status row: the value text is kept to one line, with an image slot to its right that
            // stays hidden until SetData finds a status icon.
            statusFieldView = new CsdrUserInfoFieldView<ImageView>(Context) {
                Title = "Статус",
                AdditionalView = new ImageView(Context)
            };
            statusFieldView.SetTextFont(false);
            statusFieldView.SetTextInSingleLine(true);
            statusFieldView.AdditionalView.SetVisibility(false);
            AddView(statusFieldView);

            deadlineFieldView = new CsdrUserInfoFieldView<TextView>(Context) {
                Title = "Контрольный срок"
            };
            deadlineFieldView.SetTextFont(false);
            var deadlinePaddingHorizontal = GetDimensionInt(Resource.Dimension.list_deadline_padding_horizontal);
            var deadlinePaddingVertical = GetDimensionInt(Resource.Dimension.list_deadline_padding_vertical);
            // The deadline row gets a small centred, padded, monospace-semibold sticker. SetData
            // either fills it with a signature-type label and coloured background or hides it.
            deadlineFieldView.AdditionalView = new TextView(Context) {
                TextAlignment = TextAlignment.Center
            };
            deadlineFieldView.AdditionalView.SetTypeface(MonoFont.Semibold, 0);
            deadlineFieldView.AdditionalView.SetTextSize(ComplexUnitType.Sp, 11.5f);
            deadlineFieldView.AdditionalView.SetPadding(deadlinePaddingHorizontal, deadlinePaddingVertical, deadlinePaddingHorizontal, deadlinePaddingVertical);
            deadlineFieldView.AdditionalView.SetTextColor(GetColor(Resource.Color.list_field_text_color));
            deadlineFieldView.AdditionalView.SetVisibility(false);
            AddView(deadlineFieldView);

            stopControlFieldView = new CsdrUserInfoFieldView(Context) {
                Title = "Снято с контроля"
            };
            stopControlFieldView.SetTextFont(false);
            AddView(stopControlFieldView);

            // The title contains an explicit line break, so this row's title is two lines tall and
            // the row's height follows it.
            startDateFieldView = new CsdrUserInfoFieldView(Context) {
                Title = "Передано\nна рассмотрение"
            };
            startDateFieldView.SetTextFont(false);
            AddView(startDateFieldView);

            decisionDateFieldView = new CsdrUserInfoFieldView(Context) {
                Title = "Время принятия решения"
            };
            decisionDateFieldView.SetTextFont(false);
            AddView(decisionDateFieldView);

            // Thin rule between the rows and the comment. Its height is forced in
            // MeasureAndLayout, and SetData keeps its visibility equal to the comment's.
            separatorView = new View(Context);
            separatorView.SetBackgroundResource(Resource.Color.icon_grey);
            AddView(separatorView);

            commentTitleView = new TextView(Context) {
                Text = "Комментарий:"
            };
            commentTitleView.SetTypeface(Font.Regular, 0);
            commentTitleView.SetTextColor(GetColor(Resource.Color.list_field_title_color));
            commentTitleView.SetTextSize(ComplexUnitType.Sp, 15f);
            AddView(commentTitleView);

            commentTextView = new TextView(Context);
            commentTextView.SetTypeface(Font.Regular, 0);
            commentTextView.SetTextColor(GetColor(Resource.Color.list_field_text_color));
            commentTextView.SetTextSize(ComplexUnitType.Sp, 15f);
            AddView(commentTextView);

            // Files view in comment-file mode. Its three click events are forwarded through this
            // view's events by the handlers at the end of the class.
            filesView = new DocumentFilesView(Context);
            filesView.SetMode(FilesView<DocumentFile>.Mode.CommentFile);
            filesView.FileClicked += FilesView_FileClicked;
            filesView.FileDownloadClicked += FilesView_FileDownloadClicked;
            filesView.CancelFileDownloadClicked += FilesView_CancelFileDownloadClicked;
            AddView(filesView);
        }

        /// <summary>
        /// maxHeight acts as a running y cursor: each visible child is measured (measure pass) or
        /// placed at the current value (layout pass), and the cursor then advances by its measured
        /// height plus spacing. Example with width 1080 and inset 48: innerWidth is 984, so the
        /// banner and comment are measured at 984 and placed at x 48, while rows and files are
        /// measured at 1080, placed at x 0, and inset themselves. The result is the full width by
        /// the final cursor, bottom padding included.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int screenWidth = size.Width;
            int maxHeight = 0;

            int innerWidth = (screenWidth - InnerOffsetHorizontal * 2);

            var bottomPadding = GetDimensionInt(Resource.Dimension.list_bottom_padding);
            var spacingY = GetDimensionInt(Resource.Dimension.list_spacing_vertical);

            // The banner adds spacingY after itself, so the first visible row starts one spacing
            // below it.
            if (warningLayout.IsVisible()) {
                if (needLayout) {
                    ViewUtil.Layout(warningLayout, InnerOffsetHorizontal, maxHeight);
                } else {
                    ViewUtil.Measure(warningLayout, innerWidth);
                }
                maxHeight += warningLayout.MeasuredHeight + spacingY;
            }

            // firstLayout turns true after the first visible row, so spacingY goes only between
            // rows and never above the first one. With rows 1, 3 and 4 visible, two gaps are
            // added.
            var stretchableFieldViews = new[] { statusFieldView, deadlineFieldView, stopControlFieldView, startDateFieldView, decisionDateFieldView };
            bool firstLayout = false;
            foreach (var fieldView in stretchableFieldViews) {
                if (fieldView.IsVisible()) {
                    if (firstLayout) {
                        maxHeight += spacingY;
                    }
                    firstLayout = true;
                    // Rows are given the panel's inset so their label and value line up with the
                    // directly inset children such as the banner and comment.
                    fieldView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                    if (needLayout) {
                        ViewUtil.Layout(fieldView, 0, maxHeight);
                    } else {
                        ViewUtil.Measure(fieldView, screenWidth);
                    }
                    maxHeight += fieldView.MeasuredHeight;
                }
            }

            // The separator is not measured from content: the measure pass gives it exactly
            // innerWidth by the separator height dimension.
            if (separatorView.IsVisible()) {
                maxHeight += spacingY;
                if (needLayout) {
                    ViewUtil.Layout(separatorView, InnerOffsetHorizontal, maxHeight);
                } else {
                    ViewUtil.SetMeasuredSize(separatorView, innerWidth, GetDimensionInt(Resource.Dimension.list_separator_height));
                }
                maxHeight += separatorView.MeasuredHeight;
            }

            // Only commentTextView's visibility is checked, yet the title is placed too; this
            // relies on SetData keeping commentTitleView's visibility equal to it.
            if (commentTextView.IsVisible()) {
                maxHeight += spacingY;
                if (needLayout) {
                    ViewUtil.Layout(commentTitleView, InnerOffsetHorizontal, maxHeight);
                } else {
                    ViewUtil.Measure(commentTitleView, innerWidth);
                }
                maxHeight += commentTitleView.MeasuredHeight;
                // A small gap separates the comment title from its text, using its own smaller
                // dimension instead of spacingY.
                maxHeight += GetDimensionInt(Resource.Dimension.list_spacing_small_vertical);

                if (needLayout) {
                    ViewUtil.Layout(commentTextView, InnerOffsetHorizontal, maxHeight);
                } else {
                    ViewUtil.Measure(commentTextView, innerWidth);
                }
                maxHeight += commentTextView.MeasuredHeight;
            }

            if (filesView.IsVisible()) {
                maxHeight += spacingY;
                filesView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                if (needLayout) {
                    ViewUtil.Layout(filesView, 0, maxHeight);
                } else {
                    ViewUtil.Measure(filesView, screenWidth);
                }
                maxHeight += filesView.MeasuredHeight;
            }

            // Bottom padding is added even when every child is hidden.
            maxHeight += bottomPadding;

            return new Size(screenWidth, maxHeight);
        }

        /// <summary>
        /// Each section is decided separately from member. The only links between sections are the
        /// separator and comment title, which copy the comment text's visibility.
        /// </summary>
        public void SetData(Member member)
        {
            var textHighlightColor = GetColor(Resource.Color.date_highlight_color);

            // Warning
            if (member.AutoExclusion && member.DeadlineDate is not null) {
                var endDate = member.DeadlineDate.Value.AddDays(1);
                string endDateText = endDate.ToString("HH:mm dd.MM.yyyy");
                string warningText;
                if (member.Status == CsdrMemberStatus.Excluded) {
                    warningText = $"Исключен из процесса согласования в {endDateText}";
                } else {
                    warningText = $"Автоматическое исключение из процесса согласования в {endDateText}";
                }
                SpannableString warningSpannableString = new SpannableString(warningText);
                // The date text ends the message, so its span starts at warningText.Length minus
                // endDateText.Length. With the 16-character "HH:mm dd.MM.yyyy" text, the last 16
                // characters get the medium font.
                warningSpannableString.SetSpan(new CustomTypefaceSpan(Font.Medium), warningText.Length - endDateText.Length, warningText.Length, SpanTypes.ExclusiveExclusive);
                warningTextView.TextFormatted = warningSpannableString;

                ViewUtil.SetVisibility(warningLayout, true);
            } else {
                ViewUtil.SetVisibility(warningLayout, false);
            }

            // Comment
            var comment = member.DecisionComment;
            // Null and empty comments are treated alike: the comment, its title and the separator
            // hide together, and the text is cleared.
            if (string.IsNullOrEmpty(comment)) {
                ViewUtil.SetVisibility(commentTextView, false);
                // The assignment chains right to left, so the title and then the separator take
                // the comment text view's visibility just set.
                separatorView.Visibility = commentTitleView.Visibility = commentTextView.Visibility;
                commentTextView.Text = string.Empty;
            } else {
                ViewUtil.SetVisibility(commentTextView, true);
                separatorView.Visibility = commentTitleView.Visibility = commentTextView.Visibility;
                commentTextView.Text = comment;
            }

            // Status
            statusFieldView.Text = PhoneBook.Core.Utility.CsdrHelper.GetStatusTitle(member);
            // Without an icon the image is cleared and hidden, so the row's measure leaves out its
            // width and spacing.
            var statusIcon = member.GetStatusIcon();
            if (statusIcon is not null) {
                statusFieldView.AdditionalView.SetImageResource(statusIcon.Value);
                ViewUtil.SetVisibility(statusFieldView.AdditionalView, true);
            } else {
                statusFieldView.AdditionalView.SetImageBitmap(null);
                ViewUtil.SetVisibility(statusFieldView.AdditionalView, false);
            }

            // Deadline
            deadlineFieldView.TextFormatted = member.GetCsdrDeadlineDetailedText();
            // The row shows only when the formatted deadline text reads back as non-null; in that
            // case the sticker is chosen from DecisionRequirement.
            ViewUtil.SetVisibility(deadlineFieldView, deadlineFieldView.TextFormatted is not null);
            if (deadlineFieldView.IsVisible()) {
                var requirementView = deadlineFieldView.AdditionalView;
                // Own and digital signature each get a two-letter label. The colour resource is
                // used as the border and, passed with 0.3f, as the fill. Any other requirement
                // hides the sticker, which gives the deadline text the full width left after the
                // title.
                switch (member.DecisionRequirement) {
                    case CsdrDecisionRequirementEnum.OwnSignature: {
                        Color colorFont = GetColor(Resource.Color.member_own_sign_text);
                        Color colorFill = GetColor(Resource.Color.member_own_sign_text, 0.3f);
                        requirementView.Text = "СП";
                        requirementView.Background = CreateStickerBackground(colorFont, colorFill);
                        ViewUtil.SetVisibility(requirementView, true);
                        break;
                    }
                    case CsdrDecisionRequirementEnum.DigitalSignature: {
                        Color colorFont = GetColor(Resource.Color.member_sign_text);
                        Color colorFill = GetColor(Resource.Color.member_sign_text, 0.3f);
                        requirementView.Text = "ЭП";
                        requirementView.Background = CreateStickerBackground(colorFont, colorFill);
                        ViewUtil.SetVisibility(requirementView, true);
                        break;
                    }
                    default:
                        ViewUtil.SetVisibility(requirementView, false);
                        break;
                }
                ViewUtil.SetVisibility(deadlineFieldView, true);
            }

            // Control DateTime
            if (member.StopControlDate is not null) {
                stopControlFieldView.Text = member.StopControlDate.Value.ToString("dd.MM.yyyy");
                ViewUtil.SetVisibility(stopControlFieldView, true);
            } else {
                ViewUtil.SetVisibility(stopControlFieldView, false);
            }

            // Start DateTime
            if (member.StartDate is not null) {
                // The time part follows the date and a space, so its spans start at the length
                // minus timeText.Length. For "dd.MM.yyyy HH:mm:ss" (19 characters), the colour and
                // regular-font spans cover positions 11 to 19.
                var startDate = member.StartDate.Value;
                var dateText = startDate.ToString("dd.MM.yyyy");
                var separatorText = " ";
                var timeText = startDate.ToString("HH:mm:ss");
                var spans = new Java.Lang.Object[] {
                    new ForegroundColorSpan(textHighlightColor),
                    new CustomTypefaceSpan(Font.Regular)
                };
                var sps = new SpannableString(dateText + separatorText + timeText);
                foreach (var span in spans) {
                    sps.SetSpan(span, sps.Length() - timeText.Length, sps.Length(), SpanTypes.ExclusiveExclusive);
                };
                startDateFieldView.TextFormatted = sps;
                ViewUtil.SetVisibility(startDateFieldView, true);
            } else {
                ViewUtil.SetVisibility(startDateFieldView, false);
            }

            // Decision DateTime
            if (member.DecisionDate is not null) {
                var decisionDate = member.DecisionDate.Value;
                var dateText = decisionDate.ToString("dd.MM.yyyy");
                var spansDate = new Java.Lang.Object[] { };
                var separatorText = " ";
                var timeText = decisionDate.ToString("HH:mm:ss");
                var spansTime = new Java.Lang.Object[] {
                    new ForegroundColorSpan(textHighlightColor),
                };
                // The elapsed time since StartDate is added on a second line only when a start
                // date exists.
                var durationText = string.Empty;
                if (member.StartDate is not null) {
                    durationText = "\n" + (decisionDate - member.StartDate.Value).GetDurationInString();
                }
                var sps = new SpannableString(dateText + separatorText + timeText + durationText);
                foreach (var span in spansDate) {
                    sps.SetSpan(span, 0, dateText.Length, SpanTypes.ExclusiveExclusive);
                };
                foreach (var span in spansTime) {
                    // The time span is counted from the start, not the end, because the duration
                    // text may follow it. With a 10-character date and one space, the highlight
                    // covers 11 to 19 whether or not a duration is present.
                    var spanStart = dateText.Length + separatorText.Length;
                    var spanEnd = spanStart + timeText.Length;
                    sps.SetSpan(span, spanStart, spanEnd, SpanTypes.ExclusiveExclusive);
                };
                decisionDateFieldView.TextFormatted = sps;
                ViewUtil.SetVisibility(decisionDateFieldView, true);
            } else {
                ViewUtil.SetVisibility(decisionDateFieldView, false);
            }

            // CommentFiles
            if (member.DecisionFiles?.Any() == true) {
                filesView.SetData(member.DecisionFiles);
                ViewUtil.SetVisibility(filesView, true);
            } else {
                ViewUtil.SetVisibility(filesView, false);
            }
        }

        /// <summary>
        /// Sticker background using the shared user-status corner radius and stroke width. The
        /// deadline sticker passes its text colour resource as the border colour here.
        /// </summary>
        private Drawable CreateStickerBackground(Color borderColor, Color fillColor)
        {
            var cornerRadius = GetDimensionInt(Resource.Dimension.list_user_status_corner_radius);
            var borderThickness = GetDimensionInt(Resource.Dimension.list_user_status_stroke);
            return CreateBackground(cornerRadius, borderThickness, borderColor, fillColor);
        }

        /// <summary>
        /// Rounded rectangle: fillColor fills it and borderColor strokes it at borderThickness
        /// pixels. The banner's thickness of 0 with a transparent border leaves only the fill.
        /// </summary>
        private Drawable CreateBackground(int cornerRadius, int borderThickness, Color borderColor, Color fillColor)
        {
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetColor((int) fillColor);
            gradientDrawable.SetCornerRadius(cornerRadius);
            gradientDrawable.SetStroke(borderThickness, borderColor);
            return gradientDrawable;
        }

        /// <summary>
        /// The original sender, the files view, is passed through unchanged to subscribers of this
        /// view's events.
        /// </summary>
        private void FilesView_FileClicked(object sender, DocumentFile file) => FileClicked?.Invoke(sender, file);
        private void FilesView_FileDownloadClicked(object sender, DocumentFile file) => FileDownloadClicked?.Invoke(sender, file);
        private void FilesView_CancelFileDownloadClicked(object sender, DocumentFile file) => CancelFileDownloadClicked?.Invoke(sender, file);
    }
}
