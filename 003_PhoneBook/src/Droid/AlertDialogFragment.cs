/*
 * Builds an Android AlertDialog in one of the seven AlertDialogType layouts that OnCreateDialog
 * handles: a message with OK, a custom view with OK, yes/no, three buttons, a tappable item list
 * with or without a cancel button, or a single-choice list. Each public constructor fixes the type
 * and forwards its arguments to the private constructor. That constructor stores only the values
 * that were actually given. OnCreateDialog later reads those fields to configure the builder, and
 * each button delegate looks up its stored action when tapped. The instance is retained across
 * re-creation so the callbacks and content view survive, and OnDestroyView detaches that view so
 * it can be attached again.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace PhoneBook.Droid;

public class AlertDialogFragment : DialogFragment
{
    private AlertDialogType alertDialogType;

    private string title;

    private string message;

    private string okBtnText;

    private string cancelBtnText;

    private string neutralBtnText;

    private View contentView;

    /// <summary>
    /// Index preselected in the RadioButtons list. It stays 0 when -1 is passed, so that case shows
    /// the first item as checked.
    /// </summary>
    private int checkedItem;

    private string[] items;

    private Action okBtnAction;

    private Action cancelBtnAction;

    private Action neutralBtnAction;

    private EventHandler<DialogClickEventArgs> itemsSelected;

    /// <summary>
    /// The fragment framework needs a public parameterless constructor to re-create fragments. This
    /// one sets no fields and leaves RetainInstance at its default, so a dialog built from it has
    /// no title, texts or callbacks.
    /// </summary>
    public AlertDialogFragment()
    {
    }

    public AlertDialogFragment(string title, View contentView, string okBtnText)
        : this(AlertDialogType.ViewMessage, title, null, contentView, okBtnText, null, null, null, -1, null, null)
    {
    }

    /// <summary>
    /// Message dialog without an OK action, so tapping OK only closes the dialog.
    /// </summary>
    public AlertDialogFragment(string title, string message, string okBtnText)
        : this(AlertDialogType.SimpleMessage, title, message, null, okBtnText, null, null, null, -1, null, null)
    {
    }

    public AlertDialogFragment(string title, string message, string okBtnText, Action okBtnAction)
        : this(AlertDialogType.SimpleMessage, title, message, null, okBtnText, null, okBtnAction, null, -1, null, null)
    {
    }

    public AlertDialogFragment(string title, string message, string okBtnText, string cancelBtnText, Action okBtnAction, Action cancelBtnAction)
        : this(AlertDialogType.YesNo, title, message, null, okBtnText, cancelBtnText, okBtnAction, cancelBtnAction, -1, null, null)
    {
    }

    /// <summary>
    /// Item list with no buttons: a tap passes the index to itemsSelected and closes the dialog.
    /// </summary>
    public AlertDialogFragment(string title, string[] items, EventHandler<DialogClickEventArgs> itemsSelected)
        : this(AlertDialogType.MultiplyItems, title, null, null, null, null, null, null, -1, items, itemsSelected)
    {
    }

    public AlertDialogFragment(string title, string cancelBtnText, Action cancelBtnAction, string[] items, EventHandler<DialogClickEventArgs> itemsSelected)
        : this(AlertDialogType.MultiplyItemsCancel, title, null, null, null, cancelBtnText, null, cancelBtnAction, -1, items, itemsSelected)
    {
    }

    public AlertDialogFragment(string title, int checkedItem, string cancelBtnText, Action cancelBtnAction, string[] items, EventHandler<DialogClickEventArgs> itemsSelected)
        : this(AlertDialogType.RadioButtons, title, null, null, null, cancelBtnText, null, cancelBtnAction, checkedItem, items, itemsSelected)
    {
    }

    /// <summary>
    /// The private constructor has no neutral parameters, so the neutral text and action are
    /// assigned here after it has run.
    /// </summary>
    public AlertDialogFragment(string title, string message, string okBtnText, Action okBtnAction, string cancelBtnText, Action cancelBtnAction, string neutralBtnText, Action neutralBtnAction)
        : this(AlertDialogType.ThreeButtons, title, message, null, okBtnText, cancelBtnText, okBtnAction, cancelBtnAction, -1, null, null)
    {
        if (neutralBtnText != null)
        {
            this.neutralBtnText = neutralBtnText;
        }

        if (neutralBtnAction != null)
        {
            this.neutralBtnAction = neutralBtnAction;
        }
    }

    /// <summary>
    /// Null arguments and a checked item of -1 are skipped, so those fields keep their defaults
    /// (null or 0). RetainInstance is set here, so every instance built through this constructor
    /// keeps its delegates and view across configuration changes.
    /// </summary>
    private AlertDialogFragment(AlertDialogType currentAlertDialogType, string dialogTitle, string dialogMessage, View dialogContentView, string okBtnDialogText, string cancelBtnDialogText, Action okBtnDialogAction, Action cancelBtnDialogAction, int dialogCheckedItem, string[] itemArray, EventHandler<DialogClickEventArgs> dialogItemsSelected)
    {
        base.RetainInstance = true;
        alertDialogType = currentAlertDialogType;
        if (dialogTitle != null)
        {
            title = dialogTitle;
        }

        if (dialogMessage != null)
        {
            message = dialogMessage;
        }

        if (dialogContentView != null)
        {
            contentView = dialogContentView;
        }

        if (okBtnDialogText != null)
        {
            okBtnText = okBtnDialogText;
        }

        if (cancelBtnDialogText != null)
        {
            cancelBtnText = cancelBtnDialogText;
        }

        if (okBtnDialogAction != null)
        {
            okBtnAction = okBtnDialogAction;
        }

        if (cancelBtnDialogAction != null)
        {
            cancelBtnAction = cancelBtnDialogAction;
        }

        if (dialogCheckedItem != -1)
        {
            checkedItem = dialogCheckedItem;
        }

        if (itemArray != null)
        {
            items = itemArray;
        }

        if (dialogItemsSelected != null)
        {
            itemsSelected = dialogItemsSelected;
        }
    }

    public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
    {
        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Activity);
        // Any other type value falls through to a bare builder, giving a dialog with no title or
        // buttons.
        switch (alertDialogType)
        {
            case AlertDialogType.SimpleMessage:
                builder.SetTitle(title);
                builder.SetMessage(message);
                // okBtnAction is read at tap time. Without an action, tapping only closes the
                // dialog, as every AlertDialog button does.
                builder.SetPositiveButton(okBtnText, delegate
                {
                    okBtnAction?.Invoke();
                });
                break;
            case AlertDialogType.MultiplyItems:
                builder.SetTitle(title);
                // SetItems closes the dialog after reporting the tapped index through
                // DialogClickEventArgs.Which.
                builder.SetItems(items, itemsSelected);
                // Copies the fragment's Cancelable value onto the builder. The SimpleMessage,
                // MultiplyItemsCancel, RadioButtons and ViewMessage branches don't set it.
                builder.SetCancelable(Cancelable);
                break;
            case AlertDialogType.MultiplyItemsCancel:
                builder.SetTitle(title);
                builder.SetNegativeButton(cancelBtnText, delegate
                {
                    if (cancelBtnAction != null)
                    {
                        cancelBtnAction();
                    }
                });
                builder.SetItems(items, itemsSelected);
                break;
            case AlertDialogType.YesNo:
                builder.SetTitle(title);
                builder.SetMessage(message);
                builder.SetPositiveButton(okBtnText, delegate
                {
                    if (okBtnAction != null)
                    {
                        okBtnAction();
                    }
                });
                builder.SetNegativeButton(cancelBtnText, delegate
                {
                    if (cancelBtnAction != null)
                    {
                        cancelBtnAction();
                    }
                });
                builder.SetCancelable(Cancelable);
                break;
            case AlertDialogType.RadioButtons:
                builder.SetTitle(title);
                // Unlike SetItems, a single-choice tap does not close the dialog; the cancel
                // button does.
                builder.SetSingleChoiceItems(items, checkedItem, itemsSelected);
                builder.SetNegativeButton(cancelBtnText, delegate
                {
                    if (cancelBtnAction != null)
                    {
                        cancelBtnAction();
                    }
                });
                break;
            case AlertDialogType.ViewMessage:
                builder.SetTitle(title);
                builder.SetView(contentView);
                // Empty delegate: the button only closes the dialog.
                builder.SetPositiveButton(okBtnText, delegate
                {
                });
                break;
            case AlertDialogType.ThreeButtons:
                builder.SetTitle(title);
                builder.SetMessage(message);
                builder.SetPositiveButton(okBtnText, delegate
                {
                    if (okBtnAction != null)
                    {
                        okBtnAction();
                    }
                });
                builder.SetNegativeButton(cancelBtnText, delegate
                {
                    if (cancelBtnAction != null)
                    {
                        cancelBtnAction();
                    }
                });
                builder.SetNeutralButton(neutralBtnText, delegate
                {
                    if (neutralBtnAction != null)
                    {
                        neutralBtnAction();
                    }
                });
                builder.SetCancelable(Cancelable);
                break;
        }

        Android.App.AlertDialog dialog = builder.Create();
        // Replaces the window's callback with a UserInteractionWindowCallback that is handed the
        // previous callback, so window events for this dialog reach the wrapper first.
        dialog.Window.Callback = new UserInteractionWindowCallback(dialog.Window.Callback);
        return dialog;
    }

    public override void OnDestroyView()
    {
        // Only for a retained fragment that has a live dialog. Clearing the dismiss message means
        // tearing the dialog down with the view sends no dismiss message, so the retained fragment
        // is not treated as dismissed.
        if (Dialog != null && base.RetainInstance)
        {
            Dialog.SetDismissMessage(null);
            // The retained contentView outlives this dialog, and a view can have only one parent.
            // It is detached here so the next OnCreateDialog can pass it to SetView again.
            if (contentView != null)
            {
                ((ViewGroup)contentView.Parent).RemoveView(contentView);
            }
        }

        base.OnDestroyView();
    }
}
