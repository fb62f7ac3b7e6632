/*
 * Base for settings screens that show a RecyclerView list. OnCreateView inflates the shared layout
 * once, asks the subclass for its adapter through CreateAdapter and attaches it with a vertical
 * LinearLayoutManager. The helper methods hand out fresh spacer items for subclasses to place in
 * their lists.
 */
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
    public abstract class BaseSettingsFragment<T> : CustomizableFragment
        where T : RecyclerView.Adapter
    {
        protected RecyclerView RecyclerView
        {
            get;
            private set;
        }

        protected T Adapter
        {
            get;
            private set;
        }

        public override int StatusBarColorResId
        {
            get
            {
                return Resource.Color.accentColor;
            }
        }

        public override int AppBarColorResId
        {
            get
            {
                return Resource.Color.accentColor;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Reuses the view already built, so Adapter and RecyclerView are created only on the
            // first call and keep their state.
            if (view is not null)
            {
                return view;
            }

            view = inflater.Inflate(Resource.Layout.fr_settings_list, container, false);
            Adapter = CreateAdapter();
            RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.fr_settings_list);
            RecyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            RecyclerView.SetAdapter(Adapter);

            return view;
        }

        protected GapSettingItem GetGapItem()
        {
            return new GapSettingItem();
        }

        protected SeparatorSettingItem GetSeparatorItem()
        {
            return new SeparatorSettingItem();
        }

        protected SectionSeparatorSettingItem GetSectionSeparatorItem()
        {
            return new SectionSeparatorSettingItem();
        }

        /// <summary>
        /// Called once from OnCreateView, so any data the adapter needs must be ready before then.
        /// </summary>
        protected abstract T CreateAdapter();
    }
}
