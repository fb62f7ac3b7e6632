/*
 * Defers UpdateData until the fragment is resumed. It runs on the first OnResume, and
 * SetNeedsUpdateData runs it immediately when resumed or else flags it for the next OnResume.
 */
using Android.OS;

namespace PhoneBook.Droid;

public abstract class BaseUpdatableFragment : CustomizableFragment
{
    private bool needToUpdateData = true;

    protected abstract void UpdateData();

    public override void OnResume()
    {
        base.OnResume();
        if (needToUpdateData)
        {
            UpdateData();
            needToUpdateData = false;
        }
    }

    public void SetNeedsUpdateData()
    {
        if (IsResumed)
        {
            UpdateData();
            needToUpdateData = false;
        }
        else
        {
            needToUpdateData = true;
        }
    }
}
