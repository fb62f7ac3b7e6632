namespace Library
{
	/// <summary>
	/// The resources of the shared UI library, merged into the app's: the same ids as the app's
	/// Resource class.
	/// </summary>
	public partial class Resource : PhoneBook.Droid.Resource
	{
	}
}
