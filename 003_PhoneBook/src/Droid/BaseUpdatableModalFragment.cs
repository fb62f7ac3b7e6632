/*
 * Gives modal fragments the same deferred refresh: UpdateData runs on the first OnResume, and
 * SetNeedsUpdateData runs it now when resumed or marks it for the next resume.
 */
using Android.OS;

namespace PhoneBook.Droid;

public abstract class BaseUpdatableModalFragment : BaseModalFragment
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
