using Android.Content.Res;

namespace Utility.Core.Droid.Utility
{
	public static class DimensionExtension
	{
		/// <summary>
		/// A dimension resource in whole pixels, rounded as Android rounds sizes.
		/// </summary>
		public static int GetDimensionInt(this Resources resources, int id)
		{
			return resources.GetDimensionPixelSize(id);
		}
	}
}
