/*
 * Base item touch callback for reordering rows. Drag is vertical only, and both swiping and
 * long-press start are off, so a drag has to be started explicitly through the ItemTouchHelper.
 * Moves are passed to an IDragAdapter, and view holders that implement IDragViewHolder are told
 * when they are picked up and released.
 */
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid.Utility
{
    public class DragCallback : ItemTouchHelper.Callback
    {
        public override bool IsLongPressDragEnabled => false;

        public override bool IsItemViewSwipeEnabled => false;

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            int dragFlags = ItemTouchHelper.Up | ItemTouchHelper.Down;
            int swipeFlags = 0;

            return MakeMovementFlags(dragFlags, swipeFlags);
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            var adapter = recyclerView.GetAdapter() as IDragAdapter;
            // Returning false when the adapter cannot reorder tells ItemTouchHelper that the move
            // did not happen.
            return adapter != null && adapter.OnItemMove(viewHolder.AbsoluteAdapterPosition, target.AbsoluteAdapterPosition);
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
        }

        public override void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
        {
            base.OnSelectedChanged(viewHolder, actionState);
            // ItemTouchHelper also calls this with a null holder when the drag ends, and the type
            // test simply skips that case.
            if (viewHolder is IDragViewHolder viewHolder2)
            {
                viewHolder2.OnItemSelected();
            }
        }

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            base.ClearView(recyclerView, viewHolder);

            if (viewHolder is IDragViewHolder viewHolder2)
            {
                viewHolder2.OnItemClear();
            }
        }
    }
}
