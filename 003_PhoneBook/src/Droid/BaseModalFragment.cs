/*
 * Base for modal fragments shown as a Material bottom sheet, or, when IsBottomSheet is false, as a
 * full-height modal without sheet behavior. Subclasses supply the content through
 * OnCreateContentView, which runs once. SetupDialog reattaches that same view to each new dialog
 * of the retained fragment. Show, dismiss and cancel are funnelled into OnShowDialog, into a
 * once-per-show OnHidden, and into the WasHidden event. Dragging the sheet to hidden dismisses the
 * fragment.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using Google.Android.Material.BottomSheet;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid;

public abstract class BaseModalFragment : BottomSheetDialogFragment, IBottomSheetListener
{
    private Android.App.Dialog createdDialog;

    /// <summary>
    /// Set once hiding has been reported for the current showing, and cleared again by each
    /// ShowEvent.
    /// </summary>
    private bool hiddenHandled;

    public event EventHandler WasHidden;

    protected abstract View OnCreateContentView(LayoutInflater inflater);

    protected virtual bool InFullScreen => false;

    protected virtual bool HandleKeyboard => false;

    protected virtual bool IsBottomSheet => true;

    protected virtual bool Hideable => true;

    protected View DialogContentView { get; private set; }

    protected bool UiCreated => DialogContentView != null;

    /// <summary>
    /// Picks one of four styles from two flags. For example, IsBottomSheet false with
    /// HandleKeyboard true gives AppTheme_ModalSheetAdjustKeyboard.
    /// </summary>
    public override int Theme
    {
        get
        {
            if (IsBottomSheet)
            {
                if (!HandleKeyboard)
                {
                    return Resource.Style.AppTheme_FormSheet;
                }

                return Resource.Style.AppTheme_FormSheetAdjustKeyboard;
            }

            if (!HandleKeyboard)
            {
                return Resource.Style.AppTheme_ModalSheet;
            }

            return Resource.Style.AppTheme_ModalSheetAdjustKeyboard;
        }
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Retaining keeps DialogContentView and the subscriptions across configuration changes,
        // which SetupDialog relies on to reuse the view.
        RetainInstance = true;
    }

    public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
    {
        // A retained fragment can create several dialogs. The old dialog's ShowEvent handler is
        // removed so only the current dialog reaches Dialog_ShowEvent.
        if (createdDialog != null)
        {
            createdDialog.ShowEvent -= Dialog_ShowEvent;
        }

        createdDialog = base.OnCreateDialog(savedInstanceState);
        createdDialog.Window.Callback = new UserInteractionWindowCallback(createdDialog.Window.Callback);
        createdDialog.ShowEvent += Dialog_ShowEvent;
        return createdDialog;
    }

    public override void SetupDialog(Android.App.Dialog dialog, int style)
    {
        // OnCreateContentView runs only for the first dialog. Later dialogs reuse the view after
        // it is detached from the previous dialog's container.
        if (DialogContentView == null)
        {
            DialogContentView = OnCreateContentView(dialog.LayoutInflater);
        }
        else if (DialogContentView.Parent is ViewGroup viewGroup)
        {
            viewGroup.RemoveView(DialogContentView);
        }

        dialog.SetContentView(DialogContentView);
        Android.Widget.FrameLayout bottomSheet = dialog.FindViewById<Android.Widget.FrameLayout>(Resource.Id.design_bottom_sheet);
        CoordinatorLayout.LayoutParams layoutParams = bottomSheet.LayoutParameters as CoordinatorLayout.LayoutParams;
        // -1 and -2 are MATCH_PARENT and WRAP_CONTENT. A full-screen or non-sheet modal fills the
        // height. For example, InFullScreen false with IsBottomSheet true gives -2: a sheet as
        // tall as its content.
        layoutParams.Height = InFullScreen || !IsBottomSheet ? -1 : -2;
        if (IsBottomSheet)
        {
            BottomSheetBehavior behavior = BottomSheetBehavior.From(bottomSheet);
            // Opens fully expanded. SkipCollapsed means a downward drag goes from expanded
            // straight to hidden, and Hideable decides whether dragging can hide the sheet at all.
            behavior.State = BottomSheetBehavior.StateExpanded;
            behavior.SkipCollapsed = true;
            behavior.Hideable = Hideable;
            // The callback is constructed with this fragment as its IBottomSheetListener.
            behavior.AddBottomSheetCallback(new SimpleBottomSheetCallback(this));
        }
        else
        {
            // Removing the sheet behavior leaves a non-draggable container for the plain modal
            // layout.
            layoutParams.Behavior = null;
        }
    }

    public override void OnStart()
    {
        base.OnStart();
        SubscribeEvents();
    }

    public override void OnStop()
    {
        UnsubscribeEvents();
        base.OnStop();
    }

    public override void OnDismiss(IDialogInterface dialog)
    {
        base.OnDismiss(dialog);
        // OnDismiss and OnCancel both call HandleHidden, which raises WasHidden only once per
        // shown dialog, even when a cancel also leads to a dismiss.
        HandleHidden();
    }

    public override void OnCancel(IDialogInterface dialog)
    {
        base.OnCancel(dialog);
        HandleHidden();
    }

    protected virtual void OnShowDialog()
    {
    }

    protected virtual void OnHidden()
    {
    }

    public virtual void OnBottomSheetSlide(View bottomSheet, float newState)
    {
        if (HandleKeyboard)
        {
            // Moving the sheet closes the soft keyboard when HandleKeyboard is set.
            HideKeyboard();
        }
    }

    public virtual void OnBottomSheetStateChanged(View bottomSheet, int newState)
    {
        // A sheet dragged to hidden is dismissed, so the dialog fragment goes away too and
        // OnDismiss reports it as hidden.
        if (newState == BottomSheetBehavior.StateHidden)
        {
            Dismiss();
        }
    }

    protected void ShowKeyboard(Android.Widget.EditText editText)
    {
        KeyboardHelper.ShowKeyboard((Context)Activity, editText);
    }

    protected void HideKeyboard()
    {
        // Needs the content view, so it is only valid once UiCreated is true.
        KeyboardHelper.HideKeyboard(Activity, DialogContentView.WindowToken);
    }

    protected virtual void SubscribeEvents()
    {
    }

    protected virtual void UnsubscribeEvents()
    {
    }

    protected int GetDimensionInt(int id)
    {
        return DimensionExtension.GetDimensionInt(Context.Resources, id);
    }

    private void Dialog_ShowEvent(object sender, EventArgs e)
    {
        // Re-arms HandleHidden for this showing.
        hiddenHandled = false;
        OnShowDialog();
    }

    private void HandleHidden()
    {
        if (hiddenHandled)
        {
            return;
        }

        hiddenHandled = true;
        // The subclass hook runs before external WasHidden listeners.
        OnHidden();
        WasHidden?.Invoke(this, EventArgs.Empty);
    }
}
