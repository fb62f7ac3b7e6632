/*
 * Quick-filter item specialised to a user statistics period; adds nothing to the base pair.
 */
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class PeriodQuickFilterItem : BaseQuickFilterItemT<UserStatPeriod>
    {
        public PeriodQuickFilterItem(string title, UserStatPeriod filter) : base(title, filter)
        {
        }
    }
}
