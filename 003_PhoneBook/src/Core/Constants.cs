/*
 * Shared limits on text input length, a shorter one for document decision text, and a default
 * support mail address.
 */
namespace PhoneBook.Core
{
    public static class Constants
    {
        public static readonly int TextInputMaxLength = 10000;
        public static readonly int DocDecisionTextInputMaxLength = 2000;

        public static readonly string DefaultSupportMailAddress = "mobile.support@helpdesk.example";
    }
}
