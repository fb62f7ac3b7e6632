/*
 * Non-cancelable dialog without a title that shows the dialog_decision_loader layout in the
 * DecisionLoaderDialog style, with the snackbar background drawn behind its window.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Snackbar;
using PhoneBook.Core;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace PhoneBook.Droid
{
    public class DecisionLoaderDialogFragment : DialogFragment
    {
        public DecisionLoaderDialogFragment()
        {
            Cancelable = false;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The style must be set in OnCreate, before the dialog is built, for it to take
            // effect.
            SetStyle(StyleNoTitle, Resource.Style.DecisionLoaderDialog);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.dialog_decision_loader, container);
        }

        public override void SetupDialog(Dialog dialog, int style)
        {
            // Only the window background is set here; nothing else about the dialog is changed.
            dialog.Window.SetBackgroundDrawableResource(Resource.Drawable.snackbar_background);
        }
    }
}
