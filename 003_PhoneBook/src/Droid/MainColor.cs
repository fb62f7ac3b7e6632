namespace PhoneBook.Droid
{
    /// <summary>
    /// The app's main colours by name, as colour resource ids.
    /// </summary>
    public static class MainColor
    {
        public const int DarkGrayCirc6 = Resource.Color.colorGrayCirc6;
    }
}
