/*
 * Shows a list in a modal from which one item can be picked. SetData stores the items, the
 * selected index and the disabled indexes, then asks the base class to rebuild the rows. The
 * rebuild runs in ConfigureContentView: it removes the old rows, unhooking their click handlers,
 * and adds one ChooseItemView per item, or the empty view when there are no items. Subclasses fill
 * each row through the abstract SetData(view, item). Clicking an enabled row moves the selection
 * highlight and raises Choosed with that row's item.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid
{
    public abstract class BaseChooseItemFragment<ModelT> : BaseChooseFragment<ViewGroup>
    {
        /// <summary>
        /// Only SetData fills these lists. Row i in contentContainer always shows data[i].
        /// </summary>
        private readonly List<ModelT> data = new List<ModelT>();
        private readonly List<int> disabledIndexes = new List<int>();

        private ChooseItemEmptyView emptyView;
        private LinearLayout contentContainer;

        public event EventHandler<ModelT> Choosed;

        /// <summary>
        /// A null value means no row is selected. An index that matches no row selects nothing.
        /// </summary>
        protected int? SelectedIndex { get; private set; }

        protected abstract string EmptyText { get; }

        public BaseChooseItemFragment()
        {
        }

        protected override ViewGroup CreateContentView()
        {
            // The empty view is created once here and added back on every rebuild that finds no
            // data.
            emptyView = new ChooseItemEmptyView(Context);
            emptyView.InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.padding_medium);
            emptyView.SetTitle(EmptyText);

            contentContainer = new LinearLayout(Context);
            contentContainer.Orientation = Orientation.Vertical;
            // Adds 40 dp of bottom padding, converted to pixels.
            ViewUtil.SetPaddingBottom(contentContainer, (int)ViewUtil.DpToPx(40));

            ViewGroup view = new NestedScrollView(Context);
            view.AddView(contentContainer);

            return view;
        }

        protected override void ConfigureContentView(ViewGroup contentView)
        {
            // Handlers are unhooked before the rows are dropped, so old row objects no longer call
            // HandleItemViewClick.
            int childCount = contentContainer.ChildCount;

            for (int i = 0; i < childCount; i++)
            {
                var view = contentContainer.GetChildAt(i) as ChooseItemView;

                if (view != null)
                {
                    view.Click -= HandleItemViewClick;
                }
            }

            contentContainer.RemoveAllViews();

            if (data.Any())
            {
                for (int i = 0; i < data.Count; i++)
                {
                    var item = data[i];
                    bool disabled = IsDisabled(i);

                    var view = new ChooseItemView(Context);

                    view.InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.padding_medium);
                    // Every row except the last gets a separator. With 3 items, rows 0 and 1 show
                    // one and row 2 does not.
                    view.SetSeparatorVisibility(i < data.Count - 1);
                    view.SetSelected(SelectedIndex == i);
                    view.SetDisabled(disabled);
                    SetData(view, item);

                    // Disabled rows get no click handler, so they can never become the selection.
                    if (!disabled)
                    {
                        view.Click += HandleItemViewClick;
                    }

                    contentContainer.AddView(view);
                }
            }
            else
            {
                contentContainer.AddView(emptyView);
            }
        }

        public void SetData(IEnumerable<ModelT> data, int? selectedIndex, IEnumerable<int> disabledIndexes = null)
        {
            this.data.Clear();
            // A null sequence counts as empty, and the empty view is then shown.
            this.data.AddRange(data ?? Enumerable.Empty<ModelT>());

            this.disabledIndexes.Clear();
            this.disabledIndexes.AddRange(disabledIndexes ?? Enumerable.Empty<int>());

            SelectedIndex = selectedIndex;

            UpdateContentView();
        }

        protected bool IsDisabled(int index)
        {
            // This is a linear scan, so duplicate indexes do no harm.
            return disabledIndexes.Any(i => i == index);
        }

        #region Handlers

        protected abstract void SetData(ChooseItemView view, ModelT item);

        private void HandleItemViewClick(object sender, EventArgs e)
        {
            var clickedView = sender as ChooseItemView;
            // The row's position in its parent equals its data index, because rows are added only
            // in data order.
            var contentContainer = clickedView.Parent as ViewGroup;
            int index = contentContainer.IndexOfChild(clickedView);

            // Clicking the already selected row changes nothing and raises no event.
            if (index < 0 || SelectedIndex == index)
            {
                return;
            }

            if (SelectedIndex != null)
            {
                // The old highlight is found by position, which matches SelectedIndex for the same
                // reason.
                var oldSelectedView = contentContainer.GetChildAt(SelectedIndex.Value) as ChooseItemView;
                oldSelectedView.SetSelected(false);
            }

            SelectedIndex = index;
            var newSelectedView = contentContainer.GetChildAt(index) as ChooseItemView;
            newSelectedView.SetSelected(true);

            // The event is raised after the highlight has moved.
            Choosed?.Invoke(this, data[index]);
        }

        #endregion
    }
}
