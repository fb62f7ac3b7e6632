/*
 * Extends the title/subtitle holder with a document link line and a read-only audio panel for a
 * recording and its recognized text. A spacer between the subtitle and the audio is shown only
 * while both are visible. It is re-evaluated whenever subtitle visibility changes and whenever
 * audio is shown or hidden. SetDocumentLink and ClearDocumentLink toggle the link line and its
 * separator together.
 */
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using PhoneBook.Droid.Modules.OrderControl;
using System;
using System.Collections.Generic;

namespace PhoneBook.Droid
{
    public class OrderMicRecordViewHolder : OrderTitleSubtitleViewHolder
    {
        readonly LinearLayout contentLayout;
        readonly LinearLayout docContainerLayout;
        readonly ImageView docIconView;
        readonly TextView docTitleView;
        readonly View docSeparatorView;
        readonly Space audioTopSpace;
        readonly AudioPanel audioPanel;

        public OrderMicRecordViewHolder(View itemView) : base(
            itemView,
            Resource.Id.orderCommentTitleView,
            Resource.Id.orderCommentSubtitleView)
        {
            contentLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.orderCommentContentLayout);
            docContainerLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.orderCommentDocContainerLayout);
            docIconView = ItemView.FindViewById<ImageView>(Resource.Id.orderCommentDocIconView);
            docTitleView = ItemView.FindViewById<TextView>(Resource.Id.orderCommentDocTitleView);
            // LinkMovementMethod lets the clickable span set in SetDocumentLink receive taps.
            docTitleView.MovementMethod = LinkMovementMethod.Instance;
            docSeparatorView = ItemView.FindViewById(Resource.Id.orderCommentDocSeparatorView);
            audioTopSpace = ItemView.FindViewById<Space>(Resource.Id.orderCommentAudioTopSpace);
            audioPanel = ItemView.FindViewById<AudioPanel>(Resource.Id.orderCommentAudioPanel);
            audioPanel.SetEditable(false);
        }

        protected override void UpdateSubtitleVisibility()
        {
            base.UpdateSubtitleVisibility();
            UpdateAudioTopSpaceVisibility();
        }

        /// <summary>
        /// Unlike the base, this leaves the item view's own padding as is and pads the content
        /// layout and the audio panel instead.
        /// </summary>
        public override void SetItemHorizontalPadding(int horizontalPadding)
        {
            contentLayout.SetPaddingHorizontal(horizontalPadding);
            audioPanel.SetPaddingHorizontal(horizontalPadding);
        }

        public void SetDocumentLink(string docNumber, DateTime? docRDate, Action clickHandler)
        {
            const string DocumentPrefix = "К документу №";

            // Builds the prefix plus the number, with an optional date in dd.MM.yyyy appended
            // after it.
            var fullText = $"{DocumentPrefix}{docNumber}";
            if (docRDate.HasValue)
                fullText += $" от {docRDate.Value:dd.MM.yyyy}";

            var spannableString = new SpannableString(fullText);
            if (clickHandler is not null)
            {
                var spanObjects = new List<Java.Lang.Object>
                {
                    new ForegroundColorSpan(GetColor(Resource.Color.accent)),
                    new CustomTypefaceSpan(Font.Medium),
                    new CustomClickableSpan(clickHandler),
                };

                foreach (var spanObject in spanObjects)
                {
                    // The color, medium font and click spans cover only the number. For docNumber
                    // 123 they run from the prefix length to three characters past it, leaving the
                    // prefix and the date plain. Without a handler the text is shown unstyled.
                    spannableString.SetSpan(spanObject, DocumentPrefix.Length, DocumentPrefix.Length + docNumber.Length, SpanTypes.ExclusiveExclusive);
                }
            }

            docTitleView.TextFormatted = spannableString;
            docContainerLayout.SetVisibility(true);
            docSeparatorView.SetVisibility(true);
        }

        public void ClearDocumentLink()
        {
            docTitleView.Text = string.Empty;
            docContainerLayout.SetVisibility(false);
            docSeparatorView.SetVisibility(false);
        }

        public void ShowAudio(string audioPath, string recognizedText)
        {
            audioPanel.SetAudioPath(audioPath);
            audioPanel.SetRecognizedText(recognizedText);
            audioPanel.MakeVisible();
            // Re-checks the spacer, since audio visibility has just changed.
            UpdateAudioTopSpaceVisibility();
        }

        public void HideAudio()
        {
            audioPanel.SetAudioPath(null);
            audioPanel.SetRecognizedText(null);
            audioPanel.MakeGone();
            UpdateAudioTopSpaceVisibility();
        }

        /// <summary>
        /// Called from both subtitle updates and audio changes, because the spacer depends on both.
        /// </summary>
        void UpdateAudioTopSpaceVisibility()
        {
            var visibility = SubtitleTextView.IsVisible() && audioPanel.IsVisible();
            audioTopSpace.SetVisibility(visibility);
        }
    }
}
