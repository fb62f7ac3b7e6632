/*
 * Base for list screens. It builds a RecyclerView inside a pull-to-refresh layout from layout and
 * view ids that subclasses supply, sends refresh gestures to SetNeedsUpdateData and sends
 * scrolling to OnScroll. The adapter and layout manager are created once per fragment instance in
 * OnCreate and reused by every view this fragment inflates.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

namespace PhoneBook.Droid;

public abstract class BaseUpdatableCollectionFragment<T> : BaseUpdatableFragment
    where T : RecyclerView.Adapter
{
    protected SwipeRefreshLayout SwipeRefreshLayout { get; private set; }

    protected RecyclerView RecyclerView { get; private set; }

    protected T Adapter { get; private set; }

    protected LinearLayoutManager LayoutManager { get; private set; }

    protected abstract int LayoutId { get; }

    protected abstract int SwipeRefreshLayoutId { get; }

    protected abstract int RecyclerViewId { get; }

    protected abstract T CreateAdapter();

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        Adapter = CreateAdapter();
        LayoutManager = CreateLayoutManager();
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // An already inflated view is returned as is, so the handlers below are attached only once
        // per inflated view.
        if (view != null)
        {
            return view;
        }
        view = inflater.Inflate(LayoutId, container, false);
        SwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(SwipeRefreshLayoutId);
        SwipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
        RecyclerView = view.FindViewById<RecyclerView>(RecyclerViewId);
        // The layout manager is set before the adapter. CreateItemDecoration defaults to
        // ItemMarginDecoration.
        RecyclerView.SetLayoutManager(LayoutManager);
        RecyclerView.AddItemDecoration(CreateItemDecoration());
        RecyclerView.SetAdapter(Adapter);
        RecyclerView.ScrollChange += RecyclerView_ScrollChange;
        return view;
    }

    protected virtual LinearLayoutManager CreateLayoutManager()
    {
        return new LinearLayoutManager(Context);
    }

    protected virtual RecyclerView.ItemDecoration CreateItemDecoration()
    {
        return new ItemMarginDecoration();
    }

    protected virtual void OnScroll()
    {
    }

    private void RecyclerView_ScrollChange(object sender, View.ScrollChangeEventArgs e)
    {
        OnScroll();
    }

    protected virtual void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
    {
        // While the fragment is resumed, this runs UpdateData immediately.
        SetNeedsUpdateData();
    }
}
