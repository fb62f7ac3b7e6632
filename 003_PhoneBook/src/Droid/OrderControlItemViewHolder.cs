/*
 * Binds one order card in an order list. The constructor looks up every child view once and sets
 * the card and new-event badge margins from dimension resources. SetData then fills the views from
 * an Order each time the holder is bound. The date, files and status rows are handed to small
 * nested holders. The isTodoOrder flag picks which short name becomes the title and which rule
 * decides the check mark. The card click reports the order last passed to SetData, so SetData must
 * run before a click reports a non-null order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using PhoneBook.Core;
using PhoneBook.Core.Orders;
using Utility;
using Color = Android.Graphics.Color;

namespace PhoneBook.Droid
{
    public class OrderControlItemViewHolder : BaseViewHolder
    {
        public OrderControlItemViewHolder(
            View itemView, 
            Action<Order> clickAction = null)
            : base(itemView)
        {
            // The lambda reads the order field at click time rather than now, so a recycled holder
            // reports the order it currently shows.
            itemView.Click += (_, _) => clickAction?.Invoke(order);
            cardView = itemView.FindViewById<CardView>(Resource.Id.card_view);
            contentLayout = itemView.FindViewById(Resource.Id.content);
            newEventBadgeView = itemView.FindViewById<TextView>(Resource.Id.new_event_badge_view);
            titleTextView = itemView.FindViewById<TextView>(Resource.Id.title_view);
            checkImageView = itemView.FindViewById<ImageView>(Resource.Id.check_view);
            docTitleContainerLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.doc_title_container);
            docTitleView = ItemView.FindViewById<TextView>(Resource.Id.doc_title_view);
            docSeparatorView = ItemView.FindViewById<View>(Resource.Id.doc_separator_view);
            contentTextView = itemView.FindViewById<TruncatedTextView>(Resource.Id.content_view);
            alertTextView = itemView.FindViewById<TextView>(Resource.Id.alert_view);
            dateViewHolder = new TitleWithIconViewHolder(
                itemView.FindViewById(Resource.Id.date_item),
                Resource.Id.order_control_item_calendar_icon_view,
                Resource.Id.order_control_item_date_view);
            filesViewHolder = new TitleWithIconViewHolder(
                itemView.FindViewById(Resource.Id.files_item),
                Resource.Id.order_control_item_file_icon_view,
                Resource.Id.order_control_item_files_view);
            statusViewHolder = new StatusViewHolder(
                itemView.FindViewById(Resource.Id.status_item),
                Resource.Id.status_icon_view,
                Resource.Id.status_title_view);
            
            // The offsets computed from the card and badge elevations are subtracted from the
            // card's left and top margins below.
            ViewUtil.GetShadowOffsets(
                GetDimension(Resource.Dimension.Elevation_Card), 
                GetDimension(Resource.Dimension.Elevation_Badge), 
                out var shadowOffsetX, 
                out var shadowOffsetY);
            var margin = GetDimensionInt(Resource.Dimension.Order_Control_Spacing);
            var vertical = GetDimensionInt(Resource.Dimension.Order_Control_Vertical_Inset);
            // The same helper turns the shadow dimensions into marginX and marginY. These become
            // the badge's margin on all four sides and also feed the card margins.
            ViewUtil.GetShadowOffsets(
                GetDimension(Resource.Dimension.Order_Control_Shadow_X),
                GetDimension(Resource.Dimension.Order_Control_Shadow_Y),
                out var marginX,
                out var marginY);

            // Both views must sit in a FrameLayout. A failed as-cast leaves null, and the next
            // assignment would then throw.
            var newEventBadgeLayoutParams = newEventBadgeView.LayoutParameters as FrameLayout.LayoutParams;
            newEventBadgeLayoutParams.LeftMargin = newEventBadgeLayoutParams.RightMargin = marginX;
            newEventBadgeLayoutParams.TopMargin = newEventBadgeLayoutParams.BottomMargin = marginY;
            var cardLayoutParams = cardView.LayoutParameters as FrameLayout.LayoutParams;
            // For example, marginX 4, spacing 16 and shadowOffsetX 2 give a left margin of 18. The
            // top margin is built the same way from marginY, the vertical inset and shadowOffsetY.
            // Right and bottom keep the layout's values.
            cardLayoutParams.LeftMargin = marginX + margin - shadowOffsetX;
            cardLayoutParams.TopMargin = marginY + vertical - shadowOffsetY;
        }

        private float GetDimension(int id) => Context.Resources.GetDimension(id);
        
        public void SetData(Order order, bool isTodoOrder)
        {
            this.order = order;

            // Grayed-out orders get the alternate background color, and the content layout is
            // drawn at half opacity.
            var isGrayedOut = order.IsGrayedOut;

            var backgroundColorId = isGrayedOut ? Resource.Color.WhiteNew : Resource.Color.White;
            cardView.CardBackgroundColor = ContextCompat.GetColorStateList(Context, backgroundColorId);
            contentLayout.Alpha = isGrayedOut ? 0.5f : 1;

            // Invisible rather than Gone keeps the badge's space reserved whether or not the order
            // is seen.
            newEventBadgeView.Visibility = order.IsSeen ? ViewStates.Invisible : ViewStates.Visible;

            // To-do orders show FromShortName as the title; all other orders show ToShortName.
            titleTextView.Text = isTodoOrder ? order.FromShortName : order.ToShortName;
            var seenIconResId = GetSeenIconResId(order, isTodoOrder);
            if (seenIconResId.HasValue)
            {
                checkImageView.SetImageResource(seenIconResId.Value);
                ViewUtil.SetVisibility(checkImageView, true);
            }
            else
            {
                ViewUtil.SetVisibility(checkImageView, false);
            }
            
            statusViewHolder.SetStatus(order.Status);

            // The document line appears only for a non-empty DocumentNum. The separator copies the
            // container's visibility, so the two toggle together.
            ViewUtil.SetVisibility(docTitleContainerLayout, !string.IsNullOrEmpty(order.DocumentNum));
            docSeparatorView.Visibility = docTitleContainerLayout.Visibility;
            if (ViewUtil.IsVisible(docTitleContainerLayout))
            {
                // The title is the fixed prefix plus the number. When DocumentRDate is set, the
                // date is appended as dd.MM.yyyy.
                var docTitle = "К документу №" + order.DocumentNum;
                if (order.DocumentRDate != null)
                    docTitle += $" от {order.DocumentRDate:dd.MM.yyyy}";
                docTitleView.Text = docTitle;
            }

            // Recognized audio text takes priority over the plain text. It is drawn gray, wrapped
            // in curly quotes after an icon placeholder, and cut to 3 lines with a closing-quote
            // ellipsis. Plain text gets 4 lines and a bare ellipsis.
            var hasRecognizedAudioText = !string.IsNullOrEmpty(order.RecognizedAudioText);
            var text = hasRecognizedAudioText ? order.RecognizedAudioText : order.Text;
            contentTextView.SetTextColor(GetColor(hasRecognizedAudioText ? Resource.Color.Text_Gray : Resource.Color.Text_Normal));
            contentTextView.Replacement = hasRecognizedAudioText ? "...”" : "...";
            contentTextView.MaxTruncatedTextLines = hasRecognizedAudioText ? 3 : 4;
            contentTextView.TruncatingText = hasRecognizedAudioText ? "\uDBC0\uDEA7" + $" “{text}”" : text;
            // Visibility follows the chosen text, so an order with neither text hides the content
            // view.
            ViewUtil.SetVisibility(contentTextView, !string.IsNullOrEmpty(text));
            if (hasRecognizedAudioText)
            {
                // The icon is tinted with the text colors set just above, so this call has to come
                // after SetTextColor.
                var audioIconDrawable = ViewUtil.GetColoredDrawable(Resource.Drawable.Ic_Audio_Xs, contentTextView.TextColors);
                // The span covers exactly the placeholder's characters at the start of the text
                // and draws the centered icon in their place.
                contentTextView.SetSpans(new List<TruncatedTextView.SpanInfo>
                {
                    new(new CenteredImageSpan(audioIconDrawable), 0, "\uDBC0\uDEA7".Length)
                });
            }
            else
            {
                // An empty span list is set explicitly, so a recycled holder drops the icon span
                // left from an earlier audio order.
                contentTextView.SetSpans(new List<TruncatedTextView.SpanInfo>());
            }

            alertTextView.Text = DateHelper.DaysLeftTextUntil(order);
            // The alert row hides whenever the days-left text comes back null or empty.
            ViewUtil.SetVisibility(alertTextView, !string.IsNullOrEmpty(alertTextView.Text));

            if (order.DueDate != null)
            {
                // Dates in the current year drop the year ("d MMMM"), and dates in any other year
                // keep it. Both formats use the ru-RU culture.
                if (order.DueDate.Value.Year == DateTime.Today.Year)
                    dateViewHolder.Title = order.DueDate.Value.ToString("d MMMM", CultureInfo.CreateSpecificCulture("ru-RU"));
                else
                    dateViewHolder.Title = order.DueDate.Value.ToString("d MMMM yyyy", CultureInfo.CreateSpecificCulture("ru-RU"));
            }
            // With no due date the old title is left in place, but the row is hidden.
            dateViewHolder.IsVisible = order.DueDate != null;

            filesViewHolder.Title = GetFilesNumberText(order);
            // The files row shows only when the badge text for FilesCount is non-empty.
            filesViewHolder.IsVisible = !string.IsNullOrEmpty(filesViewHolder.Title);
        }

        /// <summary>
        /// Returns null when no check mark should appear. Canceled orders never get one. A mark
        /// appears for orders to do that are waiting for a check, and for sent orders that have a
        /// mark (a rejection is the Bad mark). A double check means the partner has seen the order.
        /// </summary>
        private int? GetSeenIconResId(Order order, bool isTodoOrder)
        {
            var status = order.Status;
            if (status == OrderStatus.Canceled)
                return null;

            // && binds tighter than ||, so this reads as (to-do and Check) or (not to-do and
            // HasMark).
            if (isTodoOrder && status == OrderStatus.Check || !isTodoOrder && order.HasMark)
                return order.IsSeenByPartner ? Resource.Drawable.Ic_Double_Check : Resource.Drawable.Ic_Single_Check;

            return null;
        }
        
        private string GetFilesNumberText(Order order) => BadgeHelper.GetBadgeText(order.FilesCount, BadgeHelper.BadgeNumberLength.TwoDigits);
        
        /// <summary>
        /// Written on every bind and read by the click handler.
        /// </summary>
        private Order order;

        private readonly CardView cardView;
        private readonly View contentLayout;
        private readonly TextView newEventBadgeView;
        private readonly TextView titleTextView;
        private readonly ImageView checkImageView;
        private readonly LinearLayout docTitleContainerLayout;
        private readonly TextView docTitleView;
        private readonly View docSeparatorView;
        private readonly TruncatedTextView contentTextView;
        private readonly TextView alertTextView;
        private readonly StatusViewHolder statusViewHolder;
        private readonly TitleWithIconViewHolder dateViewHolder;
        private readonly TitleWithIconViewHolder filesViewHolder;
    }
}
