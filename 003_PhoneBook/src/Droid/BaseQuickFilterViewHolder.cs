/*
 * Row holder that hosts a horizontal RecyclerView of quick filters. Its constructor builds the
 * adapter through CreateAdapter and hands it the chosen-item callback. It then finds the list by
 * RecyclerViewId and gives it a horizontal linear layout, a margin decoration and the adapter, so
 * the adapter exists before it is attached.
 */
namespace PhoneBook.Droid
{
    using System;
    using AndroidX.RecyclerView.Widget;

    using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
    using global::Utility.Scalable;

    public abstract class BaseQuickFilterViewHolder<AdapterT, ItemT, QfViewHolderT, FilterT> : ScalableViewHolder<ScalableContainerLayout>
        where AdapterT : BaseQuickFilterAdapter<ItemT, QfViewHolderT, FilterT>
        where ItemT : BaseQuickFilterItemT<FilterT>
        where QfViewHolderT : BaseQuickFilterItemViewHolder<ItemT, FilterT>
    {
        public BaseQuickFilterViewHolder(ScalableContainerLayout itemView, Action<ItemT> itemChosenHandler) : base(itemView)
        {
            // CreateAdapter and RecyclerViewId are called from this base constructor, so overrides
            // must not rely on state set in the subclass constructor.
            Adapter = CreateAdapter();
            Adapter.ItemChosenHandler = itemChosenHandler;

            RecyclerView = itemView.FindViewById<RecyclerView>(RecyclerViewId);
            RecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            RecyclerView.AddItemDecoration(new ItemMarginDecoration());
            RecyclerView.SetAdapter(Adapter);
        }

        protected RecyclerView RecyclerView { get; }
        protected AdapterT Adapter { get; }

        protected virtual int RecyclerViewId => Resource.Id.recycler_view;
        protected abstract AdapterT CreateAdapter();
    }
}
