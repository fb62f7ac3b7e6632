/*
 * Binds one order comment to a card. The text goes to the subtitle and the attachments go to a
 * files view in comment-file mode. The send status chooses the right-side indicator, the new-event
 * label and whether a sent date is shown. The new-event label, date text and right view come from
 * the base class through the resource ids overridden here. File download, cancel and click events
 * are forwarded straight to the files view, so handlers attach to it directly.
 */
using Android.Views;
using Android.Widget;
using PhoneBook.Core.Orders;
using System;
using System.Linq;

namespace PhoneBook.Droid
{
    public class OrderCommentCardViewHolder : BaseOrderCommentCardViewHolder
    {
        public OrderCommentCardViewHolder(View itemView) : base(itemView)
        {
            TitleTextView = itemView.FindViewById<TextView>(Resource.Id.title_text_view);
            // The title starts hidden and appears only once Title is set to non-empty text.
            TitleTextView.SetVisibility(false);
			SubtitleTextView = itemView.FindViewById<TextView>(Resource.Id.subtitle_text_view);

            FilesView = itemView.FindViewById<OrderFilesView>(Resource.Id.files_view);
            FilesView.SetMode(FilesView<OrderFile>.Mode.CommentFile);
        }

        public string Title
        {
            get
            {
                return TitleTextView.Text;
            }
            set
            {
                TitleTextView.Text = value;
                TitleTextView.SetVisibility(!string.IsNullOrEmpty(TitleTextView.Text));
            }
        }

        protected TextView TitleTextView { get; private set; }
        protected TextView SubtitleTextView { get; private set; }
        protected OrderFilesView FilesView { get; private set; }

        protected override int CardLayoutId => Resource.Id.card_layout;
        protected override int BottomLayoutId => Resource.Id.bottom_layout;
        protected override int NewEventTextViewId => Resource.Id.new_event_text_view;
        protected override int CheckIconViewId => Resource.Id.check_icon_view;
        protected override int DateTextViewId => Resource.Id.date_text_view;
        protected override int StatusViewId => Resource.Id.status_view;

        /// <summary>
        /// Applies the base padding, then pads the title and subtitle text views and offsets the
        /// files view's content by the same amount.
        /// </summary>
        public override void SetItemHorizontalPadding(int horizontalPadding)
        {
            base.SetItemHorizontalPadding(horizontalPadding);
            TitleTextView.SetPadding(horizontalPadding, TitleTextView.PaddingTop, horizontalPadding, TitleTextView.PaddingBottom);
            SubtitleTextView.SetPadding(horizontalPadding, SubtitleTextView.PaddingTop, horizontalPadding, SubtitleTextView.PaddingBottom);
            FilesView.InnerOffsetHorizontal = horizontalPadding;
        }

        public void SetData(OrderComment orderComment, bool isMyComment, bool isSeen)
        {
            // Stops any seen-indicator animation left running before the holder is bound to this
            // comment.
            StopSeenIndicatorAnim();

            var text = orderComment.Text;
            var files = orderComment.Files;
            var date = orderComment.Date;

			// The new-event label shows only for someone else's comment that has not been seen.
			// Its alpha is restored to full on every bind.
			NewEventTextView.SetVisibility(!isMyComment && !isSeen);
			NewEventTextView.Alpha = 1f;


			// Sending and error states take priority. Otherwise only the user's own comments get
			// an indicator; for example, own, status Ok and not seen gives UnseenIndicator.
			var rightViewStatus = orderComment.Status switch
			{
				SendingStatus.Sending => RightViewStatus.Sending,
				SendingStatus.Error => RightViewStatus.Error,
				_ => isMyComment ? (isSeen ? RightViewStatus.SeenIndicator : RightViewStatus.UnseenIndicator) : RightViewStatus.None,
			};

			UpdateRightView(rightViewStatus);
            SubtitleTextView.Text = text;
            SubtitleTextView.SetVisibility(!string.IsNullOrEmpty(text));
            FilesView.SetData(files);
            // A null or empty file list hides the files view.
            FilesView.SetVisibility(files?.Any() == true);

            if (orderComment.Status == SendingStatus.Ok)
            {
                DateTextView.Text = GetDateText("Отправлено", date);
            }

            // The date is filled and shown only after a successful send. In other states the line
            // is hidden.
            DateTextView.SetVisibility(orderComment.Status == SendingStatus.Ok);
		}

        /// <summary>
        /// Adding a handler here adds it to the files view itself, so removal must also go through
        /// this event to reach the same list.
        /// </summary>
        public event EventHandler<OrderFile> FileDownloadClicked
        {
            add
            {
                FilesView.FileDownloadClicked += value;
            }
            remove
            {
                FilesView.FileDownloadClicked -= value;
            }
        }

        public event EventHandler<OrderFile> CancelFileDownloadClicked
        {
            add
            {
                FilesView.CancelFileDownloadClicked += value;
            }
            remove
            {
                FilesView.CancelFileDownloadClicked -= value;
            }
        }

        public event EventHandler<OrderFile> FileClicked
        {
            add
            {
                FilesView.FileClicked += value;
            }
            remove
            {
                FilesView.FileClicked -= value;
            }
        }
    }
}
