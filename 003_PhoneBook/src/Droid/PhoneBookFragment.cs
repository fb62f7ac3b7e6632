/*
 * The root phone book screen lists the actual departments from the data manager. It remembers
 * which sync result the displayed list came from. When the cached view is reused,
 * ActualizeDataIfNeeded reloads only after a newer successful sync, or when there is no sync
 * result yet but department sync has ended. Tapping a department opens its sub-departments if it
 * has any, and its subscribers otherwise.
 */
using PhoneBook.Core;
using PhoneBook.Core.Utility;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Utility;

using IOException = System.IO.IOException;

namespace PhoneBook.Droid
{
    public class PhoneBookFragment : CustomizableFragment
    {
        private RecyclerView recyclerView;
        private PhoneBookAdapter adapter;
        /// <summary>
        /// The sync result in force at the last reload; compared by LastSyncDateTime to detect
        /// newer data.
        /// </summary>
        private LastSyncResult dataActualForSyncResult;
        private ToolbarImageButtonItem searchButtonItem;

        public static PhoneBookFragment NewInstance()
        {
            return new PhoneBookFragment();
        }

        private MainActivity MainActivity => Activity as MainActivity;

        public override int StatusBarColorResId => Resource.Color.color_light_main;

        public override int AppBarColorResId => Resource.Color.color_light_main;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems =>
            new ToolbarImageButtonItem[] { searchButtonItem };

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            searchButtonItem = new ToolbarImageButtonItem(Resource.Drawable.search_icon)
            {
                ClickAction = () =>
                {
                    MainActivity.AddFragment(PhoneBookSearchFragment.NewInstance());
                }
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reuse path: the adapter and list already exist, so only a reload check is needed.
            if (view != null)
            {
                ActualizeDataIfNeeded();
                return view;
            }

            view = inflater.Inflate(Resource.Layout.fragment_phone_book, container, false);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.phone_book_recycler_view);

            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

            adapter = new PhoneBookAdapter();
            adapter.DepartmentClicked += (_, department) =>
            {
                GoToDepartament(department);
            };
            recyclerView.SetAdapter(adapter);

            // Sets the list's title from the phone book title text before any department data is
            // loaded.
            adapter.SetTitleData(GetString(Resource.String.phone_book_title_text));

            ReloadData();

            return view;
        }

        public void ReloadData()
        {
            // Without user data nothing loads and the recorded sync result stays unchanged, so the
            // next ActualizeDataIfNeeded tries again.
            if (dataManager.GetUserData() == null)
            {
                return;
            }

            adapter.SetData(GetDepartments());
            // Recorded after the data is set; it marks which sync this list reflects.
            dataActualForSyncResult = dataManager.GetLastSyncResult();
        }

        private List<Department> GetDepartments()
        {
            var rootDepartments = dataManager.GetRootDepartments();
            return DepartmentHelper.GetActualDepartments(rootDepartments);
        }

        private void ActualizeDataIfNeeded()
        {
            var dataSyncResult = dataManager.GetLastSyncResult();
            // With no sync result yet, the list reloads only once department sync has ended.
            if (dataSyncResult == null)
            {
                if (dataManager.IsDepartmentSyncEnded)
                {
                    ReloadData();
                }

                return;
            }

            // A failed sync keeps the current list.
            if (!dataSyncResult.SyncResult.IsSuccessful)
            {
                return;
            }

            // The same sync timestamp means the list is already up to date. A null record always
            // leads to a reload.
            if (dataActualForSyncResult != null &&
                dataSyncResult.LastSyncDateTime.Equals(dataActualForSyncResult.LastSyncDateTime))
            {
                return;
            }

            ReloadData();
        }

        private void GoToDepartament(Department department)
        {
            // Any direct child department makes this a branch screen; a department without
            // children shows its subscribers.
            if (dataManager.GetDirectChildsOfDepartmentByParentId(department.ServerId).Any())
            {
                MainActivity.AddFragment(DepartmentsFragment.NewInstance(department));
            }
            else
            {
                MainActivity.AddFragment(SubscribersFragment.NewInstance(department));
            }
        }

        public override bool IsTabBarVisible => true;
    }
}
