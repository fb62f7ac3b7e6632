/*
 * Shows an editable list of document members as rows in a RecyclerView, with an add button
 * beneath. Each top-level member may carry nested trustees, which appear as separate rows just
 * before it. The outer view owns the member list and exposes it to a private adapter through
 * IDataSouce, so every row index the adapter uses is a flat position in the order GetLinearMembers
 * produces. Row gestures pass from the swipe container to the view holder, then to the adapter,
 * then back to the outer view, which updates the list, tracks the single row whose delete button
 * is open and raises its public events. Drag reordering goes through the IDragAdapter methods,
 * which keep trustees within their principal and move top-level members together with their
 * trustees.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using PhoneBook.Droid.Utility;
using ItemTouchHelper = AndroidX.RecyclerView.Widget.ItemTouchHelper;

namespace PhoneBook.Droid
{
    public class ResolutionDestinationView : BaseViewGroup, ResolutionDestinationView.IDataSouce, IDragAdapter
    {
        /// <summary>
        /// Raised after a drag step has changed the order of the top-level members or of one
        /// principal's trustees.
        /// </summary>
        public event EventHandler MemberMoved;
        public event EventHandler<MemberModel> MemberEditClicked;
        /// <summary>
        /// Carries the flat position the member had before removal, together with the removed
        /// model.
        /// </summary>
        public event EventHandler<(int memberIndex, MemberModel member)> MemberRemoved;
        /// <summary>
        /// Only reports the tap; the view adds nothing itself, and members arrive through the
        /// public add and insert methods.
        /// </summary>
        public event EventHandler AddClicked;

        private MembersAdapter adapter;
        private RecyclerView recyclerView;
        private Button addBtn;
        private ItemTouchHelper itemTouchHelper;

        /// <summary>
        /// Top-level members only. Trustees live in each member's Trustees collection, so there are
        /// more rows than entries here whenever any member has trustees.
        /// </summary>
        private readonly List<MemberModel> members = new();
        /// <summary>
        /// Applied to every row at bind time; when true, both the deadline and the control sticker
        /// are hidden.
        /// </summary>
        private bool hideExecDate;
        /// <summary>
        /// Flat position of the row whose swipe delete button is left open, or null when none is.
        /// Structural changes reset it because they shift positions.
        /// </summary>
        private int? swipedItemPosition;

        public ResolutionDestinationView(Context context) : base(context)
        {

        }

        public ResolutionDestinationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ResolutionDestinationView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ResolutionDestinationView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Used by the Xamarin.Android runtime to wrap an existing Java peer of this view.
        /// </summary>
        protected ResolutionDestinationView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// True when there is at least one top-level member; trustees are not counted separately
        /// because they only exist inside a member.
        /// </summary>
        public bool HasExecutors => members.Any();

        /// <summary>
        /// Builds the child views once: the list first, then the add button, which matches the
        /// order MeasureAndLayout stacks them in.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            adapter = new MembersAdapter();
            adapter.SetDataSource(this);

            // WrapContent height lets the list measure to the full height of its rows, and
            // MeasureAndLayout then adds that height to this view's own height.
            recyclerView = new RecyclerView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
            };
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            AddView(recyclerView);

            // Attaching the touch helper enables drag gestures on the list rows; the reordering
            // itself is done in the IDragAdapter methods of this class.
            var callback = new DragByLongClickCallback();
            itemTouchHelper = new ItemTouchHelper(callback);
            itemTouchHelper.AttachToRecyclerView(recyclerView);

            addBtn = new Button(Context);

            // Zeroing both the TextView and the View minimum sizes and dropping font padding makes
            // the button only as large as its icon and text.
            addBtn.SetMinWidth(0);
            addBtn.SetMinimumWidth(0);
            addBtn.SetMinHeight(0);
            addBtn.SetMinimumHeight(0);
            addBtn.SetIncludeFontPadding(false);
            addBtn.SetAllCaps(false);
            addBtn.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            addBtn.SetTextSize(ComplexUnitType.Sp, 15);
            addBtn.SetTextColor(GetColor(Resource.Color.color_secondary));
            addBtn.SetBackgroundResource(Android.Resource.Color.Transparent);

            // The handler only raises AddClicked.
            addBtn.Click += (a, b) =>
            {
                AddClicked?.Invoke(this, EventArgs.Empty);
            };
            AddView(addBtn);
        }

        /// <summary>
        /// Called in two passes. With needLayout false it measures children and returns the size;
        /// with needLayout true it positions them using the sizes measured before, so the height
        /// arithmetic must match in both passes. Example: a 300 px list, an 8 px margin and a 40 px
        /// button give 300 + 8 + 40 + 8 = 356 px.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;

            int height = 0;

            if (needLayout)
            {
                // The list starts at the top-left and spans the width it was given in the measure
                // pass.
                ViewUtil.Layout(recyclerView, 0, height);
            }
            else
            {
                ViewUtil.Measure(recyclerView, width);
            }
            height += recyclerView.MeasuredHeight;

            // The same margin separates the list from the button and is added again below the
            // button.
            int margin = GetDimensionInt(Resource.Dimension.offset_s);
            height += margin;

            // Until SetAddBtnTitle has given the button text, it takes no space and is not
            // positioned.
            if (!string.IsNullOrEmpty(addBtn.Text))
            {
                if (needLayout)
                {
                    // Right-aligned, so its right edge sits InnerOffsetHorizontal in from this
                    // view's right edge.
                    ViewUtil.Layout(addBtn,
                        width - InnerOffsetHorizontal - addBtn.MeasuredWidth,
                        height);
                }
                else
                {
                    ViewUtil.Measure(addBtn);
                }
                height += addBtn.MeasuredHeight + margin;
            }

            return new Size(width, height);
        }

        /// <summary>
        /// Sets the button text with a plus icon tinted in the same secondary color as the text;
        /// before this runs, MeasureAndLayout leaves the button out.
        /// </summary>
        public void SetAddBtnTitle(string btnTitle)
        {
            var drawable = ViewUtil.GetColoredDrawable(Resource.Drawable.plus_20, GetColor(Resource.Color.color_secondary));
            addBtn.TextFormatted = ViewUtil.GetTextFormattedWithIcon(btnTitle, drawable, true);
        }

        /// <summary>
        /// Replaces the whole list. The model references are copied into the internal list, but
        /// later trustee inserts and removals here change the Trustees collections of those same
        /// models.
        /// </summary>
        public void SetMembers(IEnumerable<MemberModel> members)
        {
            // Positions from before the replacement no longer apply, so any open delete button is
            // forgotten.
            swipedItemPosition = null;
            this.members.Clear();
            this.members.AddRange(members);
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// memberIndex is a flat position. A member that is not placed under a listed principal is
        /// inserted into the top-level list at that same index.
        /// </summary>
        public void InsertMember(int memberIndex, MemberModel member)
        {
            swipedItemPosition = null;

            // A trustee that has a principal is inserted into its principal's Trustees collection;
            // memberIndex is a flat position, and the principal's trustees sit just before it.
            if (member.IsTrustee && member.HasPrincipal && TryGetMemberPosition(member.Principal, out var principalPosition))
            {
                // Example: the principal sits at flat position 6 with 3 trustees at 3 to 5, so
                // memberIndex 4 gives 4 - (6 - 3) = 1, the second slot in Trustees.
                member.Principal.Trustees.Insert(memberIndex - (principalPosition - member.Principal.Trustees.Count), member);
            }
            else
            {
                // Also reached for a trustee whose principal is not shown here; that trustee then
                // becomes a top-level row.
                members.Insert(memberIndex, member);
            }
            adapter.NotifyDataSetChanged();
        }

        public void AddMember(MemberModel member)
        {
            AddMember(member, out _);
        }

        /// <summary>
        /// The out position is the flat position of the appended member. The member is last in flat
        /// order because its own trustees are yielded before it.
        /// </summary>
        public void AddMember(MemberModel member, out int position)
        {
            members.Add(member);
            position = GetTotalMemberCount() - 1;
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Redraws one row after its model changed in place; position must be a flat position.
        /// </summary>
        public void OnMemberUpdated(int position)
        {
            adapter.NotifyItemChanged(position);
        }

        /// <summary>
        /// Removes the row at a flat position. Removing a top-level member also drops its trustees
        /// from view, because they are stored inside it.
        /// </summary>
        public void RemoveMember(int position)
        {
            swipedItemPosition = null;

            var member = GetMember(position);
            if (member.IsTrustee && member.HasPrincipal)
            {
                // Trustees are removed from their principal's collection rather than from the
                // top-level list, where they never appear.
                member.Principal.Trustees.Remove(member);
            }
            else
            {
                members.Remove(member);
            }
            adapter.NotifyDataSetChanged();
        }

        public void Clear()
        {
            swipedItemPosition = null;
            members.Clear();
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Only the exec-date flag is stored; every row is rebound so the change shows on screen.
        /// </summary>
        public void SetPermissions(bool hideExecDate)
        {
            this.hideExecDate = hideExecDate;
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Yields the top-level members lazily; changing the list while a caller is still
        /// enumerating makes the enumerator throw.
        /// </summary>
        public IEnumerable<MemberModel> GetMembers()
        {
            foreach (var member in members)
            {
                yield return member;
            }
        }

        /// <summary>
        /// Defines the flat order behind every position in this view: each member's trustees in
        /// collection order, then the member. Example: A with no trustees and B with trustee b1
        /// give A, b1, B at positions 0, 1, 2. Only one level of trustees is expanded.
        /// </summary>
        public IEnumerable<MemberModel> GetLinearMembers()
        {
            foreach (var member in members)
            {
                foreach (var trustee in member.Trustees)
                {
                    yield return trustee;
                }
                yield return member;
            }
        }

        /// <summary>
        /// Linear scan of the flat order. Returns false with position -1 when the member is not
        /// shown, including after it has been removed.
        /// </summary>
        public bool TryGetMemberPosition(MemberModel member, out int position)
        {
            var linearMembers = GetLinearMembers().ToList();
            position = linearMembers.IndexOf(member);
            return position >= 0;
        }

        /// <summary>
        /// Keeps at most one responsible member across the rows: every other flat member with
        /// IsResp set is cleared, trustees included, and then all rows are rebound.
        /// </summary>
        public void UnmarkRespMember(MemberModel exceptMember)
        {
            foreach (var member in GetLinearMembers())
            {
                if (member != exceptMember && member.IsResp)
                {
                    member.IsResp = false;
                }
            }
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// userNumber is a flat position. The error text appears under that row on the next bind,
        /// and an out-of-range number makes ElementAt throw.
        /// </summary>
        public void ShowUserErrors(int userNumber, string error)
        {
            GetMember(userNumber).Error = error;
            adapter.NotifyDataSetChanged();
        }

        public void ClearUsersErrors()
        {
            // The sequence is materialized first, then each Error is set to null, which hides
            // every error view when the rows are rebound.
            GetLinearMembers().ToList().ForEach(member => member.Error = null);
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Closes the open delete button, if any. A visible row is animated closed. A row that is
        /// off screen or not yet laid out is rebound instead, and because the field is already null
        /// by then, OnBindViewHolder hides its right item.
        /// </summary>
        private void ClearSwipedItemPosition()
        {
            if (!swipedItemPosition.HasValue)
            {
                return;
            }

            var oldItemPosition = swipedItemPosition.Value;
            swipedItemPosition = null;

            if (GetViewHolder(oldItemPosition) is MemberViewHolder oldItemViewHolder)
            {
                oldItemViewHolder.HideRightItemAnimated();
            }
            else
            {
                // The payload string only marks this as a partial change; the adapter overrides
                // only the two-argument bind, so the row is still fully rebound.
                adapter.NotifyItemChanged(oldItemPosition, Boolean.FalseString);
            }
        }

        private RecyclerView.ViewHolder GetViewHolder(int position)
        {
            // Returns null when no holder is currently bound at that adapter position, and callers
            // treat that as the row not being visible.
            return recyclerView.FindViewHolderForAdapterPosition(position);
        }

        private MemberModel GetMember(int position)
        {
            // Walks the flat order on every call, so lookups cost time linear in the row count;
            // ElementAt throws for a position outside 0 to count - 1.
            return GetLinearMembers().ElementAt(position);
        }

        /// <summary>
        /// Counts rows as each top-level member plus its trustees. Example: A with none and B with
        /// two trustees give 1 + (1 + 2) = 4.
        /// </summary>
        private int GetTotalMemberCount()
        {
            var count = 0;
            foreach (var member in members)
            {
                count += 1 + member.Trustees.Count;
            }
            return count;
        }

        /// <summary>
        /// These explicit members give the adapter its view of this list; the inherited
        /// InnerOffsetHorizontal member satisfies the interface's remaining property.
        /// </summary>
        int IDataSouce.ItemCount => GetTotalMemberCount();
        bool IDataSouce.HideExecDate => hideExecDate;
        int? IDataSouce.SwipedItemPosition => swipedItemPosition;

        MemberModel IDataSouce.GetMember(int position)
        {
            return GetMember(position);
        }

        void IDataSouce.OnEdit(MemberModel member)
        {
            MemberEditClicked?.Invoke(this, member);
        }

        /// <summary>
        /// Runs when a row's delete button is activated. If that row is the open one, the field is
        /// simply cleared because the row is about to go; any other open row is closed first. The
        /// event carries the position found before removal.
        /// </summary>
        void IDataSouce.OnRemove(MemberModel member)
        {
            if (TryGetMemberPosition(member, out var position))
            {
                if (swipedItemPosition.HasValue)
                {
                    if (swipedItemPosition.Value == position)
                    {
                        swipedItemPosition = null;
                    }
                    else
                    {
                        ClearSwipedItemPosition();
                    }
                }

                RemoveMember(position);
                MemberRemoved?.Invoke(this, (position, member));
            }
        }

        void IDataSouce.OnSwipeStarted(MemberModel member)
        {
            // Starting a swipe on one row closes a delete button left open on a different row, so
            // at most one stays open; swiping the open row again leaves it alone.
            if (TryGetMemberPosition(member, out var position) && swipedItemPosition.HasValue && swipedItemPosition.Value != position)
            {
                ClearSwipedItemPosition();
            }
        }

        /// <summary>
        /// Records the row as open only if its delete button ended up visible. If the member is not
        /// found or its row is not on screen, the field keeps its old value.
        /// </summary>
        void IDataSouce.OnSwipeEnded(MemberModel member)
        {
            if (TryGetMemberPosition(member, out var position))
            {
                if (GetViewHolder(position) is MemberViewHolder viewHolder)
                {
                    if (viewHolder.GetRightItemMode() == SwipeButtonContainer<MemberView>.ItemMode.Visible)
                    {
                        swipedItemPosition = position;
                    }
                    else
                    {
                        swipedItemPosition = null;
                    }
                }
            }
        }

        /// <summary>
        /// Any open delete button is closed before a drag can begin. A trustee under a principal
        /// may move only when it has at least one sibling to trade places with; every other row
        /// follows the model's CanDrag flag.
        /// </summary>
        bool IDragAdapter.IsDragEnabled(int position)
        {
            ClearSwipedItemPosition();

            if (swipedItemPosition.HasValue && swipedItemPosition.Value == position)
            {
                return false;
            }

            var item = GetMember(position);
            if (item.IsTrustee && item.HasPrincipal)
            {
                return item.Principal.Trustees.Count > 1;
            }
            return item.CanDrag;
        }

        /// <summary>
        /// Called for each drag step with flat positions, and returns whether the move was applied.
        /// Trustees are reordered only within their principal's Trustees. A top-level member moves
        /// only onto another top-level row and takes its trustees along. Any other target is
        /// refused with false.
        /// </summary>
        bool IDragAdapter.OnItemMove(int fromPosition, int toPosition)
        {
            var fromModel = GetMember(fromPosition);
            if (fromModel.IsTrustee)
            {
                if (!fromModel.HasPrincipal)
                {
                    return false;
                }
                if (TryGetMemberPosition(fromModel.Principal, out var principalPosition))
                {
                    // offset is the flat position of the principal's first trustee, which turns
                    // flat positions into indexes in Trustees. Example: a principal at 6 with
                    // trustees t0, t1, t2 at 3 to 5 gives offset 3, so a drag from 5 to 3 becomes
                    // from 2, to 0.
                    var offset = principalPosition - fromModel.Principal.Trustees.Count;
                    var from = fromPosition - offset;
                    var to = toPosition - offset;
                    var trustees = fromModel.Principal.Trustees;
                    // Refuses moves that would take the trustee outside its principal's block.
                    if (from < 0 || from >= trustees.Count || to < 0 || to >= trustees.Count)
                    {
                        return false;
                    }
                    // The item is inserted before the original is removed. Moving up, the copy
                    // lands at to and the original has shifted to from + 1; moving down, the copy
                    // goes after to and the original is still at from. Example: t0, t1, t2 with
                    // from 2 and to 0 become t2, t0, t1, t2, then t2, t0, t1.
                    if (fromPosition > toPosition)
                    {
                        trustees.Insert(to, trustees[from]);
                        trustees.RemoveAt(from + 1);
                    }
                    else
                    {
                        trustees.Insert(to + 1, trustees[from]);
                        trustees.RemoveAt(from);
                    }

                    // Only the single row moves on screen; the rows are rebound when the
                    // interaction ends.
                    adapter.NotifyItemMoved(fromPosition, toPosition);
                    MemberMoved?.Invoke(this, EventArgs.Empty);
                    return true;
                }
            }
            else
            {
                // Dropping a top-level member over a trustee row is refused, because that would
                // split another member's block.
                var toModel = GetMember(toPosition);
                if (!toModel.IsTrustee)
                {
                    // from and to are indexes in the top-level list, which differ from the flat
                    // positions whenever trustees come earlier.
                    var from = members.IndexOf(fromModel);
                    var to = members.IndexOf(toModel);
                    if (fromPosition > toPosition)
                    {
                        // Uses the same insert-then-remove step as the trustee case, applied to
                        // the top-level list.
                        members.Insert(to, members[from]);
                        members.RemoveAt(from + 1);
                        // The member's rows form a block of its trustees followed by the member.
                        // Moving up, the block's last row is moved to the start of the target
                        // member's block once per row, which carries the whole block over in its
                        // original order. Example: A, b1, B with B dragged from 2 onto A at 0
                        // takes two moves from 2 to 0, giving B, A, b1 and then b1, B, A.
                        for (int i = 0; i < fromModel.Trustees.Count + 1; i++)
                        {
                            adapter.NotifyItemMoved(fromPosition, toPosition - toModel.Trustees.Count);
                        }
                    }
                    else
                    {
                        members.Insert(to + 1, members[from]);
                        members.RemoveAt(from);
                        // Moving down, the block's first row is moved to the target row once per
                        // row of the block, which again keeps the block's order.
                        for (int i = 0; i < fromModel.Trustees.Count + 1; i++)
                        {
                            adapter.NotifyItemMoved(fromPosition - fromModel.Trustees.Count, toPosition);
                        }
                    }
                    MemberMoved?.Invoke(this, EventArgs.Empty);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Drag steps only notify moves, so moved rows keep bind-time data such as the last-row
        /// separator flag. A full rebind after the gesture brings them in line with the new order.
        /// </summary>
        void IDragAdapter.OnInteractionEnded()
        {
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Holds no list of its own: counts, bindings and all row events are delegated to the data
        /// source. It reaches the source through a weak reference, so the adapter does not keep the
        /// outer view alive. Once the source is gone, it reports zero rows and ignores events.
        /// </summary>
        private class MembersAdapter : RecyclerView.Adapter, IDragAdapter
        {
            private WeakReference<IDataSouce> dataSourceWeakRef;

            public MembersAdapter()
            {
            }

            public override int ItemCount
            {
                get
                {
                    if (TryGetDataSource(out var dataSource))
                    {
                        return dataSource.ItemCount;
                    }
                    return 0;
                }
            }

            /// <summary>
            /// Each holder is subscribed once, at creation. The handlers look up the data source
            /// per event, so recycled holders need no new subscriptions.
            /// </summary>
            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var viewHolder = new MemberViewHolder(parent.Context);
                viewHolder.EditClick += MemberVH_EditClick;
                viewHolder.SwipeStarted += MemberVH_SwipeStarted;
                viewHolder.SwipeEnded += MemberVH_SwipeEnded;
                viewHolder.Removed += MemberVH_Removed;
                return viewHolder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var viewHolder = holder as MemberViewHolder;
                if (TryGetDataSource(out var dataSource))
                {
                    viewHolder.SetInnerOffsetHorizontal(dataSource.InnerOffsetHorizontal);
                    // The last-row flag hides the separator under the final row.
                    viewHolder.SetData(dataSource.GetMember(position), dataSource.HideExecDate, position == dataSource.ItemCount - 1);
                    // Only the row at the recorded open position is shown with its delete button
                    // out. Every other row is closed, which also resets recycled holders.
                    if (dataSource.SwipedItemPosition is int swipedItemPosition && swipedItemPosition == position)
                    {
                        viewHolder.ShowRightItem();
                    }
                    else
                    {
                        viewHolder.HideRightItem();
                    }
                }
            }

            public void SetDataSource(IDataSouce dataSource)
            {
                // A null source clears the reference, and every later call then behaves as if the
                // source were gone.
                dataSourceWeakRef = dataSource == null ? null : new WeakReference<IDataSouce>(dataSource);
            }

            private bool TryGetDataSource(out IDataSouce dataSource)
            {
                if (dataSourceWeakRef == null)
                {
                    dataSource = default;
                    return false;
                }

                // False once the target has been collected.
                return dataSourceWeakRef.TryGetTarget(out dataSource);
            }

            private void MemberVH_EditClick(object sender, MemberModel member)
            {
                if (TryGetDataSource(out var dataSource))
                {
                    dataSource.OnEdit(member);
                }
            }

            private void MemberVH_SwipeStarted(object sender, MemberModel member)
            {
                if (TryGetDataSource(out var dataSource))
                {
                    dataSource.OnSwipeStarted(member);
                }
            }

            private void MemberVH_SwipeEnded(object sender, MemberModel member)
            {
                if (TryGetDataSource(out var dataSource))
                {
                    dataSource.OnSwipeEnded(member);
                }
            }

            private void MemberVH_Removed(object sender, MemberModel member)
            {
                if (TryGetDataSource(out var dataSource))
                {
                    dataSource.OnRemove(member);
                }
            }

            /// <summary>
            /// Each drag query is forwarded to the source, and the answer is false when the source
            /// is gone.
            /// </summary>
            bool IDragAdapter.OnItemMove(int fromPosition, int toPosition)
            {
                return TryGetDataSource(out var dataSource) && dataSource.OnItemMove(fromPosition, toPosition);
            }

            bool IDragAdapter.IsDragEnabled(int position)
            {
                return TryGetDataSource(out var dataSource) && dataSource.IsDragEnabled(position);
            }

            void IDragAdapter.OnInteractionEnded()
            {
                if (TryGetDataSource(out var dataSource))
                {
                    dataSource.OnInteractionEnded();
                }
            }
        }

        /// <summary>
        /// Content of one row: a title line with an optional group icon and sign stickers, a bottom
        /// line with the deadline and the control and responsible stickers, an edit button at the
        /// right, an optional error text and a bottom separator.
        /// </summary>
        private class MemberView : BaseViewGroup
        {
            public event EventHandler EditClick;

            private ImageView groupIconView;
            private TextView titleView;
            private TextView isAssignTextView;
            private TextView isAssignEdsTextView;
            private TextView dateView;
            private TextView controlSticker;
            private TextView respSticker;
            private ImageButton editButton;
            private TextView errorView;
            private ImageView separator;

            public MemberView(Context context) : base(context)
            {
            }

            public MemberView(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public MemberView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
            {
            }

            public MemberView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
            {
            }

            protected MemberView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Turned off for the last row.
            /// </summary>
            public bool SeparatorVisible
            {
                get => ViewUtil.IsVisible(separator);
                set => ViewUtil.SetVisibility(separator, value);
            }

            protected override void Initialize()
            {
                base.Initialize();

                // Used as the edit button's padding on every side, which enlarges its touch area
                // around the icon.
                var iconSize = GetDimensionInt(Resource.Dimension.icon_22);

                groupIconView = new ImageView(Context);
                groupIconView.SetImageResource(Resource.Drawable.user_group_16);
                AddView(groupIconView);

                titleView = new TextView(Context);
                // Tapping the name does the same as tapping the edit button.
                titleView.Clickable = true;
                titleView.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                titleView.SetIncludeFontPadding(false);
                titleView.SetSingleLine(true);
                titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
                titleView.SetTextSize(ComplexUnitType.Sp, 17);
                titleView.SetTextColor(GetColor(Resource.Color.color_font_data));
                titleView.Click += (a, b) =>
                {
                    FireEditMemberEvent();
                };
                AddView(titleView);

                // The sticker text and colors are fixed at creation; SetData only toggles
                // visibility.
                isAssignTextView = CreateSticker(StikerType.Assign);
                AddView(isAssignTextView);

                isAssignEdsTextView = CreateSticker(StikerType.AssignEds);
                AddView(isAssignEdsTextView);

                dateView = new TextView(Context);
                dateView.SetIncludeFontPadding(false);
                dateView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                dateView.SetTextSize(ComplexUnitType.Sp, 14);
                dateView.SetTextColor(GetColor(Resource.Color.color_secondary));
                AddView(dateView);

                controlSticker = new TextView(Context);
                StickerHelper.SetControlStickerStyle(controlSticker);
                AddView(controlSticker);

                respSticker = new TextView(Context);
                StickerHelper.SetResponsibleStickerStyle(respSticker);
                AddView(respSticker);

                editButton = new ImageButton(Context) { Background = null };
                editButton.SetImageResource(Resource.Drawable.ic_24__notes);
                editButton.SetPadding(iconSize, iconSize, iconSize, iconSize);
                editButton.Click += (s, a) =>
                {
                    FireEditMemberEvent();
                };
                AddView(editButton);

                // Starts gone so rows without an error reserve no space for it.
                errorView = UIFactory.CreateFieldError(Context);
                ViewUtil.MakeGone(errorView);
                AddView(errorView);

                separator = new ImageView(Context);
                separator.SetImageResource(Resource.Drawable.divider_light);
                AddView(separator);
            }

            /// <summary>
            /// Uses the same two-pass scheme as the outer view. The base height always includes
            /// both the title and date lines with their offsets, even when the bottom line is
            /// hidden, in which case the title is centered vertically; error text and its margins
            /// are added below.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                var titleVerticalOffset = GetDimensionInt(Resource.Dimension.offset_xl);
                var loupeLeftOffset = GetDimensionInt(Resource.Dimension.offset_s);
                var stickerHorizontalSpacing = GetDimensionInt(Resource.Dimension.offset_14);
                var titleDateOffset = GetDimensionInt(Resource.Dimension.offset_3xl);
                var errorVerticalOffset = DpToPxInt(3);
                var errorMargin = DpToPxInt(8);

                int viewWidth = size.Width;
                int viewHorizontalMargin = InnerOffsetHorizontal * 2;
                int availableWidth = viewWidth - viewHorizontalMargin;

                int leftBound = InnerOffsetHorizontal;

                if (!needLayout)
                {
                    ViewUtil.Measure(editButton);
                }
                // Reserves room on the right for the edit button. Its right padding is subtracted
                // because the button is laid out with that padding extending past the inner
                // offset.
                int loupeWidth = InnerOffsetHorizontal + loupeLeftOffset + editButton.MeasuredWidth - editButton.PaddingRight;

                if (!needLayout)
                {
                    ViewUtil.Measure(isAssignTextView);
                    ViewUtil.Measure(isAssignEdsTextView);
                }
                // Each visible sign sticker reserves its width plus a 3dp gap beside the title.
                int rightStickersWidth = 0;
                if (ViewUtil.IsVisible(isAssignTextView))
                {
                    rightStickersWidth += isAssignTextView.MeasuredWidth + errorVerticalOffset;
                }
                if (ViewUtil.IsVisible(isAssignEdsTextView))
                {
                    rightStickersWidth += isAssignEdsTextView.MeasuredWidth + errorVerticalOffset;
                }
                // Example in pixels: width 400, inner offset 16, loupe 72 and two 33 px stickers
                // each with a 6 px gap leave 400 - 16 - 72 - 78 = 234 for the title.
                int titleViewMaxWidth = viewWidth - leftBound - loupeWidth - rightStickersWidth;
                int titleLineHeight = titleView.LineHeight;
                int dateLineHeight = dateView.LineHeight;

                // Fixed height: top and bottom offsets, one title line, the gap, and one date
                // line, all taken from line heights rather than measured text.
                int height = titleVerticalOffset * 2
                    + titleLineHeight
                    + titleDateOffset
                    + dateLineHeight;

                bool showDate = ViewUtil.IsVisible(dateView);
                bool showControlSticker = ViewUtil.IsVisible(controlSticker);
                bool showRespSticker = ViewUtil.IsVisible(respSticker);
                bool showBottomLine = showDate || showControlSticker || showRespSticker;

                int titleLeftBound = leftBound;
                // Without a bottom line the title is centered in the fixed height; otherwise it
                // sits at the top offset.
                int titleTopBound = showBottomLine ? titleVerticalOffset : (height - titleView.MeasuredHeight) / 2;
                if (needLayout)
                {
                    if (ViewUtil.IsVisible(groupIconView))
                    {
                        // The icon is centered on the title's measured height and pushes the title
                        // right by the icon width plus an offset_s gap.
                        ViewUtil.Layout(groupIconView, titleLeftBound, titleTopBound + (titleView.MeasuredHeight - groupIconView.MeasuredHeight) / 2);
                        titleLeftBound += groupIconView.MeasuredWidth + loupeLeftOffset;
                    }
                    ViewUtil.Layout(titleView, titleLeftBound, titleTopBound);
                    // titleLeftBound now marks the title's right edge, where the sign stickers
                    // follow.
                    titleLeftBound += titleView.MeasuredWidth;
                }
                else
                {
                    // In the measure pass the title is capped at the space left after the icon. A
                    // longer name has its measured width forced down, and the single-line title
                    // then ends with an ellipsis.
                    var titleMaxWidth = titleViewMaxWidth;
                    if (ViewUtil.IsVisible(groupIconView))
                    {
                        ViewUtil.Measure(groupIconView);
                        titleMaxWidth -= groupIconView.MeasuredWidth + loupeLeftOffset;
                    }
                    ViewUtil.Measure(titleView);
                    if (titleView.MeasuredWidth > titleMaxWidth)
                    {
                        ViewUtil.SetMeasuredSize(titleView, titleMaxWidth, titleView.MeasuredHeight);
                    }
                    // The bottom stickers are measured here so their widths are known when they
                    // are summed below.
                    if (showControlSticker)
                    {
                        ViewUtil.Measure(controlSticker);
                    }
                    if (showRespSticker)
                    {
                        ViewUtil.Measure(respSticker);
                    }
                }
                if (needLayout)
                {
                    if (ViewUtil.IsVisible(isAssignTextView))
                    {
                        titleLeftBound += errorVerticalOffset;
                        ViewUtil.Layout(isAssignTextView, titleLeftBound, titleTopBound + (titleView.MeasuredHeight - isAssignTextView.MeasuredHeight) / 2);
                        titleLeftBound += isAssignTextView.MeasuredWidth;
                    }
                    if (ViewUtil.IsVisible(isAssignEdsTextView))
                    {
                        titleLeftBound += errorVerticalOffset;
                        ViewUtil.Layout(isAssignEdsTextView, titleLeftBound, titleTopBound + (titleView.MeasuredHeight - isAssignTextView.MeasuredHeight) / 2);
                        titleLeftBound += isAssignEdsTextView.MeasuredWidth;
                    }
                }

                // Bottom line, left to right: date, control sticker, responsible sticker, each
                // vertically centered on the date line height.
                if (showBottomLine)
                {
                    var bottomOffsetTop = titleVerticalOffset + titleLineHeight + titleDateOffset;

                    int stickersWidth = 0;
                    if (showControlSticker)
                    {
                        stickersWidth += controlSticker.MeasuredWidth + stickerHorizontalSpacing;
                    }
                    if (showRespSticker)
                    {
                        stickersWidth += respSticker.MeasuredWidth + stickerHorizontalSpacing;
                    }

                    if (!needLayout)
                    {
                        // The date gets the title's width limit minus the stickers after it, and
                        // is remeasured at that width only when it is too wide.
                        var dateMaxWidth = titleViewMaxWidth - stickersWidth;
                        ViewUtil.Measure(dateView);
                        if (dateView.MeasuredWidth > dateMaxWidth)
                        {
                            ViewUtil.Measure(dateView, dateMaxWidth);
                        }
                    }

                    int bottomLeftBound = leftBound;
                    if (showDate)
                    {
                        if (needLayout)
                        {
                            ViewUtil.Layout(dateView, bottomLeftBound, bottomOffsetTop + (dateLineHeight - dateView.MeasuredHeight) / 2);
                        }
                        // Each shown item moves the next one right by its width plus offset_14.
                        bottomLeftBound += dateView.MeasuredWidth + stickerHorizontalSpacing;
                    }

                    if (showControlSticker)
                    {
                        if (needLayout)
                        {
                            ViewUtil.Layout(controlSticker, bottomLeftBound, bottomOffsetTop + (dateLineHeight - controlSticker.MeasuredHeight) / 2);
                        }
                        bottomLeftBound += controlSticker.MeasuredWidth + stickerHorizontalSpacing;
                    }

                    if (showRespSticker)
                    {
                        if (needLayout)
                        {
                            ViewUtil.Layout(respSticker, bottomLeftBound, bottomOffsetTop + (dateLineHeight - respSticker.MeasuredHeight) / 2);
                        }
                    }

                    bottomOffsetTop += dateLineHeight + titleVerticalOffset;
                }

                if (needLayout)
                {
                    // Vertically centered on the fixed base height, ignoring any error text below
                    // it.
                    ViewUtil.Layout(editButton, viewWidth - InnerOffsetHorizontal - editButton.MeasuredWidth + editButton.PaddingRight, (height - editButton.MeasuredHeight) / 2);
                }

                // An error adds errorMargin above and below its text, which makes the row taller.
                if (ViewUtil.IsVisible(errorView))
                {
                    height += errorMargin;
                    if (needLayout)
                    {
                        ViewUtil.Layout(errorView, InnerOffsetHorizontal, height);
                    }
                    else
                    {
                        ViewUtil.Measure(errorView, availableWidth);
                    }
                    height += errorView.MeasuredHeight + errorMargin;
                }

                if (needLayout)
                {
                    // Drawn along the bottom edge of the row, starting at the inner offset.
                    ViewUtil.Layout(separator, InnerOffsetHorizontal, height - separator.MeasuredHeight);
                }
                else
                {
                    ViewUtil.Measure(separator, availableWidth);
                }

                return new Size(viewWidth, height);
            }

            /// <summary>
            /// Row content is refreshed on every bind, so each visibility is set explicitly to undo
            /// whatever a recycled row showed before.
            /// </summary>
            public void SetData(MemberModel member, bool hideExecDate)
            {
                // The group icon is shown only when the member's User is a JoinAgreementGroup.
                ViewUtil.SetVisibility(groupIconView, member.User is JoinAgreementGroup);

                var title = new Android.Text.SpannableStringBuilder();

                if (member.IsTrustee)
                {
                    // Trustees get a fixed prefix in the regular font before the bold name; the
                    // exclusive span keeps the name from inheriting that font.
                    title.Append("Дов. лицо ", new CustomTypefaceSpan(Font.Regular), Android.Text.SpanTypes.ExclusiveExclusive);
                }

                // Falls back from ShortName to Name, and to an empty title when the user is null
                // or both names are.
                title.Append(member.User?.ShortName ?? member.User?.Name ?? string.Empty);
                titleView.TextFormatted = title;

                dateView.Text = member.GetDeadlineText();

                // hideExecDate hides both the date and the control sticker; the responsible and
                // sign stickers do not depend on it.
                ViewUtil.SetVisibility(dateView, !hideExecDate);
                ViewUtil.SetVisibility(controlSticker, !hideExecDate && member.IsControl);
                ViewUtil.SetVisibility(respSticker, member.IsResp);

                ViewUtil.SetVisibility(isAssignTextView, member.IsAssign);
                ViewUtil.SetVisibility(isAssignEdsTextView, member.IsAssignEds);

                var error = member.Error;
                errorView.Text = error;
                // A null or empty error hides the view, so clearing errors also removes the error
                // margins from the row height.
                ViewUtil.SetVisibility(errorView, !string.IsNullOrEmpty(error));
            }

            private void FireEditMemberEvent()
            {
                EditClick?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Any value other than the two known types yields an empty, hidden sticker.
            /// </summary>
            private TextView CreateSticker(StikerType stikerType)
            {
                var margin = DpToPxInt(3);
                var stickerView = new TextView(Context);
                stickerView.SetTypeface(MonoFont.Semibold, TypefaceStyle.Normal);
                stickerView.SetTextSize(ComplexUnitType.Sp, 11.5f);
                stickerView.SetPadding(margin, margin, margin, margin);
                stickerView.SetTextColor(GetColor(Resource.Color.color_font_logo));

                switch (stikerType)
                {
                    case StikerType.Assign:
                        stickerView.Text = "СП";
                        stickerView.Background = GetStickerBackground(Resource.Color.di_violet);
                        ViewUtil.SetVisibility(stickerView, true);
                        break;
                    case StikerType.AssignEds:
                        stickerView.Text = "ЭП";
                        stickerView.Background = GetStickerBackground(Resource.Color.color_accent);
                        ViewUtil.SetVisibility(stickerView, true);
                        break;
                    default:
                        stickerView.Text = null;
                        stickerView.Background = null;
                        ViewUtil.SetVisibility(stickerView, false);
                        break;
                }

                return stickerView;
            }

            /// <summary>
            /// Rounded 4dp background with a 1dp border in the full color and a fill from GetColor
            /// with a 0.3 argument for the same resource.
            /// </summary>
            private Drawable GetStickerBackground(int colorId)
            {
                var radius = DpToPxInt(4);
                var strokeWidth = DpToPxInt(1);
                var strokeColor = GetColor(colorId);
                var backgroundColor = GetColor(colorId, 0.3f);

                var drawable = new GradientDrawable();
                drawable.SetColor(backgroundColor);
                drawable.SetCornerRadius(radius);
                drawable.SetStroke(strokeWidth, strokeColor);
                return drawable;
            }

            private enum StikerType
            {
                Assign,
                AssignEds,
            }
        }

        /// <summary>
        /// Holder for one row: the MemberView sits inside a SwipeButtonContainer that supplies the
        /// swipe-to-reveal delete button. Container events are re-raised with the bound member, and
        /// nothing is raised before the first SetData.
        /// </summary>
        private class MemberViewHolder : BaseViewHolder<SwipeButtonContainer<MemberView>>, IDragViewHolder
        {
            public event EventHandler<MemberModel> EditClick;
            public event EventHandler<MemberModel> SwipeStarted;
            public event EventHandler<MemberModel> SwipeEnded;
            public event EventHandler<MemberModel> Removed;

            private MemberModel member;

            public MemberViewHolder(Context context) : base(CreateItemView(context))
            {
                ItemView.ContentView.EditClick += (a, b) =>
                {
                    if (member != null)
                    {
                        EditClick?.Invoke(this, member);
                    }
                };
                ItemView.SwipeStarted += (a, b) =>
                {
                    if (member != null)
                    {
                        SwipeStarted?.Invoke(this, member);
                    }
                };
                ItemView.SwipeEnded += (a, b) =>
                {
                    if (member != null)
                    {
                        SwipeEnded?.Invoke(this, member);
                    }
                };
                // Activating the revealed right item counts as a removal request and reaches the
                // outer view as OnRemove.
                ItemView.RightItemActivated += (a, b) =>
                {
                    if (member != null)
                    {
                        Removed?.Invoke(this, member);
                    }
                };
            }

            public void SetData(MemberModel member, bool hideExecDate, bool isLastElement)
            {
                this.member = member;

                ItemView.ContentView.SetData(member, hideExecDate);
                ItemView.ContentView.SeparatorVisible = !isLastElement;

                SwipeButtonContainer<MemberView>.Item swipeRightItem = null;
                // Only members with SwipeToDelete get a delete button configured; null is passed
                // for the rest.
                if (member.SwipeToDelete)
                {
                    swipeRightItem = new SwipeButtonContainer<MemberView>.Item
                    {
                        Title = "Удалить",
                        TitleColor = Android.Graphics.Color.White,
                        BgColor = ViewUtil.GetColor(Resource.Color.color_error),
                        Expandable = true,
                    };
                }

                ItemView.ConfigureRightItem(swipeRightItem);
            }

            /// <summary>
            /// Copied from the outer view on every bind so the row content lines up with the outer
            /// view's horizontal inset.
            /// </summary>
            public void SetInnerOffsetHorizontal(int innerOffsetHorizontal)
            {
                ItemView.ContentView.InnerOffsetHorizontal = innerOffsetHorizontal;
            }

            public SwipeButtonContainer<MemberView>.ItemMode GetRightItemMode()
            {
                return ItemView.GetRightItemMode();
            }

            public void HideRightItem()
            {
                ItemView.HideRightItem();
            }

            public void HideRightItemAnimated(Action completionHandler = null)
            {
                ItemView.HideRightItemAnimated(completionHandler);
            }

            public void ShowRightItem()
            {
                ItemView.ShowRightItem();
            }

            private static SwipeButtonContainer<MemberView> CreateItemView(Context context)
            {
                var memberView = new MemberView(context);
                var itemView = new SwipeButtonContainer<MemberView>(context);
                itemView.SetContentView(memberView);

                return itemView;
            }

            /// <summary>
            /// The row is dimmed to half opacity while it is dragged, and OnItemClear restores it.
            /// </summary>
            public void OnItemSelected()
            {
                ItemView.Alpha = 0.5f;
            }

            public void OnItemClear()
            {
                ItemView.Alpha = 1;
            }
        }

        /// <summary>
        /// Contract the adapter uses to reach the outer view. Every position in it is a flat
        /// position as produced by GetLinearMembers, and it extends IDragAdapter so drag queries
        /// pass through as well.
        /// </summary>
        public interface IDataSouce : IDragAdapter
        {
            int ItemCount { get; }
            bool HideExecDate { get; }

            MemberModel GetMember(int position);

            int InnerOffsetHorizontal { get; }
            /// <summary>
            /// Null when no row has its delete button open.
            /// </summary>
            int? SwipedItemPosition { get; }

            void OnSwipeStarted(MemberModel member);
            void OnSwipeEnded(MemberModel member);
            void OnEdit(MemberModel member);
            void OnRemove(MemberModel member);
        }
    }
}
