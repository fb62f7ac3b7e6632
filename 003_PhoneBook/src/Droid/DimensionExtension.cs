/*
 * Forwards to the shared utility's GetDimensionInt, so this namespace can call it as an extension
 * on Resources.
 */
using Android.Content.Res;

namespace PhoneBook.Droid
{
    public static class DimensionExtension
    {
        public static int GetDimensionInt(this Resources resources, int id)
        {
            return global::Utility.Core.Droid.Utility.DimensionExtension.GetDimensionInt(resources, id);
        }
    }
}
