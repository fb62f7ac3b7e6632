/*
 * Shows the author's own order with two bottom buttons that appear together. Update hides both
 * when the order can't be closed and leaves them alone while the base shows its retry button. The
 * first button opens a bottom sheet with three marks: good, bad and without a mark. The second
 * button asks for confirmation and then cancels the order. Each choice goes to the base's
 * SendMark, which runs without being awaited, so the screen stays usable while the mark is sent.
 */
using Google.Android.Material.BottomSheet;
using PhoneBook.Core.Orders;
using Utility;

namespace PhoneBook.Droid
{
    /// <summary>
    /// An order opened by its author: while it is active the author evaluates it (good, bad or
    /// without a mark) or cancels it.
    /// </summary>
    public class MyOrderInWorkFragment : BaseOrderInWorkFragment
    {
        /// <summary>
        /// The Android fragment framework needs a public parameterless constructor to recreate the
        /// fragment.
        /// </summary>
        public MyOrderInWorkFragment()
        {
        }

        /// <summary>
        /// isOrderLoaded and showBottomLayout pass through to the base unchanged; the base's second
        /// argument is fixed to false here.
        /// </summary>
        public MyOrderInWorkFragment(Order order, bool isOrderLoaded = false, bool showBottomLayout = true)
            : base(order, false, isOrderLoaded, showBottomLayout)
        {
        }

        /// <summary>
        /// Only an active order that is on the server can be closed.
        /// </summary>
        protected bool CanCloseOrder => !IsSending && (IsWork || IsCheck) && !string.IsNullOrEmpty(Order.ServerId);

        protected override string LogTag => nameof(MyOrderInWorkFragment);

        protected override void Update()
        {
            base.Update();

            // The first button stays the retry button while something failed to go out.
            if (IsRetryButtonVisible)
            {
                return;
            }

            FirstActionButton.Text = GetText(Resource.String.order_in_work_evaluate_action);
            // Both buttons follow CanCloseOrder together. For example, an order in IsCheck with a
            // server id and nothing sending shows both, while one still sending shows neither.
            ViewUtil.SetVisibility(FirstActionButton, CanCloseOrder);

            SecondActionButton.Text = GetText(Resource.String.order_in_work_cancel_action);
            ViewUtil.SetVisibility(SecondActionButton, CanCloseOrder);
        }

        /// <summary>
        /// While the retry button is showing, a tap goes to the base's retry handling instead of
        /// opening the marks sheet.
        /// </summary>
        protected override void HandleFirstActionButtonClick()
        {
            if (IsRetryButtonVisible)
            {
                base.HandleFirstActionButtonClick();
                return;
            }

            ShowActionsDialog();
        }

        protected override void HandleSecondActionButtonClick()
        {
            // Only the yes answer sends the Cancel mark; the no answer has no action and just
            // closes the alert.
            FragmentActivity.Alert(
                GetText(Resource.String.order_in_work_cancel_action),
                GetText(Resource.String.order_in_work_cancel_question),
                GetText(Resource.String.yes),
                GetText(Resource.String.no),
                () => SendMark(OrderActionType.Cancel).DoNotAwait(),
                null);
        }

        private void ShowActionsDialog()
        {
            var dialog = new BottomSheetDialog(Context);
            var actionsView = new OrderActionsDialogView(Context);
            actionsView.UpdateBodyVisibility(true);

            // Closes the sheet and then starts sending the chosen mark without waiting for the
            // result.
            void markSelected(OrderActionType type)
            {
                dialog.Dismiss();
                SendMark(type).DoNotAwait();
            }
            // Good maps to Approve, bad to Reject, and without a mark to Accepted.
            actionsView.GoodButtonClicked += (s, e) => markSelected(OrderActionType.Approve);
            actionsView.BadButtonClicked += (s, e) => markSelected(OrderActionType.Reject);
            actionsView.WithoutMarkButtonClicked += (s, e) => markSelected(OrderActionType.Accepted);

            dialog.SetContentView(actionsView);
            dialog.Show();
        }
    }
}
