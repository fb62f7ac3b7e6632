/*
 * Lists the direct child departments of one department in a RecyclerView, with the department's
 * name as the header. The department is passed as name and server id in the arguments bundle.
 * Tapping a child opens another DepartmentsFragment when that child has children of its own, or
 * the subscribers list when it has none, so navigation goes down the tree one level per fragment.
 * The search button opens a search limited to this department's server id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using Icon = Android.Graphics.Drawables.Icon;
using R = Android.Resource;
using RelativeLayout = Android.Widget.RelativeLayout;
using Resource = PhoneBook.Droid.Resource;

namespace PhoneBook.Droid
{
    public class DepartmentsFragment : CustomizableFragment
    {
        const String departmentNameArgKey = "departmentNameArgKey";
        const String departmentServerIdArgKey = "departmentServerIdArgKey";
        private MainActivity MainActivity => Activity as MainActivity;
        private RecyclerView recyclerView;
        private BasePhoneBookAdapter adapter;
        private ToolbarImageButtonItem searchButtonItem;
        /// <summary>
        /// Only Name and ServerId go into the bundle; the Department object itself is not kept, so
        /// everything later is looked up again by server id.
        /// </summary>
        public static DepartmentsFragment NewInstance(Department department)
        {
            var fragment = new DepartmentsFragment();
            var arguments = new Bundle();
            arguments.PutString(departmentNameArgKey, department.Name);
            arguments.PutString(departmentServerIdArgKey, department.ServerId);
            fragment.Arguments = arguments;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The server id is read from Arguments when the button is clicked, not when the item
            // is created.
            searchButtonItem = new ToolbarImageButtonItem(Resource.Drawable.icon_search)
            {
                ClickAction = () => MainActivity.AddFragment(PhoneBookSearchFragment.NewInstance(Arguments.GetString(departmentServerIdArgKey)))
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returns the cached view; the adapter and its click handler are set up only once, and
            // the data is loaded only on first inflation.
            if (view != null) return view;
            view = inflater.Inflate(Resource.Layout.list_recycler, container, false);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.softwareListView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(MainActivity));
            adapter = new BasePhoneBookAdapter();
            adapter.DepartmentClicked += (s, department) =>
            {
                // Whether the tapped department is a branch or a leaf is decided at tap time from
                // DataManager.Instance's current data.
                if (DataManager.Instance.GetDirectChildsOfDepartmentByParentId(department.ServerId).Any())
                {
                    MainActivity.AddFragment(NewInstance(department));
                }
                else
                {
                    MainActivity.AddFragment(SubscribersFragment.NewInstance(department));
                }
            };
            recyclerView.SetAdapter(adapter);
            ReloadData();
            return view;
        }
        /// <summary>
        /// Rebuilds the header and list from the arguments and the current data, so it can be
        /// called again after the data changes.
        /// </summary>
        public void ReloadData()
        {
            adapter.SetTitleData(Arguments.GetString(departmentNameArgKey));

            // Sorted by Order, then by Name. For example, (1,"B"), (1,"A"), (0,"C") come out as C,
            // A, B.
            var adapterData = dataManager
                .GetDirectChildsOfDepartmentByParentId(Arguments.GetString(departmentServerIdArgKey))
                .OrderBy(x => x.Order)
                .ThenBy(x => x.Name)
                .ToList();
            adapter.SetData(adapterData);
        }

        /// <summary>
        /// R is aliased to Android.Resource, so these are platform color ids: the same white for
        /// the app bar and the status bar.
        /// </summary>
        public override int AppBarColorResId => R.Color.White;
        public override int StatusBarColorResId => R.Color.White;
        public override int IconResId => Resource.Drawable.icon_close;
        public override IEnumerable<ToolbarBaseItem> RightButtonItems => new[] { searchButtonItem };
    }
}
