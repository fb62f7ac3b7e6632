/*
 * The to-do variant of the in-work order screen; it passes true as the base's second argument.
 * While the order is in work or check and not sending, the first action button is styled as a
 * send-report button, and a click opens comment creation with report texts. Otherwise, the click
 * falls back to the base handling.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Biometric;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using PhoneBook.Core;
using PhoneBook.Core.Orders;
using System;
using System.Linq;

namespace PhoneBook.Droid
{
    public class TodoOrderInWorkFragment : BaseOrderInWorkFragment
    {
        public TodoOrderInWorkFragment()
        {
        }

        public TodoOrderInWorkFragment(Order order, bool isOrderLoaded = false, bool showBottomLayout = true) : base(order, true, isOrderLoaded, showBottomLayout)
        {
        }

        /// <summary>
        /// Shown only while nothing is being sent and the order is in the work or check state.
        /// </summary>
        protected bool IsSendReportButtonVisible => !IsSending && (IsWork || IsCheck);

        protected override string LogTag => nameof(TodoOrderInWorkFragment);

        /// <summary>
        /// White when the order has comments or is cancelled, and the light main color otherwise.
        /// </summary>
        protected override int BackgroundResource =>
            Order.Comments.Any() || Order.IsCanceled ? Resource.Color.color_white : Resource.Color.color_light_main;

        protected override void Update()
        {
            base.Update();

            if (IsSendReportButtonVisible)
            {
                // The button is fully restyled on each Update, because the base may have styled it
                // differently.
                FirstActionButton.TextAlignment = Android.Views.TextAlignment.Center;
                FirstActionButton.SetTypeface(Font.Medium, Android.Graphics.TypefaceStyle.Normal);

                FirstActionButton.SetBackgroundResource(Resource.Drawable.button_selected_background);
                FirstActionButton.SetTextColor(GetColorStateList(Resource.Color.color_white_button_text_color));

                // Clears the compound drawables before SetIconAndText sets the icon.
                FirstActionButton.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);

                ViewUtil.SetIconAndText(FirstActionButton,
                    Resource.Drawable.order_button_send_report_icon, GetText(Resource.String.send_report_action),
                    GetDimensionInt(Resource.Dimension.order_send_report_button_icon_size));

                // SetOutlineSpotShadowColor needs API level 28; elevation 0 with a transparent
                // shadow removes the button's shadow.
                if ((int)Build.VERSION.SdkInt >= 28)
                {
                    FirstActionButton.Elevation = 0;
                    FirstActionButton.SetOutlineSpotShadowColor(Color.Transparent);
                }
            }

            // Visible if either the retry case or the send-report case applies.
            ViewUtil.SetVisibility(FirstActionButton,
                IsRetryButtonVisible || IsSendReportButtonVisible);
        }

        /// <summary>
        /// Report mode takes priority over the base action, such as retry.
        /// </summary>
        protected override void HandleFirstActionButtonClick()
        {
            if (IsSendReportButtonVisible)
            {
                ShowCommentCreationFr(
                    GetText(Resource.String.send_report_action),
                    GetText(Resource.String.send_report_comment_text));
            }
            else
            {
                base.HandleFirstActionButtonClick();
            }
        }
    }
}
