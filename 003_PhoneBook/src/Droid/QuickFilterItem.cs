/*
 * A quick filter chip for orders: its title, its QuickFilter value, and a mutable counter.
 */
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class QuickFilterItem : BaseQuickFilterItemT<QuickFilter>
    {
        /// <summary>
        /// Shown beside the title only while it is greater than 0.
        /// </summary>
        public int Counter { get; set; }

        public QuickFilterItem(string title, QuickFilter filter) : base(title, filter)
        {
        }
    }
}
