/*
 * Filter item that shows a reference's name as its title and carries the reference itself as the
 * filter value.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid.Modules.TransferRights
{
    public class TransferRightsFilterItem : BaseQuickFilterItemT<Reference>
    {
        public TransferRightsFilterItem(Reference filter) : base(filter.Name, filter)
        {

        }
    }
}
