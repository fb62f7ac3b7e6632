/*
 * Shows reference entries as selectable quick filter items. Each reference is turned into a filter
 * item, and the resulting list goes to the base filter adapter. Item spacing depends on position,
 * so the first and last items get the outer edge spacing on their outer side.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System.Collections.Generic;

namespace PhoneBook.Droid.Modules.TransferRights
{
    public class TransferRightsFilterAdapter : BaseQuickFilterAdapter<TransferRightsFilterItem, TransferRightsFilterItemViewHolder, Reference>, IItemMarginAdapter
    {
        protected override TransferRightsFilterItemViewHolder CreateQuickFilterViewHolder(ViewGroup parent,
            System.Action<TransferRightsFilterItem> clickHandler)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.transfer_rights_item, parent, false);

            return new TransferRightsFilterItemViewHolder(view, clickHandler);
        }

        public void SetData(List<Reference> list)
        {
            var items = new List<TransferRightsFilterItem>();
            foreach (var item in list)
            {
                // Each reference is wrapped so its name becomes the shown title and the reference
                // becomes the filter value.
                items.Add(new TransferRightsFilterItem(item));
            }
            this.SetData(items);
        }

        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            // While an item is being removed this is -1, so that item is spaced like an inner one.
            var pos = viewHolder.AbsoluteAdapterPosition;

            // The first item uses the outer-edge dimension on its left and the others use the
            // regular gap. The last item also gets the outer-edge dimension on its right, so a
            // single item gets both.
            var margins = new Rect
            {
                Left = pos == 0 ? this.GetDimensionInt(Resource.Dimension.graph_conclusion_first_item_h_margin) :
                    this.GetDimensionInt(Resource.Dimension.transfer_right_filter_h_margin)
            };
            if (pos == this.ItemCount - 1)
            {
                margins.Right = this.GetDimensionInt(Resource.Dimension.graph_conclusion_first_item_h_margin);
            }
            margins.Top = margins.Bottom = this.GetDimensionInt(Resource.Dimension.transfer_right_filter_v_margin);

            return margins;
        }
    }
}
