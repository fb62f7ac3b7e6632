/*
 * Alpha constants 1 and 0.4; as consts they compile into callers.
 */
namespace PhoneBook.Droid
{
	public static class DesignValues
	{
		public const float DefaultAlpha = 1f;
		public const float DisabledAlpha = 0.4f;
	}
}
