using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using System;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Base of the cards of an opened order (comments and marks): a card with a bottom line that
    /// holds the "new" label, the date and, on the right, the send state or the seen indicator.
    /// </summary>
    public abstract class BaseOrderCommentCardViewHolder : BaseCustomViewHolder
    {
        /// <summary>
        /// What the right side of the bottom line shows.
        /// </summary>
        public enum RightViewStatus
        {
            None,
            Sending,
            Error,
            SeenIndicator,
            UnseenIndicator
        }

        protected BaseOrderCommentCardViewHolder(View itemView) : base(itemView)
        {
            CardLayout = itemView.FindViewById(CardLayoutId);
            BottomLayout = itemView.FindViewById(BottomLayoutId);
            NewEventTextView = itemView.FindViewById<TextView>(NewEventTextViewId);
            CheckIconView = itemView.FindViewById<ImageView>(CheckIconViewId);
            DateTextView = itemView.FindViewById<TextView>(DateTextViewId);
            StatusView = itemView.FindViewById<ImageView>(StatusViewId);
        }

        protected abstract int CardLayoutId { get; }
        protected abstract int BottomLayoutId { get; }
        protected abstract int NewEventTextViewId { get; }
        protected abstract int CheckIconViewId { get; }
        protected abstract int DateTextViewId { get; }
        protected abstract int StatusViewId { get; }

        protected View CardLayout { get; private set; }
        protected View BottomLayout { get; private set; }
        protected TextView NewEventTextView { get; private set; }
        protected ImageView CheckIconView { get; private set; }
        protected TextView DateTextView { get; private set; }
        protected ImageView StatusView { get; private set; }

        public virtual void SetItemHorizontalPadding(int horizontalPadding)
        {
            BottomLayout.SetPadding(horizontalPadding, BottomLayout.PaddingTop, horizontalPadding, BottomLayout.PaddingBottom);
        }

        /// <summary>
        /// The item has just been marked as seen: the "new" label fades out and is then hidden.
        /// </summary>
        public void StartSeenIndicatorAnim()
        {
            if (!NewEventTextView.IsVisible())
            {
                return;
            }

            NewEventTextView.Animate()
                .Alpha(0f)
                .SetDuration(300)
                .WithEndAction(() => NewEventTextView.SetVisibility(false));
        }

        public void StopSeenIndicatorAnim()
        {
            NewEventTextView.Animate().Cancel();
        }

        protected void UpdateRightView(RightViewStatus status)
        {
            StatusView.SetVisibility(status == RightViewStatus.Sending || status == RightViewStatus.Error);
            CheckIconView.SetVisibility(status == RightViewStatus.SeenIndicator || status == RightViewStatus.UnseenIndicator);

            switch (status)
            {
                case RightViewStatus.Sending:
                    StatusView.SetImageResource(Resource.Drawable.ic_status_sending);
                    break;
                case RightViewStatus.Error:
                    StatusView.SetImageResource(Resource.Drawable.ic_status_wrong);
                    break;
                case RightViewStatus.SeenIndicator:
                    CheckIconView.SetImageResource(Resource.Drawable.Ic_Double_Check);
                    break;
                case RightViewStatus.UnseenIndicator:
                    CheckIconView.SetImageResource(Resource.Drawable.Ic_Single_Check);
                    break;
            }
        }

        /// <summary>
        /// For example "Отправлено сегодня в 09:05"; an empty prefix gives the date alone.
        /// </summary>
        protected string GetDateText(string textBefore, DateTime date)
        {
            return DateHelper.GetDateText(textBefore, date);
        }
    }
}
