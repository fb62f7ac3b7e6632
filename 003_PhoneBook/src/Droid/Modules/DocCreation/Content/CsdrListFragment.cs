/*
 * Edits an approval list (stages of members, route, comment, urgency and forward restriction) held
 * in a view model obtained from the parent fragment's ViewModelProvider. OnCreate wires the view
 * model's live-data events to the loader overlay, list re-rendering, error alerts and validation
 * error display. OnCreateView builds the view tree once and reuses it, and the first OnResume
 * clears the list and starts loading it. Handlers for events raised by the view write the user's
 * changes straight into viewModel.CsdrListEdit and refresh the affected parts of the view; some
 * open dialogs whose callbacks do the writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Lang;
using PhoneBook.Droid.Modules.DocCreation.ChooseItem;
using PhoneBook.Droid.Utility.Lifecycle;
using PhoneBook.Droid.Views;
using Utility;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class CsdrListFragment : BaseFragment, IContentFragment
    {
        /// <summary>
        /// Shared by the inline comment view and the comment editor dialog so both show the same
        /// placeholder.
        /// </summary>
        private const string CommentHint = "Введите текст комментария";

        private CsdrListFragmentView fragmentView;
        private Android.Widget.FrameLayout blurView;
        private Droid.Views.LoaderView loader;

        /// <summary>
        /// Taken from the parent fragment's provider, so this fragment shares list state with the
        /// parent and with anything else using that provider.
        /// </summary>
        private ViewModel viewModel;

        private Droid.BaseFragmentActivity FragmentActivity => Activity as Droid.BaseFragmentActivity;

        /// <summary>
        /// Ensures the clear-and-load in OnResume runs only on the first resume, not when returning
        /// from dialogs or other fragments.
        /// </summary>
        private bool needLoadStartData = true;

        public CsdrListFragment() { }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // RequireParentFragment throws if this fragment is not nested in a parent fragment.
            viewModel = VMUtils.Get<ViewModel>(new AndroidX.Lifecycle.ViewModelProvider(RequireParentFragment()));

            viewModel.ShowCsdrLoaderLD.Observe(this, new LiveDataObserver<bool>(showLoader =>
            {
                if (showLoader)
                {
                    ShowLoader();
                }
                else
                {
                    HideLoader();
                }
            }));

            // Any update re-renders the whole list from CsdrListEdit. Observers bound to this
            // fragment receive events only once it is started, which is after OnCreateView has
            // assigned fragmentView.
            viewModel.CsdrListEditUpdatedLE.Observe(this, new LiveDataObserver<object>(item =>
            {
                fragmentView.SetData(viewModel.CsdrListEdit, viewModel.CurrentUserGroupId);
            }));

            viewModel.CsdrListEditErrorLE.Observe(this, new LiveDataObserver<Exception>(ex =>
            {
                // A list load failure ends the screen: OK on the alert triggers the back
                // dispatcher. The route-list error below passes true and no callback, so the user
                // stays here.
                FragmentActivity.Alert("Ошибка", ex.Message, "Ок", false, () =>
                {
                    ((AndroidX.Activity.ComponentActivity)Activity)?.OnBackPressedDispatcher.OnBackPressed();
                });
            }));

            viewModel.CsdrRouteListErrorLE.Observe(this, new LiveDataObserver<Exception>(ex =>
            {
                FragmentActivity.Alert("Ошибка при получении маршрутов согласования", ex.Message, "Ок", true, null);
            }));

            // Validation errors from saving are shown on the view, and a save without errors
            // clears them.
            viewModel.CsdrSaveListErrorLE.Observe(this, new LiveDataObserver<List<ValidationError>>(validationErrors =>
            {
                fragmentView.ShowErrors(validationErrors);
            }));

            viewModel.CsdrSaveListWithoutErrorsLE.Observe(this, new LiveDataObserver<object>(item =>
            {
                fragmentView.ClearErrors();
            }));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returning the cached root keeps fragmentView, blurView and loader bound to the views
            // that are actually displayed.
            if (view != null)
            {
                return view;
            }

            FrameLayout root = new FrameLayout(Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            
            ScrollView scrollView = new ScrollView(Context);
            root.AddView(scrollView);

            // Null-conditional because CsdrListEdit may not be loaded yet; after loading, the
            // comment arrives through SetData.
            fragmentView = new CsdrListFragmentView(Context)
            {
                Comment = viewModel.CsdrListEdit?.Comments,
                Hint = CommentHint
            };
            scrollView.AddView(fragmentView);

            // Semi-transparent white overlay over the content. Its Click handler makes it consume
            // taps, so the form underneath cannot be used while loading.
            blurView = new FrameLayout(Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Alpha = 0.4f
            };
            blurView.SetBackgroundColor(Android.Graphics.Color.White);
            blurView.SetVisibility(false);
            root.AddView(blurView);
            
            // Added after the overlay so it draws on top of it.
            loader = new Views.LoaderView(Context);
            root.AddView(loader);

            return view = root;
        }
        
        public override void OnResume()
        {
            base.OnResume();

            if (needLoadStartData)
            {
                needLoadStartData = false;

                // Cleared before loading so nothing left over from earlier use of the shared view
                // model is shown.
                viewModel.ClearCsdrListEdit();
                // Fire-and-forget; the results and errors come back through the live-data
                // observers set up in OnCreate.
                viewModel.LoadCsdrData().DoNotAwait();
            }
        }

        /// <summary>
        /// Must stay paired with UnsubscribeEvents handler for handler, or handlers would be
        /// attached twice or left attached.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            fragmentView.AddUserBtnClicked += FragmentView_AddUserBtnClicked;
            fragmentView.CommentViewClicked += Fragmentview_CommentViewClicked;
            fragmentView.RouteClicked += FragmentView_RouteClicked;
            fragmentView.MemberEditClicked += FragmentView_MemberEditClicked;
            fragmentView.TypeControlChanged += FragmentView_TypeControlChanged;
            fragmentView.MemberListChanged += FragmentView_MemberListChanged;
            fragmentView.UrgencyChanged += FragmentView_UrgencyChanged;
            fragmentView.StageViewAdded += FragmentView_StageViewAdded;
            fragmentView.ForwardRestrictedCheckedChange += FragmentView_ForwardRestrictedCheckedChange;
            blurView.Click += BlurView_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            fragmentView.AddUserBtnClicked -= FragmentView_AddUserBtnClicked;
            fragmentView.CommentViewClicked -= Fragmentview_CommentViewClicked;
            fragmentView.RouteClicked -= FragmentView_RouteClicked;
            fragmentView.MemberEditClicked -= FragmentView_MemberEditClicked;
            fragmentView.TypeControlChanged -= FragmentView_TypeControlChanged;
            fragmentView.MemberListChanged -= FragmentView_MemberListChanged;
            fragmentView.UrgencyChanged -= FragmentView_UrgencyChanged;
            fragmentView.StageViewAdded -= FragmentView_StageViewAdded;
            fragmentView.ForwardRestrictedCheckedChange -= FragmentView_ForwardRestrictedCheckedChange;
            blurView.Click -= BlurView_Click;
        }

        private void UpdateRoute()
        {
            fragmentView.SetApprovalRoute(viewModel.CsdrListEdit.RouteName);
        }

        private void ShowLoader()
        {
            blurView.SetVisibility(true);
            loader.SetVisibility(true);
        }

        private void HideLoader()
        {
            blurView.SetVisibility(false);
            loader.SetVisibility(false);
        }

        /// <summary>
        /// position is the stage (block) index, and the sender is expected to be the CsdrStageView
        /// for that stage.
        /// </summary>
        private void FragmentView_AddUserBtnClicked(object sender, int position)
        {
            var stageView = sender as CsdrStageView;

            var searchFr = ProfileSearchFragment.NewInstance(
                "Кому отправить на согласование",
                QuickUserList.ResolutionExecutor,
                null, false, null);
            // Preselects the stage's current root users, so the confirmed selection can be diffed
            // against them.
            searchFr.SetMultiSelectedUsers(stageView.GetRootUsers());
            searchFr.SetSearchTrustees(true);
            searchFr.CanNextBtnBeVisible = true;
            searchFr.MultiSelect = true;
            searchFr.Title = "Согласующий";
            searchFr.NextBtnTitle = "Готово";
            searchFr.NextClicked += (s, ea) =>
            {
                var selectedUsers = searchFr.GetMultiSelectedUsers();
                var oldUsers = stageView.GetRootUsers();

                // Users for deletion
                var unselectedUsers = oldUsers.Except(selectedUsers);
                foreach (var unselectedUser in unselectedUsers)
                {
                    // Removes the deselected user and any trustee entry whose TrusteeForUserId
                    // matches any deselected user. Example: old {A, B}, selected {B, C}: A and A's
                    // trustees are removed, and C is added below.
                    viewModel.CsdrListEdit.Blocks[position].Users.RemoveAll(x => x.ServerId == unselectedUser.Identifier
                        || unselectedUsers.Any(u => u.Identifier == x.TrusteeForUserId));
                }

                // Add users
                var addUsers = selectedUsers.Except(oldUsers);
                foreach (var newUser in addUsers)
                {
                    // A selected DocumentUser's trustees are added before the user, each tagged
                    // with TrusteeForUserId so deselecting the user later also removes them.
                    if (newUser is DocumentUser user
                    && user.Trustees != null)
                    {
                        foreach (var trustee in user.Trustees)
                        {
                            var member = CsdrListEditBlockMember.FromIUser(trustee);
                            member.TrusteeForUserId = user.ServerId;
                            // Permission and feature lists are copied from the templates, so
                            // editing one member's lists leaves the template and other members
                            // unchanged.
                            member.Permissions = new List<CsdrListBlockMemberPermissionEnum>(viewModel.CsdrListEdit.UserTemplate.Permissions);
                            member.Features = new List<CsdrListBlockMemberFeaturesEnum>(viewModel.CsdrListEdit.UserTemplate.Features);
                            viewModel.CsdrListEdit.Blocks[position].Users.Add(member);
                        }
                    }
                    var blockMember = CsdrListEditBlockMember.FromIUser(newUser);
                    blockMember.Permissions = new List<CsdrListBlockMemberPermissionEnum>(viewModel.CsdrListEdit.UserTemplate.Permissions);
                    blockMember.Features = new List<CsdrListBlockMemberFeaturesEnum>(viewModel.CsdrListEdit.UserTemplate.Features);
                    viewModel.CsdrListEdit.Blocks[position].Users.Add(blockMember);
                }

                // The stage is re-rendered from the model list, and the forward-restricted
                // checkbox is refreshed because the member set changed.
                stageView.SetUsers(viewModel.CsdrListEdit.Blocks[position].Users);
                fragmentView.UpdateForwardRestrictedCheckBoxIfNeeded();
                searchFr.Dismiss();
            };

            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        private void Fragmentview_CommentViewClicked(object sender, EventArgs e)
        {
            // The editor refuses an empty comment. On save the text is written to both the model
            // and the inline view.
            var fragment = new EditTextFragment.Builder()
                .SetText(viewModel.CsdrListEdit.Comments)
                .SetHint(CommentHint)
                .SetCanSaveEmptyString(false)
                .Create();

            fragment.Saved += (_, text) =>
            {
                fragmentView.Comment = viewModel.CsdrListEdit.Comments = text;
            };

            (Activity as BaseFragmentActivity).AddFragment(fragment, null);
        }

        private void FragmentView_RouteClicked(object sender, EventArgs e)
        {
            var routeSource = viewModel.RouteList;
            // Stays null when no route is set. If the id is not in RouteList, FindIndex yields -1
            // and that value is passed on.
            int? selectedIndex = null;
            var id = viewModel.CsdrListEdit.RouteId;
            if (id != null)
            {
                selectedIndex = routeSource.FindIndex(x => x.ServerId == id);
            }

            var chooseApprovalRouteFragment = new ChooseItemFragment<Reference>("Маршрут согласования", null);
            chooseApprovalRouteFragment.SetData(routeSource, selectedIndex, null);
            chooseApprovalRouteFragment.Choosed += (s, route) =>
            {
                viewModel.SetRoute(route);
                UpdateRoute();
                chooseApprovalRouteFragment.Dismiss();
                // After the route changes, the list is reloaded with the comment and urgency
                // currently in the view, so the user's entries carry over.
                viewModel.ReloadCsdrListEdit(
                    fragmentView.Comment,
                    fragmentView.Urgency);
            };
            FragmentActivity.ShowDialogFragment(chooseApprovalRouteFragment, "ChooseItemFragment");
        }

        /// <summary>
        /// The settings dialog edits a member. On Done the block's user list is rebuilt from the
        /// view's linear member order, so the view's state becomes the model's.
        /// </summary>
        private void FragmentView_MemberEditClicked(object sender, (int position, MemberModel member) e)
        {
            var fr = new CsdrMemberSettingsFragment
            {
                CheckUserReplacementDelegate = fragmentView.GetCheckUserReplacementDelegate(e.position)
            };
            fr.DoneClicked += (a, b) =>
            {
                // Update data in view model
                viewModel.CsdrListEdit.Blocks[e.position].Users.Clear();
                foreach (var member in fragmentView.GetLinearMembers(e.position))
                {
                    viewModel.CsdrListEdit.Blocks[e.position].Users.Add(member.User as CsdrListEditBlockMember);
                }

                fragmentView.GetCsdrStageView(e.position).SetUsers(viewModel.CsdrListEdit.Blocks[e.position].Users);
                fragmentView.UpdateForwardRestrictedCheckBoxIfNeeded();
            };
            fr.SetData(e.member, viewModel.CsdrListEdit, e.position);

            FragmentActivity.ShowDialogFragment(fr, "alertDialog");
        }

        private void FragmentView_TypeControlChanged(object sender, (int blockPosition, int type) e)
        {
            // Index 0 maps to Serial and any other value to Parallel.
            CsdrGroupTypeEnum type = (e.type == 0) ? CsdrGroupTypeEnum.Serial : CsdrGroupTypeEnum.Parallel;
            viewModel.CsdrListEdit.Blocks[e.blockPosition].Type = type;
        }

        /// <summary>
        /// Called after the view changes a stage's members. The block is rebuilt from the view's
        /// order and not re-rendered, since the view already shows it.
        /// </summary>
        private void FragmentView_MemberListChanged(object sender, int stagePosition)
        {
            // Update data in view model
            viewModel.CsdrListEdit.Blocks[stagePosition].Users.Clear();
            foreach (var member in fragmentView.GetLinearMembers(stagePosition))
            {
                viewModel.CsdrListEdit.Blocks[stagePosition].Users.Add(member.User as CsdrListEditBlockMember);
            }

            fragmentView.UpdateForwardRestrictedCheckBoxIfNeeded();
        }

        private void FragmentView_UrgencyChanged(object sender, CsdrListUrgencyEnum urgency)
        {
            viewModel.CsdrListEdit.Urgency = urgency;
        }

        private void FragmentView_StageViewAdded(object sender, int stageViewPosition)
        {
            // New blocks start with no users and with a copy of the block template's permissions.
            var block = new CsdrListEditBlock()
            {
                Users = new List<CsdrListEditBlockMember>(),
                Permissions = new List<CsdrListBlockPermissionEnum>(viewModel.CsdrListEdit.BlockTemplate.Permissions)
            };

            // Inserting at the same index in the model and the view keeps block positions aligned
            // with stage view positions, which every handler relies on.
            viewModel.CsdrListEdit.Blocks.Insert(stageViewPosition, block);
            fragmentView.AddStageView(stageViewPosition, block);
        }

        private void FragmentView_ForwardRestrictedCheckedChange(object sender, bool forwardRestricted)
        {
            viewModel.CsdrListEdit.ForwardRestricted = forwardRestricted;
        }

        /// <summary>
        /// Intentionally empty; attaching it makes the overlay swallow taps while loading.
        /// </summary>
        private void BlurView_Click(object sender, EventArgs e) { }

        #region IContentFragment

        /// <summary>
        /// This is the final step: there is no next fragment and validation always succeeds, so the
        /// action button submits directly.
        /// </summary>
        public bool IsLast => true;

        public string ActionButtonText => "Отправить";

        public bool CanBack => true;

        public bool ActionButtonEnabled => true;

        public Task<bool> ValidateData()
        {
            return Task.FromResult(true);
        }

        public AndroidX.Fragment.App.Fragment GetNextFragment()
        {
            return null;
        }

        public void OnFragmentSet() { }

        public void UpdateFragmentData() { }


        #endregion
    }
}
