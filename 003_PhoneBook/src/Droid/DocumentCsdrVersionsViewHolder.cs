/*
 * Horizontal list of document versions, built on the quick-filter view holder. Each Version
 * becomes an item whose label is a fixed prefix plus the version number and whose filter value is
 * the version's DocumentId. Choosing an item sends that DocumentId to the handler.
 */
using System.Collections.Generic;
using System.Linq;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Version = PhoneBook.Core.BusinessLayer.Model.Documents.Version;
using Utility.Scalable;

namespace PhoneBook.Droid
{
	public class DocumentCsdrVersionsViewHolder : BaseQuickFilterViewHolder<CsdrVersionsAdapter, BaseQuickFilterItemT<string>, CsdrVersionItemViewHolder, string>
	{
		public DocumentCsdrVersionsViewHolder(ScalableContainerLayout itemView, System.Action<string> versionChangedHandler) : 
			base(itemView, item => versionChangedHandler?.Invoke(item.Filter))
		{
		}

		protected override CsdrVersionsAdapter CreateAdapter()
		{
			return new CsdrVersionsAdapter();
		}

		public void SetData(List<Version> versions, string selectedDocId)
		{
			var items = versions.Select(v => new BaseQuickFilterItemT<string>($"Версия {v.Number}", v.DocumentId)).ToList();
			// selectedDocId selects the item whose filter value equals that DocumentId.
			Adapter.SetData(items, selectedDocId);
		}

	}
}
