/*
 * Runs one asynchronous action behind a full-screen loader, then moves on to a next screen.
 * OnCreate goes straight to GoNext when the subclass reports that no action is needed. Otherwise
 * OnResume starts the action the first time the fragment resumes. StartAction shows the Lottie
 * loader, awaits the subclass's PerformAction, hides the loader, and then calls OnActionSuccess
 * (which calls GoNext by default) or OnActionFailed. GoNext starts the Intent stored in Arguments
 * under NextIntentArgKey, if there is one, and finishes the host activity.
 */
using System;
using System.Threading.Tasks;
using Utility;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Airbnb.Lottie;

namespace PhoneBook.Droid
{
    public abstract class BaseActionFragment : BaseFragment
    {
        /// <summary>
        /// Arguments key under which subclasses store the Intent that GoNext starts.
        /// </summary>
        protected const string NextIntentArgKey = "NextIntent";


        private ViewGroup loaderLayout;
        private LottieAnimationView animationView;
        private TextView loaderTitleView;


        public BaseActionFragment()
        {
        }


        protected string LogTag => GetType().Name;


        protected virtual string LoaderTitle => null;

        protected abstract bool IsActionRequired { get; }

        protected bool IsActionStarted { get; private set; }

        protected bool ActionHasBeenStartedAtLeastOnce { get; private set; }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returns the inherited cached view, so the loader widgets are bound only on the first
            // inflation.
            if (view != null)
            {
                return view;
            }


            view = inflater.Inflate(Resource.Layout.fragment_base_action, container, false);

            loaderLayout = view.FindViewById<ViewGroup>(Resource.Id.common_loader);
            animationView = view.FindViewById<LottieAnimationView>(Resource.Id.lottie_anim_view);
            // Loops the loader animation for as long as the loader layout is visible.
            animationView.RepeatCount = LottieDrawable.Infinite;
            loaderTitleView = view.FindViewById<TextView>(Resource.Id.loader_text);
            loaderTitleView.Text = LoaderTitle;


            return view;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            if (!IsActionRequired)
            {
                GoNext();
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // ActionHasBeenStartedAtLeastOnce stops later resumes, such as coming back after a
            // failure, from rerunning the action on their own.
            if (IsActionRequired && !ActionHasBeenStartedAtLeastOnce)
            {
                StartAction().DoNotAwait();
            }
        }


        protected abstract Task<bool> PerformAction();

        protected virtual void OnActionSuccess()
        {
            GoNext();
        }

        protected abstract void OnActionFailed();




        protected void GoNext()
        {
            // Arguments is null when no next intent was given; in that case the activity is only
            // finished.
            Intent nextIntent = (Intent)Arguments?.GetParcelable(NextIntentArgKey);

            if (nextIntent != null)
            {
                StartActivity(nextIntent);
            }


            Activity?.Finish();
        }

        protected async Task StartAction()
        {
            if (IsActionStarted)
            {
                return;
            }
            // Both flags are set before the first await, so a second call made during
            // PerformAction returns at the guard above.
            ActionHasBeenStartedAtLeastOnce = true;
            IsActionStarted = true;


            ShowLoader();
            bool success = await PerformAction();
            HideLoader();

            // Cleared before the callbacks, so OnActionSuccess or OnActionFailed may call
            // StartAction again to retry.
            IsActionStarted = false;
            if (success)
            {
                OnActionSuccess();
            }
            else
            {
                OnActionFailed();
            }
        }

        private void ShowLoader()
        {
            animationView.SetAnimation("BlueDotsLoader.json");

            animationView.PlayAnimation();


            ViewUtil.SetVisibility(loaderLayout, true);
        }

        private void HideLoader()
        {
            ViewUtil.SetVisibility(loaderLayout, false);

            animationView.ClearAnimation();
        }
    }
}
