/*
 * Displays a tree of nodes as a flat RecyclerView list, after an optional number of header rows
 * supplied by a subclass. A composite's children occupy rows only while it is expanded.
 * Composite.Count gives the number of visible rows in a subtree, GetNode maps a flat position to a
 * node by walking these counts, and addedRows keeps ItemCount in step as branches open and close.
 * Subclasses create and bind the views. A click on a tree row goes to OnNodeClick, which toggles a
 * composite accordion-style by closing the previously opened branch at the same level, then
 * scrolls the opened row into view; a click on a leaf is passed to OnNoteSelected.
 */
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using System;
using Android.App;
using static Android.Icu.Text.ListFormatter;
using Math = System.Math;

namespace PhoneBook.Droid
{
    public abstract class TreeRecyclerViewAdapter<TData> : RecyclerView.Adapter
    {
        /// <summary>
        /// Top-level nodes in display order; deeper nodes are reached only through Composite
        /// children.
        /// </summary>
        private readonly List<Node> rootNodes = new();
        /// <summary>
        /// Number of visible rows beyond one per root, i.e. the rows shown by expanded composites;
        /// Expand, Collapse and SetRootNodes keep it in step.
        /// </summary>
        private int addedRows;
        /// <summary>
        /// Composite most recently expanded by a click, or null; used to find the branch that has
        /// to close when another one opens.
        /// </summary>
        private Composite lastExpanded;
        /// <summary>
        /// One scroller is reused, with TargetPosition set before each smooth scroll.
        /// </summary>
        private readonly CustomScroller scroller = new(Application.Context);

        public RecyclerView RecyclerView { get; set; }

        /// <summary>
        /// Any view type other than these two values is treated as a header by OnCreateViewHolder,
        /// so header view types must avoid -1 and -2.
        /// </summary>
        private enum ItemViewType
        {
            Composite = -1,
            Node = -2,
        }

        protected class Node
        {
            public TData Data;
            /// <summary>
            /// Depth below a root: 0 for a root and raised by AddChild.
            /// </summary>
            public int Level;
            public virtual int Count => 1;
            public Composite Parent;
        }

        protected class Composite : Node
        {
            private readonly List<Node> children = new();
            public bool Expanded { get; set; }
            /// <summary>
            /// For example, an expanded composite with two leaves and one collapsed composite child
            /// counts 1 + 1 + 1 + 1 = 4 rows; collapsed, it counts 1 whatever it contains.
            /// </summary>
            public override int Count
            {
                get
                {
                    int count = 0;

                    if (Expanded)
                    {
                        foreach (var child in children)
                            count += child.Count;

                        return count + 1;
                    }
                    else return 1;
                }
            }

            /// <summary>
            /// Returns a copy, so callers cannot change the child list.
            /// </summary>
            public List<Node> GetChildren()
            {
                return new List<Node>(children);
            }

            /// <summary>
            /// Clears Expanded on the argument and on every composite below it; it changes flags
            /// only and sends no row notifications.
            /// </summary>
            public void CollapseFlagsRecursiveDown(Composite composite)
            {
                if (composite == null)
                    return;

                composite.Expanded = false;

                foreach (var node in composite.children)
                    CollapseFlagsRecursiveDown(node as Composite);
            }

            /// <summary>
            /// Shifts the node and its whole subtree one level deeper. Levels therefore equal depth
            /// only when a subtree is complete before it is attached. Example: C is added to B,
            /// then B is added to root A, giving B level 1 and C level 2.
            /// </summary>
            public void AddChild(Node node)
            {
                node.Parent = this;
                node.Level++;
                IncrementLevelRecursively(node);
                children.Add(node);
            }

            /// <summary>
            /// Raises the levels of descendants only; AddChild raises the node's own level.
            /// </summary>
            private void IncrementLevelRecursively(Node node)
            {
                if (node is Composite composite)
                {
                    foreach (var children in composite.children)
                    {
                        IncrementLevelRecursively(children);
                        children.Level++;
                    }
                }
            }
        }

        protected TreeRecyclerViewAdapter()
        {
        }

        protected virtual int HeadersCount => 0;

        /// <summary>
        /// Headers, plus one row per root, plus the rows of expanded descendants.
        /// </summary>
        public sealed override int ItemCount => HeadersCount + rootNodes.Count + addedRows;

