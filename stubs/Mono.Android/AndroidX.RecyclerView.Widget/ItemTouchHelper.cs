// Stand-in for AndroidX.RecyclerView.Widget.ItemTouchHelper: drag and swipe of a list's items; the
// stand-in's touches are taps, so it keeps its callback and starts nothing by itself. A drag the app
// starts (StartDrag, as a finger goes down on an item's handle) is moved by the person's Device.Drag.
using Android.Graphics;
using Android.Runtime;

namespace AndroidX.RecyclerView.Widget
{
	[Register("androidx/recyclerview/widget/ItemTouchHelper", DoNotGenerateAcw = true)]
	public class ItemTouchHelper : RecyclerView.ItemDecoration
	{
		public const int Up = 1;
		public const int Down = 2;
		public const int Left = 4;
		public const int Right = 8;
		public const int Start = 16;
		public const int End = 32;
		public const int ActionStateIdle = 0;
		public const int ActionStateSwipe = 1;
		public const int ActionStateDrag = 2;

		readonly Callback callback;
		RecyclerView recyclerView;
		RecyclerView.ViewHolder dragged;

		/// <summary>The helper whose item is being dragged, until it is dropped.</summary>
		internal static ItemTouchHelper Dragging { get; private set; }

		public ItemTouchHelper(Callback callback)
		{
			this.callback = callback;
		}

		public void AttachToRecyclerView(RecyclerView recyclerView) => this.recyclerView = recyclerView;

		public void StartDrag(RecyclerView.ViewHolder viewHolder)
		{
			dragged = viewHolder;
			Dragging = this;
			callback.OnSelectedChanged(viewHolder, ActionStateDrag);
		}

		/// <summary>
		/// The dragged item goes over the next ones, one at a time while the callback lets it move
		/// (it may be dragged up or down), to the given position, and is dropped there.
		/// </summary>
		internal void DragTo(int position)
		{
			Dragging = null;
			var draggable = (callback.GetMovementFlags(recyclerView, dragged) >> (ActionStateDrag * 8) & (Up | Down)) != 0;
			for (int from = dragged.Position; draggable && from != position; from = dragged.Position) {
				var target = recyclerView.FindViewHolderForAdapterPosition(from + Math.Sign(position - from));
				if (target == null || !callback.CanDropOver(recyclerView, dragged, target) || !callback.OnMove(recyclerView, dragged, target))
					break;
				(dragged.Position, target.Position) = (target.Position, from);
			}
			callback.OnSelectedChanged(null, ActionStateIdle);
			callback.ClearView(recyclerView, dragged);
			dragged = null;
		}

		public void StartSwipe(RecyclerView.ViewHolder viewHolder) => callback.OnSelectedChanged(viewHolder, ActionStateSwipe);

		[Register("androidx/recyclerview/widget/ItemTouchHelper$Callback", DoNotGenerateAcw = true)]
		public abstract class Callback : Java.Lang.Object
		{
			public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
			public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
			public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
			public virtual bool IsLongPressDragEnabled => true;
			public virtual bool IsItemViewSwipeEnabled => true;
			public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState) { }
			public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
			public virtual void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }
			public virtual bool CanDropOver(RecyclerView recyclerView, RecyclerView.ViewHolder current, RecyclerView.ViewHolder target) => true;
			public virtual float GetSwipeThreshold(RecyclerView.ViewHolder viewHolder) => 0.5f;
			public static int MakeMovementFlags(int dragFlags, int swipeFlags) => MakeFlag(ActionStateIdle, swipeFlags | dragFlags) | MakeFlag(ActionStateSwipe, swipeFlags) | MakeFlag(ActionStateDrag, dragFlags);
			public static int MakeFlag(int actionState, int directions) => directions << (actionState * 8);
		}

		[Register("androidx/recyclerview/widget/ItemTouchHelper$SimpleCallback", DoNotGenerateAcw = true)]
		public abstract class SimpleCallback : Callback
		{
			readonly int dragDirs, swipeDirs;

			protected SimpleCallback(int dragDirs, int swipeDirs)
			{
				this.dragDirs = dragDirs;
				this.swipeDirs = swipeDirs;
			}

			public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => MakeMovementFlags(dragDirs, swipeDirs);
		}
	}
}
