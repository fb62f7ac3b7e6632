/*
 * Shows a client message as an alert dialog whose buttons come from the message. The message
 * travels as JSON in the fragment arguments, so OnCreate can restore it when the system re-creates
 * the fragment through the empty constructor. OnCreateDialog maps the message's buttons to at most
 * one positive, one neutral and one negative dialog button. A tapped button that has a link opens
 * that link in a viewing activity.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using PhoneBook.Core;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace PhoneBook.Droid
{
    public class ClientMessageDialogFragment : DialogFragment
    {
        private const string ClientMessageArgKey = "clientMessage";
        private ClientMessage clientMessage;
        private readonly Action<ClientMessageButton> btnClickHandler;

        /// <summary>
        /// Retained and not cancelable so the message survives configuration changes and is only
        /// closed by a button. The message is also kept in Arguments for a re-created fragment.
        /// </summary>
        public ClientMessageDialogFragment(ClientMessage clientMessage) : this()
        {
            this.clientMessage = clientMessage;
            Arguments = new Bundle();
            Arguments.PutString(ClientMessageArgKey, JsonConvert.SerializeObject(clientMessage));
        }

        /// <summary>
        /// Used by the system when it re-creates the fragment; the message comes back from Arguments.
        /// </summary>
        public ClientMessageDialogFragment()
        {
            RetainInstance = true;
            Cancelable = false;
            // Buttons without a link only close the dialog; otherwise the link is handed to
            // whatever activity views that URI.
            btnClickHandler = (ClientMessageButton button) =>
            {
                if (string.IsNullOrEmpty(button.Link)) return;

                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(button.Link));
                Activity?.StartActivity(intent);
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var json = Arguments?.GetString(ClientMessageArgKey);
            // A message already passed to the constructor wins; the arguments copy is read only
            // when the field is empty.
            clientMessage ??= json == null ? null : JsonConvert.DeserializeObject<ClientMessage>(json);
            if (clientMessage == null)
            {
                // Re-created without its message, so there is nothing to show.
                ShowsDialog = false;
                DismissAllowingStateLoss();
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var buttons = clientMessage.Buttons;
            // Only the first button of each type is used; Destructive buttons share the negative
            // slot with Negative ones, and the first of either kind in list order wins.
            var positiveBtn = buttons.FirstOrDefault(x => x.Type == ClientMessageButtonType.Positive);
            var neutralBtn = buttons.FirstOrDefault(x => x.Type == ClientMessageButtonType.Neutral);
            var negativeBtn = buttons.FirstOrDefault(x => x.Type == ClientMessageButtonType.Negative || x.Type == ClientMessageButtonType.Destructive);

            AlertDialog.Builder builder = new AlertDialog.Builder(Context);
            builder.SetTitle(clientMessage.Title);
            builder.SetMessage(clientMessage.Message);
            builder.SetCancelable(Cancelable);

            if (positiveBtn != null)
            {
                builder.SetPositiveButton(positiveBtn.Title, (a, b) => btnClickHandler?.Invoke(positiveBtn));
            }
            if (neutralBtn != null)
            {
                builder.SetNeutralButton(neutralBtn.Title, (a, b) => btnClickHandler?.Invoke(neutralBtn));
            }
            if (negativeBtn != null)
            {
                builder.SetNegativeButton(negativeBtn.Title, (a, b) => btnClickHandler?.Invoke(negativeBtn));
            }
            else if (! clientMessage.Blocking)
            {
                builder.SetNegativeButton(Context.GetText(Resource.String.dialog_negative_close), (a, b) => Dismiss());
            }

            var alert = builder.Create();
            // The existing window callback is passed into the wrapper that replaces it.
            alert.Window.Callback = new UserInteractionWindowCallback(alert.Window.Callback);

            return alert;
        }
    }
}
