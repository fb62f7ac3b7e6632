/*
 * Shows the document's pages in a scalable list and swaps that list for an animated loader while
 * pages load. State comes from a view model shared with the parent fragment. Its page state drives
 * the loader and list refresh, per-page events are forwarded to the adapter, and a loading error
 * navigates back. The same view model is the adapter's page source. Through IContentFragment the
 * screen joins a step flow: the action button is enabled only once pages are loaded, and the next
 * step is the RKD fragment.
 */
using PhoneBook.Droid.Utility.Lifecycle;
using AndroidX.Lifecycle;
using Com.Airbnb.Lottie;
using Utility.Scalable;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.OS;
using Android.Widget;
using AndroidX.Activity;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using PhoneBook.Droid.Modules.DocCreation.Content.RKD;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Pages
{
    public class PagesFragment : BaseUpdatableFragment, IContentFragment
    {
        private const string LogTag = "PagesFragment";

        /// <summary>
        /// Null when the parent is not a DocCreationFragment, which is why callers use a
        /// null-conditional call.
        /// </summary>
        private DocCreationFragment DocCreationParentFragment => ParentFragment as DocCreationFragment;
        private ScalableRecyclerView recyclerView;
        private PagesAdapter adapter;
        private FrameLayout loaderLayout;
        private LottieAnimationView loaderAnimView;

        /// <summary>
        /// Obtained through the parent fragment's provider, so this fragment and its parent share
        /// one instance.
        /// </summary>
        private ViewModel viewModel;

        public PagesFragment()
        {

        }

        private void ShowLoader()
        {
            // Keeps a running animation from being restarted when Loading states repeat.
            if (loaderAnimView.IsAnimating)
            {
                return;
            }
            loaderAnimView.SetAnimation("BlueDotsLoader.json");
            loaderAnimView.PlayAnimation();
            ViewUtil.MakeVisible(loaderLayout);
            ViewUtil.MakeGone(recyclerView);
        }

        private void HideLoader()
        {
            loaderAnimView.CancelAnimation();
            loaderAnimView.ClearAnimation();
            ViewUtil.MakeGone(loaderLayout);
            ViewUtil.MakeVisible(recyclerView);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The observers are tied to this fragment's lifecycle, so LiveData delivers only while
            // the fragment is started. That is after OnCreateView has created the views they
            // touch.
            viewModel =  new ViewModelProvider(RequireParentFragment()).Get<ViewModel>();
            viewModel.LoadingPagesErrorLE.Observe(this, new LiveDataObserver<object>(item =>
            {
                // A page loading error leaves this step by dispatching a back press. If the
                // fragment has no activity, nothing happens.
                Activity?.OnBackPressedDispatcher.OnBackPressed();
            }));

            viewModel.PagesStateLD.Observe(this, new LiveDataObserver<ViewModel.PagesState>(state =>
            {
                // The error state changes neither the loader nor the list, and it skips the parent
                // update.
                if (state == ViewModel.PagesState.Error)
                {
                    return;
                }

                if (state == ViewModel.PagesState.Loading)
                {
                    ShowLoader();
                }
                else
                {
                    // Any state other than Loading or Error counts as finished: the loader is
                    // hidden and the whole list is rebound.
                    HideLoader();
                    adapter.NotifyDataSetChanged();
                }

                // Lets the parent refresh its controls, including the action button whose enabled
                // state reads PagesLoaded.
                DocCreationParentFragment?.UpdateUI();
            }));

            viewModel.PageUpdatedLE.Observe(this, new LiveDataObserver<int>(pageIndex =>
            {
                adapter.OnPageUpdated(pageIndex);
            }));

            viewModel.PageRangeUpdatedLE.Observe(this, new LiveDataObserver<(int, int)>(range =>
            {
                adapter.OnPageRangeUpdated(range.Item1, range.Item2);
            }));

            // An existing adapter is reused, but it is always pointed at the current view model.
            if (adapter == null)
            {
                adapter = new PagesAdapter();
            }
            adapter.SetPagesSource(viewModel);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view hierarchy is built once and reused, so the recycler and loader fields stay
            // attached to the same views.
            if (view != null)
            {
                return view;
            }

            var parentLayout = new FrameLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            recyclerView = new ScalableRecyclerView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            var layoutManager = new ScalableLinearLayoutManager(Context);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.AddItemDecoration(new ItemMarginDecoration());
            recyclerView.SetAdapter(adapter);
            parentLayout.AddView(recyclerView);


            loaderLayout = Android.Views.LayoutInflater.From(Context).Inflate(Resource.Layout.view_doc_loader, null) as FrameLayout;
            loaderLayout.LayoutParameters = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // The loader starts hidden, and ShowLoader and HideLoader toggle it against the list.
            ViewUtil.SetVisibility(loaderLayout, false);
            parentLayout.AddView(loaderLayout);
            loaderAnimView = loaderLayout.FindViewById<LottieAnimationView>(Resource.Id.animationView);
            // A count of -1 repeats the animation until HideLoader cancels it.
            loaderAnimView.RepeatCount = -1;
            var tvMsg = loaderLayout.FindViewById<TextView>(Resource.Id.tvMsg);
            tvMsg.SetTextColor(GetColor(Resource.Color.colorProgressMsg));
            tvMsg.Text = "Загрузка и создание\nстраниц документа...";

            return view = parentLayout;
        }

        protected override void UpdateData()
        {
            // Nothing is bound here. Results reach the list only through the observers registered
            // in OnCreate.
            viewModel.GetPages();
        }

        bool IContentFragment.IsLast => false;

        string IContentFragment.ActionButtonText => "Далее";

        bool IContentFragment.CanBack => true;

        /// <summary>
        /// The next button stays disabled until the view model reports that pages are loaded.
        /// </summary>
        bool IContentFragment.ActionButtonEnabled => viewModel.PagesLoaded;

        Task<bool> IContentFragment.ValidateData()
        {
            return Task.FromResult(true);
        }

        Fragment IContentFragment.GetNextFragment()
        {
            return new RKDFragment();
        }

        void IContentFragment.OnFragmentSet()
        {
            // Each time the flow sets this fragment as the current step, the view model's cache is
            // cleared.
            viewModel.ClearCache();
        }

        void IContentFragment.UpdateFragmentData()
        {
        }
    }
}
