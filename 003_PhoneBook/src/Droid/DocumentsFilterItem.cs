/*
 * A quick-filter entry carrying a Filter, titled either explicitly or by the filter's
 * DescriptionAttr, with an optional image resource.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;

namespace PhoneBook.Droid
{
    public class DocumentsFilterItem : BaseQuickFilterItemT<Filter>
    {
        public int? ImageResId { get; set; }

        public DocumentsFilterItem(Filter filter)
            : base(filter.DescriptionAttr(), filter)
        {
        }

        public DocumentsFilterItem(string title, Filter filter)
            : base(title, filter)
        {
        }
    }
}
