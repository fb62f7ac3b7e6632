/*
 * Item touch callback that lets RecyclerView items be dragged after a long press, along the axes
 * chosen by DragMode, with swiping turned off. The adapter decides through IDragAdapter whether a
 * row may move, and it is told when a drag interaction ends.
 */
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid.Utility
{
    public class DragByLongClickCallback : DragCallback
    {
        public enum DragMode
        {
            Horizontal,
            Vertical,
            All
        }

        readonly DragMode mode;

        public DragByLongClickCallback() : this(DragMode.Vertical)
        {
        }

        public DragByLongClickCallback(DragMode mode)
        {
            this.mode = mode;
        }

        public override bool IsItemViewSwipeEnabled => false;

        public override bool IsLongPressDragEnabled => true;

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            var adapter = recyclerView.GetAdapter() as IDragAdapter;
            // Rows whose adapter is not an IDragAdapter, or whose position is refused, get no drag
            // directions and cannot be picked up.
            var dragFlags = (adapter != null && adapter.IsDragEnabled(viewHolder.AbsoluteAdapterPosition)) ? GetDragFlagForMode() : 0;
            int swipeFlags = 0;

            return ItemTouchHelper.Callback.MakeMovementFlags(dragFlags, swipeFlags);
        }

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            base.ClearView(recyclerView, viewHolder);

            // Adapter changes are not allowed while RecyclerView computes a layout, so the end
            // notice is skipped in that case.
            if (!recyclerView.IsComputingLayout)
            {
                if (recyclerView.GetAdapter() is IDragAdapter adapter)
                {
                    adapter.OnInteractionEnded();
                }
            }
        }

        int GetDragFlagForMode()
        {
            // All, and any other value, allows all four directions.
            var dragFlag = mode switch
            {
                DragMode.Horizontal => ItemTouchHelper.Start | ItemTouchHelper.End,
                DragMode.Vertical => ItemTouchHelper.Up | ItemTouchHelper.Down,
                _ => ItemTouchHelper.Up | ItemTouchHelper.Down | ItemTouchHelper.Start | ItemTouchHelper.End,
            };
            return dragFlag;
        }
    }
}
