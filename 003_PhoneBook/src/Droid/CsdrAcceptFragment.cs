/*
 * Builds the screen for agreeing to a document, where the user can also switch a
 * compact-presentation flag on or off for each member before agreeing. SetCsdrList copies every
 * member whose flag has a value into two parallel lists. The fragment serves those lists to the
 * view's adapter through ICompactPresentationDataSource, and checkbox presses write back into the
 * check-values list. GetCompactPresentationMembers then returns only the members whose check value
 * now differs from the value they were loaded with. The adapter holds the fragment only through a
 * weak reference, so rows appear only while the fragment is still referenced elsewhere.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using AndroidView = Android.Views.View;

namespace PhoneBook.Droid
{
    public class CsdrAcceptFragment : MakeDecisionFragment<CsdrAcceptFragment.CsdrAcceptView, UserDecision>,
        CsdrAcceptFragment.ICompactPresentationDataSource
    {
        /// <summary>
        /// Copied into every decision built by GetTemplate; it is set only through NewInstance.
        /// </summary>
        private string memberId;

        /// <summary>
        /// Parallel lists: cpMemberCheckValues[i] holds the current checkbox state for
        /// cpMembers[i]. SetCsdrList clears and fills them together, and adapter positions map
        /// directly onto these indexes.
        /// </summary>
        private readonly List<Member> cpMembers = new List<Member>();
        private readonly List<bool> cpMemberCheckValues = new List<bool>();

        public static CsdrAcceptFragment NewInstance(FullDocument document, string memberId)
        {
            var fragment = new CsdrAcceptFragment { memberId = memberId };
            fragment.SetDocument(document);
            return fragment;
        }

        #region MakeDecisionFragment

        protected override string Title => GetText(Resource.String.csdr_accept_title);
        protected override string ActionButtonTitle => GetText(Resource.String.csdr_accept_action);
        protected override bool InitialActionButtonEnabled => true;
        protected override bool HandleKeyboard => true;

        /// <summary>
        /// The comment is copied as entered, without the trimming that ExecuteFragment applies.
        /// </summary>
        public override UserDecision GetDecision()
        {
            var decision = GetTemplate();
            decision.Comment = Comment;
            return decision;
        }

        /// <summary>
        /// Builds an Agree decision with an empty comment, which GetDecision then overwrites with
        /// the entered text.
        /// </summary>
        protected override UserDecision GetTemplate()
        {
            return new UserDecision
            {
                Action = DocumentAction.Agree,
                DocumentId = Document.ServerId,
                MemberId = memberId,
                Comment = string.Empty
            };
        }

        protected override CsdrAcceptView CreateContentView()
        {
            var view = new CsdrAcceptView(Context);
            // The adapter reads its rows from this fragment's parallel lists, but keeps only a
            // weak reference to the fragment.
            view.SetCompactPresentationDataSource(this);
            return view;
        }

        protected override void ConfigureContentView(CsdrAcceptView contentView)
        {
            base.ConfigureContentView(contentView);
            // Shows the compact-presentation block only when the data source reports items, and
            // hides it otherwise.
            contentView.UpdateCompactPresentation();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // The view's event forwards to the help button's Click, so this handler receives the
            // button as its sender.
            ContentView.ShowCompactPresentationTooltip += ContentView_ShowCompactPresentationTooltip;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // Mirrors SubscribeEvents so the help button does not keep a handler that points at
            // this fragment.
            ContentView.ShowCompactPresentationTooltip -= ContentView_ShowCompactPresentationTooltip;
        }

        #endregion

        /// <summary>
        /// Rebuilds both lists from the groups and then refreshes the view; a null list just leaves
        /// them empty. Members whose IsCompactPresentation is null are skipped. For example, a
        /// group with members flagged true, null and false yields two rows, one checked and one
        /// unchecked.
        /// </summary>
        public void SetCsdrList(CsdrList csdrList)
        {
            cpMembers.Clear();
            cpMemberCheckValues.Clear();

            if (csdrList != null)
            {
                foreach (var group in csdrList.Groups)
                {
                    foreach (var member in group.Members)
                    {
                        if (member.IsCompactPresentation.HasValue)
                        {
                            cpMembers.Add(member);
                            cpMemberCheckValues.Add(member.IsCompactPresentation.Value);
                        }
                    }
                }
            }

            UpdateContentView();
        }

        /// <summary>
        /// Returns only the flags that changed. A member loaded as true whose checkbox is now
        /// unchecked yields one input with IsCompactPresentation false, while unchanged members are
        /// left out. An empty result means nothing changed.
        /// </summary>
        public List<CsdrCompactPresentationMemberInput> GetCompactPresentationMembers()
        {
            var members = new List<CsdrCompactPresentationMemberInput>();
            for (var i = 0; i < cpMembers.Count; i++)
            {
                var member = cpMembers[i];
                var isCompactPresentation = cpMemberCheckValues[i];
                // member.IsCompactPresentation still holds the loaded value, because checkbox
                // changes only touch cpMemberCheckValues.
                if (member.IsCompactPresentation != isCompactPresentation)
                {
                    members.Add(new CsdrCompactPresentationMemberInput
                    {
                        ServerId = member.Id,
                        IsCompactPresentation = isCompactPresentation
                    });
                }
            }

            return members;
        }

        private void ContentView_ShowCompactPresentationTooltip(object sender, EventArgs e)
        {
            var anchor = sender as AndroidView;
            // Creates a new popover on each tap and anchors it below the help button with no
            // offset.
            var popover = new MessagePopoverWindow(Context);
            popover.SetMessage("Документ будет отображен\nдля пользователя в папке\n«Ускоренное рассмотрение\nпроектов документов»");
            popover.ShowAsDropDown(anchor, 0, 0, Android.Views.GravityFlags.Bottom);
        }

        /// <summary>
        /// These data-source members index the parallel lists directly, so an index outside 0 to
        /// ItemCount - 1 throws.
        /// </summary>
        int ICompactPresentationDataSource.ItemCount => cpMembers.Count;

        (bool isChecked, string title) ICompactPresentationDataSource.GetItem(int index)
        {
            var isChecked = cpMemberCheckValues[index];
            var title = cpMembers[index].User.Name;
            return (isChecked, title);
        }

        void ICompactPresentationDataSource.SetValue(int index, bool isChecked)
        {
            // Only the check value changes; the member keeps its loaded flag so that
            // GetCompactPresentationMembers can detect the difference.
            cpMemberCheckValues[index] = isChecked;
        }

        #region CsdrAcceptView

        /// <summary>
        /// Adds a vertical block below the base decision content, holding a title row with a help
        /// button and a list of checkboxes. The block starts hidden and adds to the measured height
        /// only while it is visible.
        /// </summary>
        public class CsdrAcceptView : MakeDecisionContentView
        {
            private LinearLayout compactPresentationLayout;
            private ImageButton cpHelpButton;
            private RecyclerView cpRecyclerView;
            private CompactPresentationAdapter cpAdapter;

            public CsdrAcceptView(Context context) : base(context) { }

            public CsdrAcceptView(Context context, IAttributeSet attrs) : base(context, attrs) { }

            public CsdrAcceptView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

            public CsdrAcceptView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

            protected CsdrAcceptView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

            protected override void Initialize()
            {
                base.Initialize();

                compactPresentationLayout = new LinearLayout(Context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                    Orientation = Android.Widget.Orientation.Vertical
                };
                // Starts gone, so no space is reserved until UpdateCompactPresentation finds items
                // and shows it.
                ViewUtil.MakeGone(compactPresentationLayout);
                AddView(compactPresentationLayout);

                var topLayout = new LinearLayout(Context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                    Orientation = Android.Widget.Orientation.Horizontal
                };
                ViewUtil.SetPaddingHorizontal(topLayout, DpToPxInt(16f));
                ViewUtil.SetPaddingTop(topLayout, DpToPxInt(11f));
                ViewUtil.SetPaddingBottom(topLayout, DpToPxInt(4f));
                compactPresentationLayout.AddView(topLayout);

                var titleView = new TextView(Context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                    {
                        Gravity = Android.Views.GravityFlags.CenterVertical
                    },
                    Text = "Ускоренное рассмотрение"
                };
                titleView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                titleView.SetTextSize(ComplexUnitType.Sp, 17f);
                titleView.SetTextColor(GetColor(Resource.Color.element_color_dark_navy));
                titleView.SetSingleLine();
                topLayout.AddView(titleView);

                cpHelpButton = new ImageButton(Context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                    {
                        LeftMargin = DpToPxInt(15f),
                        Gravity = Android.Views.GravityFlags.CenterVertical
                    }
                };
                cpHelpButton.SetMinimumWidth(0);
                cpHelpButton.SetMinimumHeight(0);
                cpHelpButton.SetBackgroundColor(Color.Transparent);
                cpHelpButton.SetImageResource(Resource.Drawable.ic_help);
                topLayout.AddView(cpHelpButton);

                // Uses WrapContent height inside the block, so the list's height follows its rows.
                cpRecyclerView = new RecyclerView(Context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                };
                cpRecyclerView.SetAdapter(cpAdapter = new CompactPresentationAdapter());
                cpRecyclerView.SetLayoutManager(new LinearLayoutManager(Context));
                compactPresentationLayout.AddView(cpRecyclerView);
            }

            /// <summary>
            /// Places the block below the base content. For example, a base height of 300 with
            /// MarginBottom 20 puts the block's top at 280. A block 120 high then gives a final
            /// height of 280 + 120 + 20 = 420, so the block takes the base's bottom-margin slot and
            /// the margin is added again after it.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                var result = base.MeasureAndLayout(size, needLayout);

                if (ViewUtil.IsVisible(compactPresentationLayout))
                {
                    var layoutTop = result.Height - MarginBottom;
                    if (needLayout)
                    {
                        ViewUtil.Layout(compactPresentationLayout, 0, layoutTop);
                    }
                    else
                    {
                        // The measure pass sizes the block to the available width, and
                        // MeasuredHeight below depends on it.
                        ViewUtil.Measure(compactPresentationLayout, size.Width);
                    }

                    layoutTop += compactPresentationLayout.MeasuredHeight + MarginBottom;

                    result = new Size(result.Width, layoutTop);
                }

                return result;
            }

            public void SetCompactPresentationDataSource(ICompactPresentationDataSource dataSource)
            {
                cpAdapter.SetDataSource(dataSource);
            }

            public void UpdateCompactPresentation()
            {
                // HasItems asks the data source, so it reflects the current lists; with no data
                // source, or one already collected, it counts as empty.
                if (cpAdapter.HasItems)
                {
                    cpAdapter.NotifyDataSetChanged();
                    ViewUtil.MakeVisible(compactPresentationLayout);
                }
                else
                {
                    ViewUtil.MakeGone(compactPresentationLayout);
                }
            }

            /// <summary>
            /// Custom accessors attach handlers straight to the help button's Click, so every
            /// handler gets that button as its sender.
            /// </summary>
            public event EventHandler ShowCompactPresentationTooltip
            {
                add => cpHelpButton.Click += value;
                remove => cpHelpButton.Click -= value;
            }
        }

        #endregion

        #region CompactPresentationAdapter

        private class CompactPresentationAdapter : RecyclerView.Adapter
        {
            /// <summary>
            /// Held weakly so the adapter does not keep the fragment alive; once the fragment is
            /// collected, ItemCount drops to 0 and binding does nothing.
            /// </summary>
            private WeakReference<ICompactPresentationDataSource> dataSourceWeakRef;

            public bool HasItems => ItemCount > 0;

            private bool TryGetDataSource(out ICompactPresentationDataSource dataSource)
            {
                dataSource = null;
                return dataSourceWeakRef != null && dataSourceWeakRef.TryGetTarget(out dataSource);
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

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                // The Tag links the checkbox back to its holder so the shared CheckedChange
                // handler can find the row's current position. The handler is attached once for
                // each created holder, not on every bind.
                var viewHolder = CheckBoxViewHolder.Create(parent.Context);
                viewHolder.CheckBox.Tag = viewHolder;
                viewHolder.CheckBox.CheckedChange += CheckBox_CheckedChange;
                return viewHolder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                if (TryGetDataSource(out var dataSource))
                {
                    if (holder is CheckBoxViewHolder viewHolder)
                    {
                        var (isChecked, title) = dataSource.GetItem(position);
                        viewHolder.CheckBox.Text = title;
                        // Setting Checked here also raises CheckedChange; the Pressed check in the
                        // handler stops this change from being written back.
                        viewHolder.CheckBox.Checked = isChecked;
                    }
                }
            }

            public void SetDataSource(ICompactPresentationDataSource dataSource)
            {
                if (dataSource == null)
                {
                    dataSourceWeakRef = null;
                }
                else
                {
                    dataSourceWeakRef = new WeakReference<ICompactPresentationDataSource>(dataSource);
                }

                // Rebinds all rows against the new source, or empties the list when the source is
                // null.
                NotifyDataSetChanged();
            }

            private void CheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                // Stores a change only while the user is pressing the checkbox, which filters out
                // the changes that OnBindViewHolder makes on recycled rows.
                if (sender is CheckBox checkBox && checkBox.Pressed)
                {
                    if (checkBox.Tag is CheckBoxViewHolder viewHolder && TryGetDataSource(out var dataSource))
                    {
                        // Can be NO_POSITION (-1) while the adapter is updating, and then the change
                        // is not stored.
                        var position = viewHolder.AbsoluteAdapterPosition;
                        if (position != RecyclerView.NoPosition)
                        {
                            dataSource.SetValue(position, e.IsChecked);
                        }
                    }
                }
            }
        }

        #endregion

        #region CheckBoxViewHolder

        /// <summary>
        /// Each row is a padded FrameLayout that wraps one bold, single-line checkbox. Construction
        /// goes through Create, so the item view cast to ViewGroup is always the FrameLayout.
        /// </summary>
        private class CheckBoxViewHolder : BaseViewHolder
        {
            public CheckBox CheckBox { get; }

            private CheckBoxViewHolder(AndroidView itemView) : base(itemView)
            {
                var parentView = itemView as ViewGroup;
                CheckBox = new CheckBox(parentView.Context);
                CheckBox.SetTypeface(Font.Bold, TypefaceStyle.Normal);
                CheckBox.SetTextColor(ViewUtil.GetColor(Resource.Color.element_color_dark_navy));
                CheckBox.SetTextSize(ComplexUnitType.Sp, 17f);
                CheckBox.SetSingleLine();
                ViewUtil.SetPaddingLeft(CheckBox, ViewUtil.DpToPxInt(12f));

                parentView.AddView(CheckBox);
            }

            public static CheckBoxViewHolder Create(Context context)
            {
                var itemView = new FrameLayout(context);
                ViewUtil.SetPadding(itemView, ViewUtil.DpToPxInt(16f), ViewUtil.DpToPxInt(12f));
                return new CheckBoxViewHolder(itemView);
            }
        }

        #endregion

        /// <summary>
        /// The fragment implements this interface explicitly, and its indexes follow the adapter's
        /// positions.
        /// </summary>
        public interface ICompactPresentationDataSource
        {
            int ItemCount { get; }
            (bool isChecked, string title) GetItem(int index);
            void SetValue(int index, bool isChecked);
        }
    }
}
