/*
 * Builds modal dialogs in which the user writes a comment and confirms a decision on a document,
 * plus two bottom-sheet option menus. The generic base lays out a header, a hidden loader, a
 * scrollable content view and an action button. It keeps its own Comment in sync with the content
 * view, and on an action click it dismisses itself and raises ActionButtonClicked. Subclasses
 * supply the titles, the content view and the decision object. Text templates opened from the
 * content view are appended to the comment, and ReturnToInitiatorFragment turns the comment into a
 * Refuse decision for the document.
 */
using System;
using AndroidX.Core.Content;
using Android.OS;
using AndroidX.Core.Widget;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Com.Airbnb.Lottie;
using PhoneBook.Droid.AndroidUtils;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    public abstract partial class MakeDecisionFragment<ContentViewT, DecisionT> : BaseModalFragment
        where ContentViewT : MakeDecisionContentView
    {
        /// <summary>
        /// Key under which the DocumentContext string is kept in the fragment's Arguments bundle.
        /// </summary>
        private const string DocumentContextArgKey = "documentContextArg";

        protected abstract string Title { get; }
        protected abstract string ActionButtonTitle { get; }
        /// <summary>
        /// Has no setter or initializer, so unless a subclass overrides it this is the enum's
        /// default value; it is passed to TextTemplateFragment.NewInstance when templates are
        /// requested.
        /// </summary>
        protected virtual TextTemplateType TextTemplateType { get; }
        /// <summary>
        /// Read once, at the end of OnCreateContentView, through SetActionButtonState.
        /// </summary>
        protected abstract bool InitialActionButtonEnabled { get; }

        public event EventHandler ActionButtonClicked;

        /// <summary>
        /// Starts empty and is updated by SetComment, by the content view's CommentChanged event
        /// and by template selection; subclasses read it in GetDecision.
        /// </summary>
        protected string Comment { get; private set; } = string.Empty;
        /// <summary>
        /// Assigned only through SetDocument; GetTemplate in ReturnToInitiatorFragment reads
        /// Document.ServerId, so the document must be set before a decision is requested.
        /// </summary>
        protected FullDocument Document { get; private set; }

        private LinearLayout ContentScrollViewContainer { get; set; }

        protected MakeDecisionHeaderView HeaderView { get; private set; }
        protected FrameLayout LoaderLayout { get; private set; }
        protected LottieAnimationView AnimationView { get; private set; }
        protected TextView LoaderTitleView { get; private set; }
        protected NestedScrollView ContentScrollView { get; private set; }
        protected LinearLayout ContentContainerView { get; private set; }
        protected ContentViewT ContentView { get; private set; }
        protected LinearLayout ButtonContainerView { get; private set; }
        protected Button ActionButton { get; private set; }

        /// <summary>
        /// Null when the hosting activity is not a BaseFragmentActivity; it is used to show the
        /// text template dialog.
        /// </summary>
        protected BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        /// <summary>
        /// Stored as a string in Arguments rather than in a field. The getter re-parses it with
        /// FromString on every read, and the setter creates the bundle on first use and stores null
        /// as a null string.
        /// </summary>
        public DocumentContext DocumentContext
        {
            get => DocumentContext.FromString(Arguments?.GetString(DocumentContextArgKey));
            set
            {
                if (Arguments == null)
                    Arguments = new Bundle();
                Arguments.PutString(DocumentContextArgKey, value?.ToString());
            }
        }

        protected override bool IsBottomSheet => false;
        /// <summary>
        /// The order of the AddView calls gives the vertical order: header, the loader (hidden at
        /// first), the weighted scroll area (scroll view, then content container, then content
        /// view), and the button container at the bottom.
        /// </summary>
        protected override Android.Views.View OnCreateContentView(Android.Views.LayoutInflater inflater)
        {
            var innerMarginsHorizontal = GetDimensionInt(Resource.Dimension.inner_margins_horizontal);
            var marginsBottom = GetDimensionInt(Resource.Dimension.margins_bottom);
            var actionBtnTopMarginsBottom = GetDimensionInt(Resource.Dimension.action_btn_top_margins_bottom);

            var layout = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };

            HeaderView = new MakeDecisionHeaderView(Context) { InnerOffsetHorizontal = innerMarginsHorizontal };
            HeaderView.SetTitle(Title);
            layout.AddView(HeaderView);

            LoaderLayout = inflater.Inflate(Resource.Layout.v_loader, null) as FrameLayout;
            LoaderLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ViewUtil.SetVisibility(LoaderLayout, false);
            layout.AddView(LoaderLayout);
            AnimationView = LoaderLayout.FindViewById<LottieAnimationView>(Resource.Id.animation_view);
            // -1 makes the Lottie animation loop indefinitely until the loader is hidden.
            AnimationView.RepeatCount = -1;
            LoaderTitleView = LoaderLayout.FindViewById<TextView>(Resource.Id.loader_title_view);
            LoaderTitleView.Text = GetText(Resource.String.loading_text);

            // Weight 1 with a WrapContent height lets the scroll area take the space left between
            // the header and the button container, so the button stays on screen.
            ContentScrollViewContainer = new LinearLayout(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1f),
            };
            layout.AddView(ContentScrollViewContainer);

            ContentScrollView = new NestedScrollView(Context);
            ContentScrollViewContainer.AddView(ContentScrollView);

            ContentContainerView = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical,
            };
            ContentScrollView.AddView(ContentContainerView);

            ContentView = CreateContentView();
            ContentView.InnerOffsetHorizontal = innerMarginsHorizontal;
            ContentContainerView.AddView(ContentView);

            // Runs after ContentView is assigned, so the base implementation can push any Comment
            // set before view creation into the new view.
            ConfigureContentView(ContentView);

            ButtonContainerView = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical,
            };
            ButtonContainerView.SetPadding(innerMarginsHorizontal, actionBtnTopMarginsBottom,
                innerMarginsHorizontal, marginsBottom);
            // With clipping off, the action button's elevation shadow can draw into the padding
            // instead of being cut at the container's edges.
            ButtonContainerView.SetClipToPadding(false);
            ButtonContainerView.SetClipChildren(false);
            layout.AddView(ButtonContainerView);

            var styleRes = Resource.Style.GreenButtonStyle;
            ActionButton = new Button(new ContextThemeWrapper(Context, styleRes), null, styleRes)
            {
                Text = ActionButtonTitle,
                TextAlignment = Android.Views.TextAlignment.Center,
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            // SetOutlineSpotShadowColor is only available from API level 28, hence the version
            // check here and in SetActionButtonState.
            if ((int)Build.VERSION.SdkInt >= 28)
            {
                ActionButton.Elevation = GetDimension(Resource.Dimension.shadow_elevation_large);
                ActionButton.SetOutlineSpotShadowColor(new Color(ContextCompat.GetColor(Context, Resource.Color.accentColor)));
            }
            ButtonContainerView.AddView(ActionButton);

            // Applied after the button is styled, so a disabled initial state removes the
            // elevation and shadow set just above.
            SetActionButtonState(InitialActionButtonEnabled);

            return layout;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Titles are re-read from the overridable properties each time the fragment resumes.
            UpdateTitle();
            UpdateActionTitle();
        }

        protected override void OnShowDialog()
        {
            base.OnShowDialog();
            (ContentView as MakeDecisionContentView)?.ShowKeyboardForCommentView();
        }

        /// <summary>
        /// Every handler added here has a matching removal in UnsubscribeEvents; both lists must
        /// change together, or handlers would pile up across subscribe cycles.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            DialogContentView.Click += HandleHideKeyboard;
            HeaderView.CloseClicked += HeaderView_CloseClicked;
            ContentView.CommentChanged += ContentView_CommentChanged;
            ContentView.ShowTextTemplatesRequired += ContentView_ShowTextTemplatesRequired;
            ContentView.Click += HandleHideKeyboard;
            ActionButton.Click += ActionButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            DialogContentView.Click -= HandleHideKeyboard;
            HeaderView.CloseClicked -= HeaderView_CloseClicked;
            ContentView.CommentChanged -= ContentView_CommentChanged;
            ContentView.ShowTextTemplatesRequired -= ContentView_ShowTextTemplatesRequired;
            ContentView.Click -= HandleHideKeyboard;
            ActionButton.Click -= ActionButton_Click;
        }

        /// <summary>
        /// Hides the content and the buttons and starts the looping animation; HideLoader reverses
        /// each step.
        /// </summary>
        public void ShowLoader()
        {
            ViewUtil.SetVisibility(ContentScrollView, false);
            ViewUtil.SetVisibility(ButtonContainerView, false);
            AnimationView.SetAnimation("BlueDotsLoader.json");
            AnimationView.PlayAnimation();
            ViewUtil.SetVisibility(LoaderLayout, true);
        }

        public void HideLoader()
        {
            ViewUtil.SetVisibility(LoaderLayout, false);
            AnimationView.ClearAnimation();
            ViewUtil.SetVisibility(ContentScrollView, true);
            ViewUtil.SetVisibility(ButtonContainerView, true);
        }

        public abstract DecisionT GetDecision();
        protected abstract DecisionT GetTemplate();

        protected void SetDocument(FullDocument document)
        {
            Document = document;
        }

        /// <summary>
        /// A null comment is stored as empty. If the view does not exist yet, the stored value
        /// reaches it later through ConfigureContentView.
        /// </summary>
        public void SetComment(string comment)
        {
            Comment = comment ?? string.Empty;
            ContentView?.SetComment(Comment);
        }

        /// <summary>
        /// Returns quietly before the view is built. On API 28 and above, a disabled button also
        /// loses its elevation and gets a transparent shadow colour.
        /// </summary>
        protected void SetActionButtonState(bool enabled)
        {
            if (ActionButton == null)
                return;
            ActionButton.Enabled = enabled;
            if ((int)Build.VERSION.SdkInt >= 28)
            {
                ActionButton.Elevation = enabled ? GetDimension(Resource.Dimension.shadow_elevation_large) : 0;
                var colorRes = enabled ? Resource.Color.accentColor : Android.Resource.Color.Transparent;
                ActionButton.SetOutlineSpotShadowColor(new Color(ContextCompat.GetColor(Context, colorRes)));
            }
        }

        protected void UpdateTitle()
        {
            HeaderView?.SetTitle(Title);
        }

        protected void UpdateActionTitle()
        {
            if (ActionButton == null)
                return;
            ActionButton.Text = ActionButtonTitle;
        }

        /// <summary>
        /// Re-runs ConfigureContentView on an existing view, for example after subclass state has
        /// changed; it does nothing before view creation.
        /// </summary>
        protected void UpdateContentView()
        {
            if (ContentView == null)
                return;
            ConfigureContentView(ContentView);
        }

        protected virtual void ConfigureContentView(ContentViewT contentView)
        {
            contentView.SetComment(Comment);
        }

        protected void RaiseActionBtnClicked()
        {
            ActionButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Dismisses first, so ActionButtonClicked subscribers run after the dialog is already
        /// closing.
        /// </summary>
        protected virtual void OnActionBtnClicked()
        {
            Dismiss();
            RaiseActionBtnClicked();
        }

        protected abstract ContentViewT CreateContentView();

        private float GetDimension(int dimenId)
        {
            return Context.Resources.GetDimension(dimenId);
        }

        private void ContentView_CommentChanged(object sender, string comment)
        {
            Comment = comment;
        }

        /// <summary>
        /// The template sheet's height is the screen height minus the scroll view's top, the top
        /// margin and half the comment field's height. Example: 2000 − 300 − 40 − 200/2 = 1560 px.
        /// This lets the sheet cover the screen below the middle of the comment field.
        /// </summary>
        private void ContentView_ShowTextTemplatesRequired(object sender, EventArgs e)
        {
            var screenHeight = Context.Resources.DisplayMetrics.HeightPixels;
            var commentViewRect = ContentView.GetCommentViewRect();
            var marginsTop = GetDimensionInt(Resource.Dimension.margins_top);
            var fragmentHeight = screenHeight - ViewUtil.GetRelativeTop(ContentScrollView) - marginsTop - commentViewRect.Height() / 2;
            // The huge bottom padding gives the scroll view enough range to bring the comment
            // field to the top even when the content is short. Measuring and laying out the scroll
            // view immediately lets ScrollTo see that range before the next layout pass.
            ContentContainerView.SetPadding(0, 0, 0, 1000000);
            ViewUtil.SetMeasuredSize(ContentScrollView, ContentScrollView.Width, ContentScrollView.Height);
            ContentScrollView.Layout(ContentScrollView.Left, ContentScrollView.Top, ContentScrollView.Right, ContentScrollView.Bottom);
            // Scrolls so the comment field sits marginsTop below the top of the scroll view.
            ContentScrollView.ScrollTo(ContentScrollView.ScrollX, ContentView.Top + commentViewRect.Top - marginsTop);
            var fr = TextTemplateFragment.NewInstance(TextTemplateType);
            fr.SetPreferredHeight(fragmentHeight); 
            fr.TextTemplateSelected += (s, t) =>
            {
                // A chosen template replaces an empty comment or is appended after a single space.
                // For example, "Agreed" plus "See notes" gives "Agreed See notes".
                if (string.IsNullOrEmpty(Comment))
                    Comment = t.Text;
                else
                    Comment = Comment + " " + t.Text;
                ContentView.SetComment(Comment);
                fr.Dismiss();
            };
            fr.WasHidden += (a, b) =>
            {
                // Removes the temporary scroll padding once the template sheet is hidden.
                ContentContainerView.SetPadding(0, 0, 0, 0);
            };
            FragmentActivity.ShowDialogFragment(fr, "TextTemplateFragment");
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            OnActionBtnClicked();
        }

        private void HeaderView_CloseClicked(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void HandleHideKeyboard(object sender, EventArgs e)
        {
            HideKeyboard();
        }
    }

    /// <summary>
    /// Bottom sheet with a single button whose label comes from Arguments; pressing it dismisses
    /// the sheet and raises DeleteClicked.
    /// </summary>
    public class OptionRemoveDialogFragment : Google.Android.Material.BottomSheet.BottomSheetDialogFragment
    {
        private const string DeleteButtonTextArgKey = "DeleteButtonTextArg";

        /// <summary>
        /// Stores the label in Arguments via the private constructor; the public parameterless
        /// constructor is what Android uses when it re-creates the fragment, and the label then
        /// comes back from the restored bundle.
        /// </summary>
        public static OptionRemoveDialogFragment NewInstance(string deleteButtonText)
        {
            return new OptionRemoveDialogFragment(deleteButtonText);
        }

        public event EventHandler DeleteClicked;
        /// <summary>
        /// Null when no Arguments or no label was supplied.
        /// </summary>
        private string DeleteButtonText => Arguments?.GetString(DeleteButtonTextArgKey);

        public OptionRemoveDialogFragment()
        {
        }

        private OptionRemoveDialogFragment(string deleteButtonText)
        {
            Arguments = new Bundle();
            Arguments.PutString(DeleteButtonTextArgKey, deleteButtonText);
        }
        public override int Theme => Resource.Style.BottomSheetDialogTheme;
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.v_got_it_dialog, container);
            var okButton = view.FindViewById<Button>(Resource.Id.ok_button);
            okButton.Text = DeleteButtonText;
            okButton.Click += (_, _) =>
            {
                Dismiss();
                DeleteClicked?.Invoke(this, EventArgs.Empty);
            };

            return view;
        }
    }

    /// <summary>
    /// Bottom sheet offering edit and remove actions for a numbered project; each button dismisses
    /// the sheet before raising its event.
    /// </summary>
    public class ProjectOptionsFragment : Google.Android.Material.BottomSheet.BottomSheetDialogFragment
    {
        private const string projectNumberArgKey = "ProjectNumber";
        public static ProjectOptionsFragment NewInstance(int projectNumber)
        {
            var args = new Bundle();
            args.PutInt(projectNumberArgKey, projectNumber);
            return new ProjectOptionsFragment { Arguments = args };
        }

        public event EventHandler EditClicked;
        public event EventHandler RemoveClicked;
        public override int Theme => Resource.Style.BottomSheetDialogTheme;
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.v_project_options, container);
            var titleView = view.FindViewById<TextView>(Resource.Id.actionTitleView);
            // Shows 0 when Arguments are missing or lack the key.
            var projectNumber = Arguments?.GetInt(projectNumberArgKey) ?? 0;
            // The project number is appended to a fixed label.
            titleView.Text = $"ПРОЕКТ №{projectNumber}";
            var changeButton = view.FindViewById<Button>(Resource.Id.changeBtn);
            changeButton.Click += (_, _) =>
            {
                Dismiss();
                EditClicked?.Invoke(this, EventArgs.Empty);
            };
            var removeButton = view.FindViewById<Button>(Resource.Id.removeBtn);
            removeButton.Click += (_, _) =>
            {
                Dismiss();
                RemoveClicked?.Invoke(this, EventArgs.Empty);
            };

            return view;
        }
    }

    /// <summary>
    /// Dialog for sending a document back to its initiator with an optional comment; the action
    /// button is enabled from the start.
    /// </summary>
    public class ReturnToInitiatorFragment : MakeDecisionFragment<MakeDecisionContentView, UserDecision>
    {
        public static ReturnToInitiatorFragment NewInstance(FullDocument document, string memberId)
        {
            // memberId and the document are kept in fields rather than in Arguments.
            var fragment = new ReturnToInitiatorFragment { memberId = memberId };
            fragment.SetDocument(document);
            return fragment;
        }

        private string memberId;

        public ReturnToInitiatorFragment()
        {
        }

        protected override string Title => GetText(Resource.String.return_to_initiator_document);

        protected override string ActionButtonTitle => GetText(Resource.String.return_to_initiator_btn);

        protected override bool InitialActionButtonEnabled => true;

        protected override bool HandleKeyboard => true;

        /// <summary>
        /// Copies the template and fills in the comment the user entered.
        /// </summary>
        public override UserDecision GetDecision()
        {
            var result = GetTemplate();
            result.Comment = Comment;
            return result;
        }

        /// <summary>
        /// Builds a Refuse action for the current document's server id and the stored memberId,
        /// with an empty comment that GetDecision replaces.
        /// </summary>
        protected override UserDecision GetTemplate()
        {
            return new UserDecision
            {
                Action = DocumentAction.Refuse,
                DocumentId = Document.ServerId,
                MemberId = memberId,
                Comment = string.Empty,
            };
        }

        protected override MakeDecisionContentView CreateContentView()
        {
            return new MakeDecisionContentView(Context);
        }
    }
}
