/*
 * Base for screen fragments that follow the shared DataManager's full-sync state. While started,
 * they listen to FullSyncStarted and FullSyncEnded to show or hide a loader view. After a sync
 * ends they show a sync-error panel when the last result is Unauthorized. OnStart and OnStop pair
 * the subscriptions, and OnStart also applies the current state, because events raised while the
 * fragment was stopped are missed. The loader and the panel are looked up by id in the fragment's
 * view and skipped when the layout lacks them.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using PhoneBook.Core;
using PhoneBook.Droid.Utility;
using Utility;

namespace PhoneBook.Droid;

public abstract class BaseFragment : AndroidX.Fragment.App.Fragment
{
    protected View view;

    /// <summary>
    /// A single shared instance: every fragment subscribes to the same object, so each must
    /// unsubscribe in OnStop.
    /// </summary>
    protected DataManager dataManager = DataManager.Instance;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        HasOptionsMenu = true;
        // Retaining keeps the cached view field across configuration changes, and OnDestroyView
        // detaches that view for reuse.
        RetainInstance = true;
    }

    public override void OnStart()
    {
        base.OnStart();
        SubscribeEvents();
        if (dataManager.IsPerformingFullSync)
        {
            DisplayLoader();
        }
        else
        {
            HideLoader();
        }

        CheckIfFullSyncFailed(true);
    }

    public override void OnStop()
    {
        UnsubscribeEvents();
        base.OnStop();
    }

    /// <summary>
    /// Every selected menu item is handled as a back press on the activity and reported as
    /// consumed.
    /// </summary>
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        ((Activity)Activity).OnBackPressed();
        return true;
    }

    public override void OnDestroyView()
    {
        // A view can have only one parent. Detaching the cached view lets a subclass return it
        // again from OnCreateView.
        if (view != null && view.Parent is ViewGroup viewGroup)
        {
            viewGroup.RemoveView(view);
        }

        base.OnDestroyView();
    }

    public virtual bool OnBackPressed()
    {
        return true;
    }

    protected Android.Graphics.Color GetColor(int colorId, float? alpha = null)
    {
        return ViewUtil.GetColor(colorId, alpha);
    }

    protected Android.Content.Res.ColorStateList GetColorStateList(int resId)
    {
        return ContextCompat.GetColorStateList(Context, resId);
    }

    protected int GetDimensionInt(int id)
    {
        return DimensionExtension.GetDimensionInt(Context.Resources, id);
    }

    protected virtual void SubscribeEvents()
    {
        dataManager.FullSyncStarted += DataManager_FullSyncStarted;
        dataManager.FullSyncEnded += DataManager_FullSyncEnded;
    }

    protected virtual void UnsubscribeEvents()
    {
        dataManager.FullSyncStarted -= DataManager_FullSyncStarted;
        dataManager.FullSyncEnded -= DataManager_FullSyncEnded;
    }

    protected void ShowKeyboard(Android.Widget.EditText editText)
    {
        KeyboardHelper.ShowKeyboard(Activity, editText);
    }

    protected void HideKeyboard()
    {
        KeyboardHelper.HideKeyboard(base.Activity, view.WindowToken);
    }

    /// <summary>
    /// With checkTime true (from OnStart) the check stops when IsSyncResultSeenDateTimeEqual
    /// returns true. With false (after a sync ends) the latest result is always read. Any result
    /// that is read gets stamped with SetSyncResultSeenDateTime. After that, only an Unauthorized
    /// state shows the panel and every other state hides it.
    /// </summary>
    private void CheckIfFullSyncFailed(bool checkTime)
    {
        if (!dataManager.IsOpened)
        {
            return;
        }

        if (checkTime && dataManager.IsSyncResultSeenDateTimeEqual())
        {
            return;
        }

        LastSyncResult lastSyncResult = dataManager.GetLastSyncResult();
        if (lastSyncResult == null)
        {
            return;
        }

        dataManager.SetSyncResultSeenDateTime();

        if (lastSyncResult.SyncResult.SyncState == SynchronizationState.Unauthorized)
        {
            DisplaySyncErrorPanel();
        }
        else
        {
            HideSyncErrorPanel();
        }
    }

    private void DisplaySyncErrorPanel()
    {
        View view = View.FindViewById(Resource.Id.syncErrorPanel);
        if (view != null)
        {
            // The information button starts a retry sync and the close button hides the panel.
            View view2 = view.FindViewById<Android.Widget.ImageButton>(Resource.Id.informationBtn);
            // Removing before adding keeps one handler per button, however often the panel is
            // shown.
            view2.Click -= RetryBtn_Click;
            view2.Click += RetryBtn_Click;
            View view3 = view.FindViewById<Android.Widget.ImageButton>(Resource.Id.closeBtn);
            view3.Click -= CloseBtn_Click;
            view3.Click += CloseBtn_Click;
            view.Visibility = ViewStates.Visible;
        }
    }

    private void HideSyncErrorPanel()
    {
        View view = View.FindViewById(Resource.Id.syncErrorPanel);
        if (view != null)
        {
            view.Visibility = ViewStates.Gone;
        }
    }

    private void DisplayLoader()
    {
        // The error panel is hidden whenever the loader is shown.
        HideSyncErrorPanel();
        View view = View.FindViewById(Resource.Id.loader);
        if (view != null)
        {
            view.Visibility = ViewStates.Visible;
        }
    }

    private void HideLoader()
    {
        View view = View.FindViewById(Resource.Id.loader);
        if (view != null)
        {
            view.Visibility = ViewStates.Gone;
        }
    }

    private void CloseBtn_Click(object sender, EventArgs e)
    {
        HideSyncErrorPanel();
    }

    private void RetryBtn_Click(object sender, EventArgs e)
    {
        // Starts a sync without awaiting it, so the click handler returns at once.
        dataManager.SynchronizeDataIfNotSyncingAsync(true).DoNotAwait();
    }

    private void DataManager_FullSyncStarted(object sender, EventArgs ea)
    {
        DisplayLoader();
    }

    private void DataManager_FullSyncEnded(object sender, SynchronizationResult e)
    {
        HideLoader();
        // false forces reading the result this sync just produced.
        CheckIfFullSyncFailed(false);
    }
}
