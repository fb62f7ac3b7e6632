/*
 * Hosts the document quick-filter strip. The lambda turns the clicked item into its Filter before
 * calling the handler, and a null handler is tolerated. Selection is read from and written to the
 * adapter.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using Utility.Scalable;

namespace PhoneBook.Droid
{
    public class DocumentsFilterViewHolder : BaseQuickFilterViewHolder<DocumentsFilterAdapter, DocumentsFilterItem, DocumentsFilterItemViewHolder, Filter>
    {
        public DocumentsFilterViewHolder(ScalableContainerLayout itemView, Action<Filter> filterChangedHandler) : base(itemView, (item) =>
        {
            filterChangedHandler?.Invoke(item.Filter);
        })
        {
        }
        public Filter? SelectedFilter => Adapter.SelectedFilter;

        protected override DocumentsFilterAdapter CreateAdapter()
        {
            return new DocumentsFilterAdapter();
        }

        public void SetSelectedFilter(Filter filter)
        {
            Adapter.SetSelectedFilter(filter);
        }
    }
}
