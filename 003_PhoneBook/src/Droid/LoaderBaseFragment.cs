/*
 * Base for fragments that swap their content for a loading, empty or error placeholder. Subclasses
 * supply the layout, a container inside it and the content view. OnCreateView inflates a shared
 * loader placeholder into that container, and SetViewState then toggles visibility between the
 * placeholder and the content while filling in the message for the state.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public abstract class LoaderBaseFragment : CustomizableFragment
    {
        protected enum FragViewState
        {
            Content,
            Loading,
            NoData,
            Error
        }

        //Abstracts
        protected abstract int LayoutId { get; }
        /// <summary>
        /// The container must hold the content view, because the content is looked up inside it and
        /// the placeholder is added to it.
        /// </summary>
        protected abstract int ContainerLayoutId { get; }
        protected abstract int ContentViewId { get; }

        //Fields

        private ViewGroup containerLayout;

        private View contentView;
        private View dummyView;

        private ProgressBar dummyProgressBar;
        private TextView dummyDescTextView;

        //Virtuals

        protected virtual bool ShowContentViewWhenNoData => false;

        /// <summary>
        /// Override any of these to change a state's message; an empty string hides the message
        /// line.
        /// </summary>
        protected virtual string LoadingStateText => GetText(Resource.String.txt_loading);
        protected virtual string NoDataStateText => GetText(Resource.String.txt_noData);
        protected virtual string ErrorStateText => GetText(Resource.String.txt_dummyDefaultErrorMessage);

        protected virtual Color DummyColor => GetColor(Android.Resource.Color.Transparent, null);

        //Fragment's members
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is rebuilt on each call, replacing any earlier one.
            view = inflater.Inflate(LayoutId, container, false);

            containerLayout = view.FindViewById<ViewGroup>(ContainerLayoutId);
            contentView = containerLayout.FindViewById(ContentViewId);

            dummyView = inflater.Inflate(Resource.Layout.lbl_loader, containerLayout, false);
            dummyView.SetBackgroundColor(DummyColor);
            dummyProgressBar = dummyView.FindViewById<ProgressBar>(Resource.Id.progress_bar);
            dummyDescTextView = dummyView.FindViewById<TextView>(Resource.Id.txt_desc);

            // The placeholder is added last, so it comes after the content view in the container.
            containerLayout.AddView(dummyView);

            // Starts with the content shown and the placeholder hidden.
            SetViewState(FragViewState.Content);

            return view;
        }

        protected void SetViewState(FragViewState viewState)
        {
            switch (viewState)
            {
                case FragViewState.Content:
                    dummyView.Visibility = ViewStates.Gone;
                    contentView.Visibility = ViewStates.Visible;
                    break;

                case FragViewState.Loading:
                case FragViewState.NoData:
                case FragViewState.Error:
                    // Content is hidden behind the placeholder, except in NoData when the subclass
                    // opts to keep it visible.
                    contentView.Visibility = (viewState == FragViewState.NoData && ShowContentViewWhenNoData) ? ViewStates.Visible : ViewStates.Gone;

                    dummyView.Visibility = ViewStates.Visible;

                    // The spinner appears only while loading; NoData and Error show just the
                    // message.
                    dummyProgressBar.Visibility = viewState == FragViewState.Loading ? ViewStates.Visible : ViewStates.Gone;

                    dummyDescTextView.Text = GetDummyDescTextForState(viewState);
                    dummyDescTextView.Visibility = string.IsNullOrEmpty(dummyDescTextView.Text) ? ViewStates.Gone : ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// Content, and any other value, maps to an empty text.
        /// </summary>
        protected string GetDummyDescTextForState(FragViewState viewState)
        {
            switch (viewState)
            {
                case FragViewState.Loading: return LoadingStateText;
                case FragViewState.NoData: return NoDataStateText;
                case FragViewState.Error: return ErrorStateText;
                default: return string.Empty;
            }
        }
    }
}
