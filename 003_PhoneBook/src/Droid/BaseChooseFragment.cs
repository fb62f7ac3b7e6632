/*
 * Builds a modal's content as a vertical stack of a header, a thin separator line and a view that
 * the subclass creates. Subclasses supply CreateContentView and HeaderText, and override
 * ConfigureContentView to fill that view. UpdateTitle and UpdateContentView re-apply the title and
 * the configuration later. Before OnCreateContentView runs, headerView and ContentView are still
 * null, so both calls then do nothing.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public abstract class BaseChooseFragment<ContentViewT> : BaseModalFragment where ContentViewT : View
    {
        private ModalHeaderView headerView;
        private View separator;

        public BaseChooseFragment()
        {
        }

        protected ContentViewT ContentView { get; private set; }

        public abstract string HeaderText { get; }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            int horizontalOffset = GetDimensionInt(Resource.Dimension.padding_medium);

            var view = new LinearLayout(Context);
            view.Orientation = Orientation.Vertical;

            // The header's horizontal inner offset is padding_medium, the same value subclasses
            // use for their rows.
            headerView = new ModalHeaderView(Context);
            headerView.InnerOffsetHorizontal = horizontalOffset;
            view.AddView(headerView);

            separator = new View(Context);
            // The separator spans the full width, and its height is the separator_width dimension.
            separator.LayoutParameters = new ViewGroup.MarginLayoutParams(
                                                    ViewGroup.LayoutParams.MatchParent,
                                                    GetDimensionInt(Resource.Dimension.separator_width));
            separator.SetBackgroundColor(GetColor(Resource.Color.divider_color));
            view.AddView(separator);

            // CreateContentView must run before ConfigureContentView, because subclasses set up
            // fields there that their configuration reads.
            ContentView = CreateContentView();
            view.AddView(ContentView);

            UpdateTitle();
            ConfigureContentView(ContentView);

            return view;
        }

        protected abstract ContentViewT CreateContentView();

        private Color GetColor(int colorId)
        {
            return ViewUtil.GetColor(colorId);
        }

        protected void UpdateTitle()
        {
            // Before the view exists this sets nothing; OnCreateContentView calls it again once
            // headerView is created.
            headerView?.SetTitle(HeaderText);
        }

        protected void UpdateContentView()
        {
            // Data set before the view is built is applied later, when OnCreateContentView calls
            // ConfigureContentView itself.
            if (ContentView == null)
            {
                return;
            }

            ConfigureContentView(ContentView);
        }

        protected virtual void ConfigureContentView(ContentViewT contentView)
        {
        }

        protected float GetDimension(int dimenId)
        {
            return Context.Resources.GetDimension(dimenId);
        }
    }
}
