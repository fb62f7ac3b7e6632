/*
 * A custom Android view group that shows a title row with a clear button, a RecyclerView list of
 * members, and an add button below the list. Its public methods change the list through the nested
 * adapter and then refresh the clear button. Drag reordering goes in a loop: a row's holder asks
 * for a drag, the adapter passes that to this view as its drag-start listener, and the
 * ItemTouchHelper starts the drag. Moves accepted by the adapter's OnItemMove come back as
 * MemberMoved. Clear, add and edit taps are raised again as events, and MeasureAndLayout stacks
 * the children in a measuring pass and a positioning pass.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using static Android.Views.ViewGroup;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Implements IDragStartListener so the nested adapter can ask this view to start a drag on its
    /// ItemTouchHelper.
    /// </summary>
    public class CsdrDestinationView : BaseViewGroup, IDragStartListener
    {
        /// <summary>
        /// Created in Initialize, so SupportsReorder and the member methods need Initialize to have
        /// run first.
        /// </summary>
        private MembersAdapter membersAdapter = null;
        private TextView titleView = null;
        private RecyclerView recyclerView = null;
        private Button clearBtn = null;
        private Button addBtn = null;
        private ItemTouchHelper itemTouchHelper = null;
        /// <summary>
        /// Controls only whether the clear button is visible; whether it is enabled depends on the
        /// list having data.
        /// </summary>
        private bool hasClearButton = true;

        public CsdrDestinationView(Context context) :
            base(context)
        { }

        public CsdrDestinationView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        { }

        public CsdrDestinationView(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        { }

        public CsdrDestinationView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected CsdrDestinationView(nint javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        { }

        public bool HasClearButton
        {
            get => hasClearButton;
            // Applies the change at once, which needs clearBtn to exist already.
            set
            {
                hasClearButton = value;
                UpdateClearBtn();
            }
        }

        public bool SupportsReorder
        {
            get => membersAdapter.SupportsReorder;
            // The adapter rebinds every row when the value changes, so visible rows update their
            // reorder handles.
            set => membersAdapter.SupportsReorder = value;
        }

        /// <summary>
        /// Children are added in order: title, clear button, list, add button. The final
        /// UpdateClearBtn call sets the clear button's state for the still empty list, which leaves
        /// it disabled.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            titleView = new TextView(Context);
            titleView.SetIncludeFontPadding(false);
            titleView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 13);
            titleView.SetTextColor(GetColor(Resource.Color.TextPlaceholder));
            AddView(titleView);

            // The background, elevation, state animator, minimum sizes and horizontal padding are
            // all removed, so only the text takes horizontal space and the right edge lines up
            // with the content edge.
            var newClearBtn = new Button(Context)
            {
                Background = null,
                Elevation = 0f,
                StateListAnimator = null,
                Text = Context.GetText(Resource.String.action_clear_destinations)
            };
            newClearBtn.SetMinWidth(0);
            newClearBtn.SetMinimumWidth(0);
            newClearBtn.SetMinHeight(0);
            newClearBtn.SetMinimumHeight(0);
            newClearBtn.SetPadding(0, newClearBtn.PaddingTop, 0, newClearBtn.PaddingBottom);
            newClearBtn.SetIncludeFontPadding(false);
            newClearBtn.SetAllCaps(false);
            newClearBtn.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            newClearBtn.SetTextSize(ComplexUnitType.Sp, 15);
            newClearBtn.SetTextColor(GetColorStateList(Resource.Drawable.csdr_member_btn_text));
            // Empties the list before raising ClearClicked, so handlers already see an empty
            // adapter with a disabled clear button.
            newClearBtn.Click += (a, b) => 
            {
                RemoveAllMembers();
                ClearClicked?.Invoke(this, EventArgs.Empty);
            };
            AddView(newClearBtn);
            clearBtn = newClearBtn;

            membersAdapter = new MembersAdapter(this);
            membersAdapter.ItemMoved += MembersAdapter_ItemMoved;
            membersAdapter.EditClick += MembersAdapter_EditClick;
            // WrapContent height lets the list grow with its rows, so the add button placed after
            // it follows the last row.
            recyclerView = new RecyclerView(Context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
            };
            recyclerView.SetAdapter(membersAdapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            AddView(recyclerView);

            // The helper is kept in a field because OnStartDrag uses it to begin drags requested
            // by rows.
            itemTouchHelper = new ItemTouchHelper(new DragCallback());
            itemTouchHelper.AttachToRecyclerView(recyclerView);

            var paddingHorizontal = GetDimensionInt(Resource.Dimension.documents_csdr_destinations_addbtn_paddingHorizontal);
            var paddingVertical = GetDimensionInt(Resource.Dimension.documents_csdr_destinations_addbtn_paddingVertical);

            var newAddBtn = new Button(Context)
            {
                Elevation = GetDimension(Resource.Dimension.documents_csdr_destinations_addbtn_elevation)
            };
            newAddBtn.SetMinWidth(0);
            newAddBtn.SetMinimumWidth(0);
            newAddBtn.SetMinHeight(0);
            newAddBtn.SetMinimumHeight(0);
            newAddBtn.SetPadding(paddingHorizontal, paddingVertical, paddingHorizontal, paddingVertical);
            newAddBtn.SetIncludeFontPadding(false);
            newAddBtn.SetAllCaps(false);
            newAddBtn.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            newAddBtn.SetTextSize(ComplexUnitType.Sp, 15);
            newAddBtn.SetTextColor(GetColorStateList(Resource.Drawable.csdr_destinations_addbtn_text));
            newAddBtn.SetBackgroundResource(Resource.Drawable.csdr_destinations_addbtn_background);
            newAddBtn.Click += (a, b) =>
            {
                AddClicked?.Invoke(this, EventArgs.Empty);
            };
            AddView(newAddBtn);
            addBtn = newAddBtn;

            UpdateClearBtn();
        }

        /// <summary>
        /// Called with needLayout false to measure and with needLayout true to position children,
        /// using the sizes from the measuring pass. Returns the full stacked height.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var width = size.Width;
            var currentY = 0;

            if (!needLayout)
            {
                titleView.Measure();
                clearBtn.Measure();
            }
            // The clear button's vertical padding is left out so its text, not its padding, sets
            // the row height. Example: title 40, button 60 with padding 12+12 gives max(40, 36) =
            // 40. The button is then placed at (40 - 60) / 2 = -10, so its padding extends past
            // the top.
            var titleHeight = System.Math.Max(titleView.MeasuredHeight, clearBtn.MeasuredHeight - (clearBtn.PaddingTop + clearBtn.PaddingBottom));
            if (needLayout)
            {
                // Centres each view vertically within the shared title row height.
                titleView.Layout(InnerOffsetHorizontal, currentY + (titleHeight - titleView.MeasuredHeight) / 2);
                clearBtn.Layout(width - InnerOffsetHorizontal - clearBtn.MeasuredWidth, currentY + (titleHeight - clearBtn.MeasuredHeight) / 2);
            }
            currentY += titleHeight + GetDimensionInt(Resource.Dimension.documents_csdr_destinations_title_marginBottom);

            // The adapter rebinds all rows only when this offset actually changes.
            membersAdapter.SetItemInnerOffsetHorizontal(InnerOffsetHorizontal);

            if (needLayout)
            {
                recyclerView.Layout(0, currentY);
            }
            else recyclerView.Measure(width);
            // The list's measured height is used in both passes, so positioning relies on the
            // earlier measure.
            currentY += recyclerView.MeasuredHeight;

            // The same margin is added above and below the add button.
            var addBtnMarginVertical = GetDimensionInt(Resource.Dimension.documents_csdr_destinations_addbtn_marginVertical);
            currentY += addBtnMarginVertical;
            if (needLayout)
            {
                addBtn.Layout(InnerOffsetHorizontal, currentY);
            }
            else addBtn.Measure();
            currentY += addBtn.MeasuredHeight + addBtnMarginVertical;

            return new Size(width, currentY);
        }

        public void SetTitle(string title)
        {
            titleView.Text = title;
        }
        
        /// <summary>
        /// Puts a plus icon tinted with the accent colour in front of the text. Needs addBtn, so
        /// call it after Initialize.
        /// </summary>
        public void SetAddBtnTitle(string btnTitle)
        {
            var drawable = ViewUtil.GetColoredDrawable(Resource.Drawable.ic_btn_plus_small, GetColor(Resource.Color.accent));
            addBtn.TextFormatted = ViewUtil.GetTextFormattedWithIcon(btnTitle, drawable, widthIsSize: true, " ");
        }
        
        /// <summary>
        /// The adapter copies the items into its own list, so later changes to the caller's list
        /// are not shown.
        /// </summary>
        public void SetMembers(List<MemberModel> members)
        {
            membersAdapter.SetMembers(members);
            UpdateClearBtn();
        }
        
        public void AddMember(MemberModel member)
        {
            membersAdapter.AddMember(member);
            UpdateClearBtn();
        }

        /// <summary>
        /// The member count stays the same here, so the clear button needs no refresh.
        /// </summary>
        public void UpdateMember(int position, MemberModel member)
        {
            membersAdapter.UpdateMember(position, member);
        }

        public void RemoveMember(int position)
        {
            membersAdapter.RemoveMember(position);
            UpdateClearBtn();
        }

        public void RemoveAllMembers()
        {
            membersAdapter.RemoveAllMembers();
            UpdateClearBtn();
        }

        /// <summary>
        /// Visibility follows the flag, while the enabled state follows whether any members are
        /// present.
        /// </summary>
        private void UpdateClearBtn()
        {
            ViewUtil.SetVisibility(clearBtn, hasClearButton);
            clearBtn.Enabled = membersAdapter.HasData;
        }

        /// <summary>
        /// Reached from the adapter when a row's reorder control asks for a drag.
        /// </summary>
        public void OnStartDrag(RecyclerView.ViewHolder viewHolder)
        {
            itemTouchHelper.StartDrag(viewHolder);
        }

        private void MembersAdapter_ItemMoved(object sender, (int from, int to) e)
        {
            MemberMoved?.Invoke(this, e);
        }

        private void MembersAdapter_EditClick(object sender, int position)
        {
            MemberEditClicked?.Invoke(this, position);
        }

        public event EventHandler ClearClicked;
        public event EventHandler<(int from, int to)> MemberMoved;
        public event EventHandler<int> MemberEditClicked;
        public event EventHandler AddClicked;

        /// <summary>
        /// Owns the displayed list. Each change is followed by the matching notify call so the
        /// RecyclerView stays in step with it.
        /// </summary>
        private class MembersAdapter : RecyclerView.Adapter, IDragAdapter
        {
            private readonly List<MemberModel> members = new List<MemberModel>();
            private readonly IDragStartListener dragStartListener;
            private bool supportsReorder = false;
            private int itemInnerOffsetHorizontal = 0;

            public MembersAdapter(IDragStartListener dragStartListener) :
                base()
            {
                this.dragStartListener = dragStartListener;
            }

            public bool SupportsReorder
            {
                get => supportsReorder;
                set
                {
                    // Returning early when nothing changes avoids rebinding every row.
                    if (supportsReorder == value) return;
                    supportsReorder = value;
                    NotifyDataSetChanged();
                }
            }

            public override int ItemCount => members.Count;

            public bool HasData => members.Any();

            /// <summary>
            /// A new holder is made per row. Its reorder request becomes a drag start, and its edit
            /// click is turned back into a position.
            /// </summary>
            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var memberView = new MemberView(parent.Context);
                var memberVH = new MemberViewHolder(memberView);
                memberVH.ReorderRequired += (a, b) =>
                {
                    dragStartListener?.OnStartDrag(memberVH);
                };
                memberVH.EditClick += (s, member) =>
                {
                    // The position is looked up at click time from the bound model, giving the
                    // first matching entry in the current list, or -1 if the model is absent.
                    var position = members.IndexOf(member);
                    EditClick?.Invoke(this, position);
                };
                return memberVH;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var viewHolder = holder as MemberViewHolder;
                // The offset is applied before SetData so the row renders with the current
                // spacing.
                viewHolder.ItemView.InnerOffsetHorizontal = itemInnerOffsetHorizontal;
                viewHolder.SetData(members[position], SupportsReorder);
            }

            /// <summary>
            /// Replaces the contents and rebinds everything. Passing an empty list leaves the
            /// adapter without data.
            /// </summary>
            public void SetMembers(List<MemberModel> members)
            {
                this.members.Clear();
                this.members.AddRange(members);
                NotifyDataSetChanged();
            }

            public void AddMember(MemberModel member)
            {
                members.Add(member);
                // New members go at the end, so the inserted index is the last one.
                NotifyItemInserted(members.Count - 1);
            }

            public void UpdateMember(int position, MemberModel member)
            {
                members[position] = member;
                NotifyItemChanged(position);
            }

            public void RemoveMember(int position)
            {
                // List.RemoveAt throws ArgumentOutOfRangeException for an index outside the list.
                members.RemoveAt(position);
                NotifyItemRemoved(position);
            }

            public void RemoveAllMembers()
            {
                members.Clear();
                NotifyDataSetChanged();
            }

            public void SetItemInnerOffsetHorizontal(int offset)
            {
                if (itemInnerOffsetHorizontal == offset) return;
                itemInnerOffsetHorizontal = offset;
                NotifyDataSetChanged();
            }

            public event EventHandler<(int from, int to)> ItemMoved;
            public event EventHandler<int> EditClick;

            /// <summary>
            /// Refuses the move and returns false when reordering is off. Example with [A,B,C,D,E],
            /// moving 1 to 3: insert B at 4, then remove index 1, giving [A,C,D,B,E]. Moving 3 to
            /// 1: insert D at 1, then remove index 4, giving [A,D,B,C,E].
            /// </summary>
            public bool OnItemMove(int fromPosition, int toPosition)
            {
                if (!SupportsReorder) return false;
                members.Insert(toPosition + (fromPosition <= toPosition ? 1 : 0), members[fromPosition]);
                members.RemoveAt(fromPosition + (fromPosition > toPosition ? 1 : 0));
                NotifyItemMoved(fromPosition, toPosition);
                ItemMoved?.Invoke(this, (fromPosition, toPosition));
                return true;
            }

            /// <summary>
            /// Every row reports as draggable; reordering is limited in OnItemMove instead.
            /// </summary>
            public bool IsDragEnabled(int position) => true;

            /// <summary>
            /// Nothing needs to happen when a drag ends.
            /// </summary>
            public void OnInteractionEnded()
            {
            }
        }

        /// <summary>
        /// Keeps the bound model so edit clicks report the model rather than a position that moves
        /// may have made stale.
        /// </summary>
        private class MemberViewHolder : BaseViewHolder<MemberView>, IDragViewHolder
        {
            private MemberModel member;

            public MemberViewHolder(MemberView itemView) : 
                base(itemView)
            {
                ItemView.ReorderRequired += (a, b) =>
                {
                    ReorderRequired?.Invoke(this, EventArgs.Empty);
                };
                ItemView.EditClick += (a, b) =>
                {
                    // Clicks that arrive before the first bind are ignored.
                    if (member != null) EditClick?.Invoke(this, member);
                };
            }

            public void SetData(MemberModel member, bool supportsReorder)
            {
                this.member = member;
                // The reorder flag is set before the data so the row is drawn with the right
                // controls.
                ItemView.SupportsReorder = supportsReorder;
                ItemView.SetData(member, true);
            }

            public void OnItemSelected()
            {
                // Half opacity shows the row is selected; OnItemClear restores full opacity.
                ItemView.Alpha = 0.5f;
            }

            public void OnItemClear()
            {
                ItemView.Alpha = 1.0f;
            }

            public event EventHandler ReorderRequired;
            public event EventHandler<MemberModel> EditClick;
        }
    }
}
