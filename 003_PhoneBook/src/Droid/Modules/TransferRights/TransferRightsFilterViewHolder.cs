/*
 * Quick-filter row for transfer-rights folders. The constructor turns each item callback into a
 * call that passes the item's Filter reference to the caller's handler.
 */
using Android.Views;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;
using Utility.Scalable;

namespace PhoneBook.Droid.Modules.TransferRights;

public class TransferRightsFilterViewHolder : BaseQuickFilterViewHolder<TransferRightsFilterAdapter, TransferRightsFilterItem, TransferRightsFilterItemViewHolder, Reference>
{
	public TransferRightsFilterViewHolder(ScalableContainerLayout itemView, Action<Reference> filterChangedHandler) : base(itemView, item => filterChangedHandler?.Invoke(item.Filter))
	{
	}

	protected override TransferRightsFilterAdapter CreateAdapter()
	{
		return new TransferRightsFilterAdapter();
	}

	public void SetData(List<Reference> transferRightsFolders)
	{
		Adapter.SetData(transferRightsFolders);
		// Always selects the first folder, so the list must hold at least one element; an empty
		// list throws here.
		Adapter.SetSelectedFilter(transferRightsFolders[0]);
	}
}
