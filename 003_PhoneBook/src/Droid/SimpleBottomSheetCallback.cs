/*
 * Adapts Material BottomSheetBehavior callbacks to an IBottomSheetListener, forwarding slide and
 * state-change notifications with their arguments unchanged. When the listener is null, both
 * callbacks do nothing.
 */
using Android.Runtime;
using Android.Views;
using Google.Android.Material.BottomSheet;

namespace PhoneBook.Droid
{
    public class SimpleBottomSheetCallback : BottomSheetBehavior.BottomSheetCallback
    {
        private readonly IBottomSheetListener listener;

        public SimpleBottomSheetCallback(IBottomSheetListener listener)
        {
            this.listener = listener;
        }

        public override void OnSlide(View bottomSheet, float newState)
        {
            listener?.OnBottomSheetSlide(bottomSheet, newState);
        }

        public override void OnStateChanged(View bottomSheet, int newState)
        {
            listener?.OnBottomSheetStateChanged(bottomSheet, newState);
        }
    }
}
