/*
 * A modal in which the user picks one Resolution project and confirms with a button whose text the
 * caller supplies. NewInstance puts the projects and that text into fields and also writes them
 * into Arguments, the projects as JSON. OnCreate restores them from Arguments only when action is
 * still null, which happens when the instance was made with the empty constructor. The content
 * view inflates fragment_chooseproject and hands the projects to a ResolutionProjectView. On each
 * resume, the bottom padding of that view is set to the space the action button takes. Cancel only
 * dismisses the modal. The action button dismisses it and raises Choosed with the selected
 * project.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;

namespace PhoneBook.Droid
{
    public class ChooseProjectFragment : BaseModalFragment
    {
        private const string ProjectsArgKey = "projects";
        private const string ActionArgKey = "action";

        /// <summary>
        /// This list is filled either by NewInstance or, after recreation, by OnCreate.
        /// </summary>
        private readonly List<Resolution> projects = new List<Resolution>();

        public event EventHandler<Resolution> Choosed;

        private Button cancelButton;
        private ResolutionProjectView resolutionProjectView;
        private Button actionButton;

        /// <summary>
        /// A null value here signals that NewInstance did not set up this instance.
        /// </summary>
        private string action;

        public ChooseProjectFragment()
        {

        }

        protected override bool InFullScreen => true;

        protected override bool IsBottomSheet => false;

        /// <summary>
        /// Projects and the button text are also kept in Arguments, so a fragment that the system
        /// recreates through the empty constructor takes them back in OnCreate.
        /// </summary>
        public static ChooseProjectFragment NewInstance(IEnumerable<Resolution> projects, string action)
        {
            var newFragment = new ChooseProjectFragment();

            newFragment.projects.AddRange(projects);
            newFragment.action = action;
            newFragment.Arguments = new Bundle();
            newFragment.Arguments.PutString(ProjectsArgKey, JsonConvert.SerializeObject(newFragment.projects));
            newFragment.Arguments.PutString(ActionArgKey, action);
            return newFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (action == null)
            {
                // The projects are deserialized from the JSON that NewInstance stored under
                // ProjectsArgKey.
                projects.AddRange(JsonConvert.DeserializeObject<List<Resolution>>(Arguments.GetString(ProjectsArgKey)));
                action = Arguments.GetString(ActionArgKey);
            }
        }


        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_chooseproject, null, false);

            cancelButton = view.FindViewById<Button>(Resource.Id.Resolution_cancelButton);
            cancelButton.Text = Context.GetText(Resource.String.ButtonCancel);

            resolutionProjectView = view.FindViewById<ResolutionProjectView>(Resource.Id.ChooseProject_view_project);
            resolutionProjectView.InnerOffsetHorizontal = Resources.GetDimensionInt(Resource.Dimension.padding_medium);
            resolutionProjectView.SetTitle(GetText(Resource.String.ChooseProjectTitle));
            resolutionProjectView.SetData(projects, 0);

            actionButton = view.FindViewById<Button>(Resource.Id.Resolution_apply);
            actionButton.Text = action;

            // SetOutlineSpotShadowColor exists only from API 28 (P), so the elevation and shadow
            // colour are set only there.
            if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.P)
            {
                actionButton.Elevation = Context.Resources.GetDimension(Resource.Dimension.elevation_small);
                actionButton.SetOutlineSpotShadowColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.action_button_spot_shadow)));
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Runs on every resume, measuring the button before reading its height.
            UpdateContentOffset();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            cancelButton.Click += CancelButton_Click;
            actionButton.Click += ActionButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            cancelButton.Click -= CancelButton_Click;
            actionButton.Click -= ActionButton_Click;
        }

        private void UpdateContentOffset()
        {
            ViewUtil.Measure(actionButton);

            var layoutParams = actionButton.LayoutParameters as ViewGroup.MarginLayoutParams;
            // The offset is the top margin, plus the measured height, plus the bottom margin. For
            // example, 16 + 48 + 16 gives 80 px of bottom padding on the project view.
            int offset = layoutParams.TopMargin + actionButton.MeasuredHeight + layoutParams.BottomMargin;

            ViewUtil.SetPaddingBottom(resolutionProjectView, offset);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            // Dismiss is called before Choosed is raised, so handlers run after the modal has been
            // asked to close.
            Dismiss();

            Choosed?.Invoke(this, resolutionProjectView.SelectedProject);
        }
    }
}
