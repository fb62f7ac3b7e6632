/*
 * Shows a full-screen instruction, with no app bar, for the case of a revoked certificate; its
 * close button sends a back press to the hosting AuthorizationActivity. The click handler is
 * attached and detached in SubscribeEvents and UnsubscribeEvents, which use closeButton as found
 * in OnCreateView.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;

namespace PhoneBook.Droid
{
    public class CertRevokedInstructionFragment : CustomizableFragment
    {
        private Button closeButton;

        public CertRevokedInstructionFragment()
        {
        }

        protected AuthorizationActivity AuthActivity => Activity as AuthorizationActivity;

        public override bool IsAppBarVisible => false;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reuses the cached view, so closeButton keeps pointing at the same button on later
            // calls.
            if (view != null) return view;
            view = inflater.Inflate(Resource.Layout.fragment_cert_revoked_instruction, container, false);
            closeButton = view.FindViewById<Button>(Resource.Id.closeButton);
            return view;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            closeButton.Click += CloseButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            closeButton.Click -= CloseButton_Click;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            AuthActivity.OnBackPressed();
        }
    }
}
