/*
 * Lists the subscribers of one department. NewInstance stores the department's name, server id and
 * group id in Arguments, and every later step reads them from there. OnCreate builds the search
 * toolbar button and the adapter. OnCreateView inflates the list once and starts the first load.
 * ReloadData reads the adapter's current sort type, runs the query on a background task, and hands
 * the adapter titled sections. A sort change in the adapter triggers another reload, and tapping a
 * subscriber opens their profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using Utility;
using Bundle = Android.OS.Bundle;
using LayoutInflater = Android.Views.LayoutInflater;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace PhoneBook.Droid
{
	public class SubscribersFragment : CustomizableFragment
	{
		private const string departmentNameArgKey = "departmentNameArgKey";
		private const string departmentServerIdArgKey = "departmentServerIdArgKey";
		private const string departmentGroupIdArgKey = "departmentGroupIdArgKey";

		private RecyclerView recyclerView;
		private SubscribersAdapter adapter;
		private ToolbarImageButtonItem searchButtonItem;

		private MainActivity MainActivity => Activity as MainActivity;

		public static SubscribersFragment NewInstance(Department department)
		{
			var fragment = new SubscribersFragment();
			var args = new Bundle();
			args.PutString(departmentNameArgKey, department.Name);
			args.PutString(departmentServerIdArgKey, department.ServerId);
			args.PutString(departmentGroupIdArgKey, department.GroupId);
			fragment.Arguments = args;
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			searchButtonItem = new ToolbarImageButtonItem(Resource.Drawable.search)
			{
				ClickAction = () =>
				{
					var fragment = PhoneBookSearchFragment.NewInstance(Arguments.GetString(departmentServerIdArgKey));
					MainActivity.AddFragment(fragment);
				}
			};
			adapter = new SubscribersAdapter(Arguments.GetString(departmentNameArgKey));
			adapter.SubscriberClicked += Adapter_SubscriberClicked;
			// ReloadData is started without awaiting, so the handler returns at once and the
			// adapter is refilled when the query finishes.
			adapter.SortTypeChanged += (_, sortType) => ReloadData().DoNotAwait();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The inflated view is kept after the first call. When the view is requested again,
			// the existing list is returned and no new load starts.
			if (view != null)
			{
				return view;
			}
			view = inflater.Inflate(Resource.Layout.fragment_department_views, container, false);
			recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
			recyclerView.SetAdapter(adapter);
			ReloadData().DoNotAwait();
			return view;
		}

		public async Task ReloadData()
		{
			string departmentServerId = Arguments.GetString(departmentServerIdArgKey);
			string departmentGroupId = Arguments.GetString(departmentGroupIdArgKey);
			TupleList<string, List<SubscriberBase>> dataList = new TupleList<string, List<SubscriberBase>>();
			// The adapter first gets the empty list so old rows disappear while loading. The same
			// list instance is filled after the await and passed again at the end.
			adapter.SetData(dataList);
			SubscriberSortType sortType = adapter.SortType;
			switch (sortType)
			{
				case SubscriberSortType.Rank:
					// Rank order sorts by VipType descending, then Order, then Fio. The result is
					// a single section with an empty header.
					List<SubscriberBase> subscriberList = await Task.Run(() => dataManager.GetSubscriberBaseListByDepartmentServerId(departmentServerId)
						.OrderByDescending(s => s.VipType).ThenBy(s => s.Order).ThenBy(s => s.Fio).ToList());
					dataList.Add(string.Empty, subscriberList);
					break;
				case SubscriberSortType.Subdivisions:
					// This branch queries by the group id, not the server id. It makes one section
					// per organization unit, titled with the unit's name, and skips units with no
					// subscribers.
					List<OrganizationUnit> organizationUnitList = await Task.Run(() => dataManager.GetOrganizationUnitWithSubscribers(departmentGroupId)
						.Where(x => x.Subscribers.Any()).ToList());
					foreach (OrganizationUnit organizationUnit in organizationUnitList)
					{
						dataList.Add(organizationUnit.Name, organizationUnit.Subscribers);
					}
					break;
				// A sort type with no case here leaves the list empty.
				case SubscriberSortType.Alphabet:
					List<SubscriberBase> subscriberList2 = await Task.Run(() => dataManager.GetSubscriberBaseListByDepartmentServerId(departmentServerId)
						.OrderBy(s => s.Fio).ToList());
					dataList.Add(string.Empty, subscriberList2);
					break;
			}
			adapter.SetData(dataList);
		}

		private void Adapter_SubscriberClicked(object sender, SubscriberBase subscriber)
		{
			MainActivity.AddFragment(ProfileFragment.NewInstance(subscriber.ServerId), null);
		}

		public override int IconResId => Resource.Drawable.ic_arrow_back_black_24dp;

		public override int AppBarColorResId => Resource.Color.background;

		public override int StatusBarColorResId => AppBarColorResId;

		public override IEnumerable<ToolbarBaseItem> RightButtonItems => new ToolbarImageButtonItem[] { searchButtonItem };
	}
}
