namespace PhoneBook.Core.Utility
{
	/// <summary>
	/// Base of the app's OpenSSL bindings, beside BaseCurlTLS; OpenSSL imports its members
	/// statically. The app calls none of them yet.
	/// </summary>
	public abstract class BaseOpenSSL
	{
	}
}
