/*
 * Wraps a platform ProgressDialog in a fragment that has a title, a message and an optional single
 * button.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using System;
using Android.Views;
using Android.Widget;

using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace PhoneBook.Droid
{
    public class ProgressDialogFragment : DialogFragment
    {
        string title;
        string message;
        string buttonText;

        public event EventHandler<DialogClickEventArgs> OnButtonDialogClick;

        
        public ProgressDialogFragment() : base()
        {
            
        }

        /// <summary>
        /// The values go into Arguments as well as the fields, so a fragment recreated through the
        /// parameterless constructor restores them in OnCreateDialog.
        /// </summary>
        public ProgressDialogFragment(string title, string message, string buttonText = null) : base()
        {
            this.title = title;
            this.message = message;
            this.buttonText = buttonText;
            var args = new Bundle();
            args.PutString("title", title);
            args.PutString("message", message);
            args.PutString("buttonText", buttonText);
            Arguments = args;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            if (Arguments != null)
            {
                title = Arguments.GetString("title");
                message = Arguments.GetString("message");
                buttonText = Arguments.GetString("buttonText");
            }
            var dialog = new ProgressDialog(Context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            // The button is added only for non-empty text. The OnButtonDialogClick handlers
            // subscribed at this moment are the ones captured, so subscribers must attach before
            // the dialog is created.
            if (!string.IsNullOrEmpty(buttonText))
            {
                dialog.SetButton(buttonText, OnButtonDialogClick);
            }
            dialog.Window.Callback = new UserInteractionWindowCallback(dialog.Window.Callback);

            return dialog;
        }

    }
}
