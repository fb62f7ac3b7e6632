namespace PhoneBook.Droid
{
}
