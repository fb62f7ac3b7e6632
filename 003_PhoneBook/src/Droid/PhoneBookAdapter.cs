/*
 * Phone book list adapter that uses the normal, not small, title text size.
 */
namespace PhoneBook.Droid
{
    public class PhoneBookAdapter : BasePhoneBookAdapter
    {
        protected override bool IsSmallTitleTextSize => false;
    }
}