        public sealed override int GetItemViewType(int position)
        {
            // Positions below HeadersCount are headers; later positions are shifted by
            // HeadersCount to become tree indices.
            if (position < HeadersCount)
                return GetHeaderViewType(position);
            else if (GetNode(position - HeadersCount) is Composite)
                return (int)ItemViewType.Composite;
            else
                return (int)ItemViewType.Node;
        }

        public sealed override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var viewHolder = (ItemViewType)viewType switch
            {
                ItemViewType.Composite => CreateViewHolderForComposite(parent),
                ItemViewType.Node => CreateViewHolderForNode(parent),
                _ => CreateViewHolderForHeader(parent, viewType),
            };

            if (viewType == (int)ItemViewType.Composite || viewType == (int)ItemViewType.Node)
            {
                viewHolder.ItemView.Click += (_, _) =>
                {
                    // Read when the click happens rather than when the holder is created, because
                    // rows move after an expand or collapse.
                    var adapterPosition = viewHolder.AbsoluteAdapterPosition;
                    OnNodeClick(adapterPosition);
                };
            }

            return viewHolder;
        }

        public sealed override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            switch ((ItemViewType)GetItemViewType(position))
            {
                case ItemViewType.Composite:
                    BindViewHolderForComposite(holder, GetNode(position - HeadersCount) as Composite);
                    break;
                case ItemViewType.Node:
                    BindViewHolderForNode(holder, GetNode(position - HeadersCount));
                    break;
                default:
                    BindViewHolderForHeader(holder, position);
                    break;
            }
        }

        protected abstract RecyclerView.ViewHolder CreateViewHolderForComposite(ViewGroup parent);

        protected abstract RecyclerView.ViewHolder CreateViewHolderForNode(ViewGroup parent);

        protected abstract void BindViewHolderForComposite(RecyclerView.ViewHolder holder, Composite composite);

        protected abstract void BindViewHolderForNode(RecyclerView.ViewHolder holder, Node node);

        protected virtual void OnNoteSelected(Node node) { }

        #region HeaderMethods
        /// <summary>
        /// A subclass that sets HeadersCount above zero must override this method and
        /// CreateViewHolderForHeader, which otherwise throw.
        /// </summary>
        protected virtual int GetHeaderViewType(int position)
        {
            throw new NotImplementedException();
        }

        protected virtual RecyclerView.ViewHolder CreateViewHolderForHeader(ViewGroup parent, int viewType)
        {
            throw new NotImplementedException();
        }

        protected virtual void BindViewHolderForHeader(RecyclerView.ViewHolder holder, int position)
        {
            return;

        }
        #endregion

        /// <summary>
        /// Raises no change notification. It resets lastExpanded because the previous branch may
        /// not exist in the new tree.
        /// </summary>
        protected void SetRootNodes(List<Node> nodes)
        {
            lastExpanded = null;
            rootNodes.Clear();
            rootNodes.AddRange(nodes);

            // Already expanded subtrees are counted. For example, a collapsed root (1) plus an
            // expanded root with three leaves (4) gives 5 − 2 = 3 added rows.
            addedRows = rootNodes.Select(x => x.Count).Sum() - rootNodes.Count;
        }

        private Node GetNode(int sequentIndex)
        {   
            return GetNode(rootNodes, sequentIndex);
        }

        /// <summary>
        /// Walks rows in display order: index 0 is the current node, an index below node.Count lies
        /// inside its visible subtree, and anything else skips node.Count rows. Example: for roots
        /// [A expanded with a1, a2; B], index 2 falls inside A (count 3) and becomes 1 among A's
        /// children, which skips a1 and lands on a2.
        /// </summary>
        private Node GetNode(List<Node> nodes, int sequentIndex)
        {
            foreach (var node in nodes)
            {
                if (sequentIndex == 0)
                {
                    return node;
                }
                else if (sequentIndex < node.Count)
                {
                    // Only a composite can get here, because a leaf's Count of 1 leaves only index
                    // 0, which is handled above.
                    return GetNode((node as Composite).GetChildren(), sequentIndex - 1);
                }
                else
                {
                    sequentIndex -= node.Count;
                }
            }

            // Reached when the index lies past the last visible row.
            return null;
        }

        /// <summary>
        /// Adds one row per direct child. This matches Count when the children are collapsed, as
        /// they are after Collapse clears flags down the subtree.
        /// </summary>
        private void Expand(int position, Composite composite)
        {
            composite.Expanded = true;
            var rows = composite.GetChildren().Count;
            addedRows += rows;
            NotifyItemChanged(position, bool.FalseString);
            NotifyItemRangeInserted(position + 1, rows);
        }

        private int Collapse(int position, Composite composite)
        {
            // Must be read before the flags are cleared, because afterwards Count is 1 and no rows
            // would be removed.
            var rows = composite.Count - 1;
            addedRows -= rows;
            composite.CollapseFlagsRecursiveDown(composite);
            NotifyItemChanged(position, bool.FalseString);
            NotifyItemRangeRemoved(position + 1, rows);
            // Returned so the caller can shift positions that lay below the removed rows.
            return rows;
        }

        /// <summary>
        /// Climbs from the node to its ancestor at needLevel. Such an ancestor must exist, because
        /// the loop does not stop at a root.
        /// </summary>
        private Composite GetParentAtLevel(Node node, int needLevel)
        {
            if (node.Level == needLevel)
                return node as Composite;

            var parent = node.Parent;
            while (parent.Level != needLevel)
            {
                parent = parent.Parent;
            }

            return parent;
        }

        /// <summary>
        /// Linear scan that calls GetNode for each row. It returns a tree index without headers, or
        /// -1 when the node is not currently visible.
        /// </summary>
        private int GetIndexForNode(Node searchNode)
        {
            for (int i = 0; i < ItemCount; i++)
            {
                if (GetNode(i) == searchNode)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Expanded composite: it collapses with its whole subtree. Collapsed composite: it
        /// expands, and the sibling branch opened last at the same level closes first. Leaf: it is
        /// reported as selected.
        /// </summary>
        private void OnNodeClick(int position)
        {
            var node = GetNode(position - HeadersCount);

            if (node is Composite composite)
            {
                var realPosition = position;

                var isExpanding = false;

                if (composite.Expanded)
                {
                    Collapse(position, composite);
                    lastExpanded = null;
                }
                else
                {
                    isExpanding = true;

                    // Opening a child of the last expanded composite keeps that parent open;
                    // otherwise the last opened branch is traced up to the clicked composite's
                    // level and closed there.
                    if (lastExpanded != null && lastExpanded != composite && lastExpanded != composite.Parent)
                    {
                        var needCollapse = GetParentAtLevel(lastExpanded, composite.Level);
                        if (needCollapse != composite)
                        {
                            var parentIndex = GetIndexForNode(needCollapse);
                            // Thrown when the branch to close is not among the visible rows.
                            if (parentIndex == -1)
                                throw new Exception("Error in logic");

                            var parentPosition = HeadersCount + parentIndex;

                            var collapsedRows = Collapse(parentPosition, needCollapse);
                            // The removed rows lay above the clicked row, so its position moves
                            // up. Example: closing a branch at 3 with four visible children moves
                            // a click at 10 to 6.
                            if (position > parentPosition)
                            {
                                realPosition = position - collapsedRows;
                            }
                        }
                    }

                    Expand(realPosition, composite);

                    lastExpanded = composite;
                }

                if (isExpanding)
                {
                    if (RecyclerView?.GetLayoutManager() is LinearLayoutManager linearLayoutManager)
                    {
                        var firstVisible = linearLayoutManager.FindFirstVisibleItemPosition();
                        var lastVisible = linearLayoutManager.FindLastVisibleItemPosition();

                        // Scrolls when the opened row is above the viewport, or when it is among
                        // the bottom two visible rows and its new children would be hidden.
                        if (realPosition < firstVisible)
                        {
                            scroller.TargetPosition = realPosition;
                            linearLayoutManager.StartSmoothScroll(scroller);
                        }
                        else if (lastVisible - realPosition < 2)
                        {
                            scroller.TargetPosition = Math.Min(realPosition, ItemCount - 1);
                            linearLayoutManager.StartSmoothScroll(scroller);
                        }
                    }
                }
            }
            else
            {
                OnNoteSelected(node);
            }
        }

        /// <summary>
        /// SnapToStart brings the target row to the top of the list, so the newly shown children
        /// appear below it.
        /// </summary>
        private class CustomScroller : LinearSmoothScroller
        {
            public CustomScroller(Android.Content.Context context) : base(context)
            {
            }

            protected override int VerticalSnapPreference => SnapToStart;
        }

    }
}
