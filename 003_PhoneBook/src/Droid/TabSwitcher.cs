/*
 * Initialize, which every constructor calls, builds the two tabs into a horizontal row inside a
 * vertical layout, so a subclass can add views under the tabs. The selection is one flag: the
 * property setter keeps both tabs' Selected states in step through UpdateSelection, and a tap goes
 * through SelectTab, which also raises the event.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Two tabs side by side: orders to the user on the left and orders from the user on the
    /// right. A tap on the other tab selects it and raises SelectedTabChanged; setting
    /// IsLeftTabSelected from code raises nothing.
    /// </summary>
    public class TabSwitcher : LinearLayout
    {
        /// <summary>
        /// Starts true to match the left tab being marked selected in Initialize, since
        /// UpdateSelection does not run at construction.
        /// </summary>
        private bool isLeftTabSelected = true;

        public event EventHandler SelectedTabChanged;

        public TabSwitcher(Context context) : base(context)
        {
            Initialize();
        }

        public TabSwitcher(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public TabSwitcher(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public TabSwitcher(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected TabSwitcher(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        protected TabView LeftTab { get; private set; }

        protected TabView RightTab { get; private set; }

        public bool IsLeftTabSelected
        {
            get => isLeftTabSelected;
            set
            {
                // Setting the same value returns early, so UpdateSelection and any override run
                // only on a real change.
                if (isLeftTabSelected == value)
                {
                    return;
                }

                isLeftTabSelected = value;
                UpdateSelection();
            }
        }

        public void SetBadgeNumbers(int leftTabNumber, int rightTabNumber)
        {
            LeftTab.SetBadgeNumber(leftTabNumber);
            RightTab.SetBadgeNumber(rightTabNumber);
        }

        /// <summary>
        /// Runs from the constructors, before a subclass's own constructor body.
        /// </summary>
        protected virtual TabView CreateTabView()
        {
            return new TabView(Context);
        }

        protected virtual void UpdateSelection()
        {
            LeftTab.Selected = isLeftTabSelected;
            RightTab.Selected = !isLeftTabSelected;
        }

        private void Initialize()
        {
            Orientation = Orientation.Vertical;

            var tabsLayout = new LinearLayout(Context) { Orientation = Orientation.Horizontal };

            LeftTab = CreateTabView();
            LeftTab.Title = Context.GetText(Resource.String.order_tab_todo);
            // The tab is marked here rather than through UpdateSelection because
            // TabSwitcherWithTotalLabel's override uses its label, which is still null while this
            // base constructor runs.
            LeftTab.Selected = true;
            LeftTab.Click += (_, _) => SelectTab(true);
            // Width 0 with weight 1 on both tabs splits the row's width equally between them.
            tabsLayout.AddView(LeftTab, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));

            RightTab = CreateTabView();
            RightTab.Title = Context.GetText(Resource.String.order_tab_sent);
            RightTab.Click += (_, _) => SelectTab(false);
            tabsLayout.AddView(RightTab, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));

            AddView(tabsLayout);
        }

        private void SelectTab(bool isLeftTab)
        {
            // A tap on the tab already selected does nothing and raises no event.
            if (isLeftTabSelected == isLeftTab)
            {
                return;
            }

            // Going through the property updates both tabs first, so handlers of the event read
            // the new IsLeftTabSelected.
            IsLeftTabSelected = isLeftTab;
            SelectedTabChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
