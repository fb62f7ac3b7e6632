/*
 * Pairs a display title with the filter value a quick-filter cell stands for; Filter is fixed at
 * construction.
 */
namespace PhoneBook.Droid
{
    public class BaseQuickFilterItemT<FilterT>
    {
        public string Title { get; set; }
        public FilterT Filter { get; }

        public BaseQuickFilterItemT(string title, FilterT filter)
        {
            Title = title;
            Filter = filter;
        }
    }
}
