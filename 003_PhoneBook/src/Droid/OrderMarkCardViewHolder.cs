/*
 * Binds an order mark to a card. The send status picks the right-side indicator, the action type
 * picks the mark icon, and a successful send shows the date line. The seen flag is read from the
 * mark itself rather than passed in by the caller.
 */
using Android.Views;
using Android.Widget;
using PhoneBook.Core.Orders;
using System;

namespace PhoneBook.Droid
{
    public class OrderMarkCardViewHolder : BaseOrderCommentCardViewHolder
    {
        public OrderMarkCardViewHolder(View itemView) : base(itemView)
        {
            MarkView = itemView.FindViewById<ImageView>(Resource.Id.mark_view);
		}

        protected override int CardLayoutId => Resource.Id.card_layout;
        protected override int BottomLayoutId => Resource.Id.bottom_layout;
        protected override int NewEventTextViewId => Resource.Id.new_event_text_view;
        protected override int CheckIconViewId => Resource.Id.check_icon_view;
        protected override int DateTextViewId => Resource.Id.date_text_view;
        protected override int StatusViewId => Resource.Id.status_view;
        protected ImageView MarkView { get; private set; }

        public void SetData(OrderMark orderMark, bool isMyComment)
        {
            StopSeenIndicatorAnim();

            // Sending and error override everything else. For a sent mark, only the user's own
            // marks show seen or unseen; other marks show none.
            var rightViewStatus = orderMark.Status switch
            {
                SendingStatus.Sending => RightViewStatus.Sending,
                SendingStatus.Error => RightViewStatus.Error,
                _ => isMyComment ? (orderMark.IsSeen ? RightViewStatus.SeenIndicator : RightViewStatus.UnseenIndicator) : RightViewStatus.None,
            };

            // Cancel, approve, reject and accepted each map to an icon; any other type yields -1.
            var type = orderMark.Type switch
            {
                OrderActionType.Cancel => Resource.Drawable.ic_close_24dp_highlighted,
                OrderActionType.Approve => Resource.Drawable.ic_check_circle_24dp_highlighted,
                OrderActionType.Reject => Resource.Drawable.ic_reject_24dp_highlighted,
                OrderActionType.Accepted => Resource.Drawable.ic_accepted_24dp,
                _ => -1,
            };

            UpdateRightView(rightViewStatus);
            NewEventTextView.SetVisibility(!isMyComment && !orderMark.IsSeen);
            NewEventTextView.Alpha = 1f;
            MarkView.SetImageResource(type);

            if (orderMark.Status == SendingStatus.Ok)
            {
                DateTextView.SetVisibility(true);
                // Only a cancelled mark gets a prefix before the date. With no date, the prefix
                // alone is shown, and that is empty for the other types.
                var textBefore = orderMark.Type == OrderActionType.Cancel ? "Отменено" : string.Empty;
                if (orderMark.Date.HasValue)
                    DateTextView.Text = GetDateText(textBefore, orderMark.Date.Value);
                else
                    DateTextView.Text = textBefore;
            }
            else
            {
                DateTextView.SetVisibility(false);
            }
        }
    }
}
