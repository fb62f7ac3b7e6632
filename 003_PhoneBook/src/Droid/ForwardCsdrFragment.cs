/*
 * Runs a screen that builds a list of forwarding recipients and turns it into a UserDecision,
 * either for a new forward or for editing an existing one. Both factory methods feed the private
 * constructor, which seeds memberModels. The content view, the action button and GetDecision all
 * read that shared list. A recipient is added through the search dialog and then the member
 * dialog, whose Done event inserts or updates the entry. The member dialog's Edit User event swaps
 * back to search and sets a flag so the member dialog reopens when search closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    public class ForwardCsdrFragment : MakeDecisionFragment<ForwardCsdrView, UserDecision>
    {
        /// <summary>
        /// Dialog tags; ShowModalFr and HideModalFr find the open dialog by these.
        /// </summary>
        private const string SearchFrTag = "ProfileSearchFragment";
        private const string MemberFrTag = "ForwardCsdrMemberFragment";

        /// <summary>
        /// Passed through unchanged as the decision's MemberId.
        /// </summary>
        private readonly string memberId;
        /// <summary>
        /// Starting comment; GetTemplate uses it, while GetDecision replaces it with the current
        /// Comment.
        /// </summary>
        private readonly string commentInit;
        private readonly Mode mode;
        /// <summary>
        /// Handed to the member dialog in OnCreate.
        /// </summary>
        private readonly DateTime? maxDeadlineDate;

        private ProfileSearchFragment searchFr;
        private ForwardCsdrMemberFragment memberFr;

        /// <summary>
        /// membersInit and usersInit keep the constructor input for GetTemplate, while memberModels
        /// is the list the user edits.
        /// </summary>
        private readonly List<Member> membersInit = new List<Member>();
        private readonly List<IUser> usersInit = new List<IUser>();
        private readonly List<MemberModel> memberModels = new List<MemberModel>();

        /// <summary>
        /// Set when the member dialog is swapped for search, so SearchFr_WasHidden knows to bring
        /// it back.
        /// </summary>
        private bool needToShowMemberFrAfterSearch;

        private enum Mode
        {
            Forward,
            Edit
        }

        /// <summary>
        /// Forward mode, seeded with a single user and an empty comment.
        /// </summary>
        public static ForwardCsdrFragment CreateForForwarding(FullDocument document, string memberId,
            IUser user, DateTime? maxDeadlineDate = null)
        {
            return new ForwardCsdrFragment(document, memberId, null,
                new IUser[] {user}, string.Empty, Mode.Forward,
                maxDeadlineDate);
        }

        /// <summary>
        /// Edit mode, seeded with the existing members and their comment.
        /// </summary>
        public static ForwardCsdrFragment CreateForEditing(FullDocument document, string memberId,
            IEnumerable<Member> members, string comment, DateTime? maxDeadlineDate = null)
        {
            return new ForwardCsdrFragment(document, memberId, members,
                null, comment, Mode.Edit,
                maxDeadlineDate);
        }

        //empty constructor to prevent crash after fragment is rotated (from android bug)
        public ForwardCsdrFragment()
        {
        }

        /// <summary>
        /// Null members or users become empty lists. Existing members are converted first, so they
        /// come before users in memberModels. For example, forwarding to one user gives one entry
        /// with only User set.
        /// </summary>
        private ForwardCsdrFragment(FullDocument document, string memberId, IEnumerable<Member> members,
            IEnumerable<IUser> users, string comment, Mode mode, DateTime? maxDeadlineDate)
        {
            SetDocument(document);

            this.memberId = memberId;

            membersInit.AddRange(members ?? Enumerable.Empty<Member>());
            usersInit.AddRange(users ?? Enumerable.Empty<IUser>());
            commentInit = comment ?? string.Empty;
            SetComment(commentInit);
            this.mode = mode;
            this.maxDeadlineDate = maxDeadlineDate;

            memberModels.AddRange(ConvertToMemberModels(this.membersInit));
            foreach (var user in this.usersInit)
            {
                memberModels.Add(new MemberModel {User = user});
            }
        }

        protected override string Title
        {
            get
            {
                // The null fallback turns into an empty title; it is reached only for a mode value
                // other than the two named ones.
                var res = mode switch
                {
                    Mode.Forward => Resource.String.forwardCsdr_title_forward,
                    Mode.Edit => Resource.String.forwardCsdr_title_edit,
                    _ => null as int?,
                };
                return res.HasValue ? GetText(res.Value) : string.Empty;
            }
        }

        protected override string ActionButtonTitle
        {
            get
            {
                var res = mode switch
                {
                    Mode.Forward => Resource.String.forwardCsdr_action_forward,
                    Mode.Edit => Resource.String.forwardCsdr_action_edit,
                    _ => null as int?,
                };
                return res.HasValue ? GetText(res.Value) : string.Empty;
            }
        }

        /// <summary>
        /// Starts disabled; OnResume and every list change re-evaluate it through
        /// UpdateActionButton.
        /// </summary>
        protected override bool InitialActionButtonEnabled => false;

        protected override bool HandleKeyboard => true;

        /// <summary>
        /// Both dialogs are created here and their events wired. The click and selection handlers
        /// use searchFr and memberFr, so they depend on OnCreate having run.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            searchFr = ProfileSearchFragment.NewInstance(GetText(Resource.String.search_title_csdrMembers),
                QuickUserList.CsdrMember, null, true, DocumentContext);
            searchFr.UserSelected += SearchFr_UserSelected;
            searchFr.WasHidden += SearchFr_WasHidden;

            memberFr = ForwardCsdrMemberFragment.NewInstance();
            memberFr.MaxDeadlineDate = maxDeadlineDate;
            memberFr.DoneClicked += MemberFr_DoneClicked;
            memberFr.DeleteClicked += MemberFr_DeleteClicked;
            memberFr.EditUserClicked += MemberFr_EditUserClicked;
        }

        public override void OnResume()
        {
            base.OnResume();

            UpdateActionButton();
        }

        /// <summary>
        /// Starts from the template, then puts in the live comment and the members from
        /// memberModels, so edits made on screen replace the initial values.
        /// </summary>
        public override UserDecision GetDecision()
        {
            var result = GetTemplate();
            result.Comment = Comment;
            result.ForwardGroup.Members = ConvertToCsdrMembers(memberModels).ToList();

            return result;
        }

        /// <summary>
        /// The action follows the mode: EditForward when editing, otherwise Forward.
        /// </summary>
        protected override UserDecision GetTemplate()
        {
            var decision = new UserDecision
            {
                Action = mode == Mode.Edit ? DocumentAction.EditForward : DocumentAction.Forward,
                DocumentId = Document.ServerId,
                MemberId = memberId,
                Comment = commentInit
            };

            var members = ConvertToCsdrMembers(membersInit)
                .ToList();
            // A DocumentUser maps to ToUser; any other IUser maps to ToUserRc.
            members.AddRange(usersInit.Select(u => new NewCsdrMember
            {
                Id = u.Identifier,
                Type = u is DocumentUser ? CsdrMemberTypeEnum.ToUser : CsdrMemberTypeEnum.ToUserRc,
                MemberName = u.Name
            }));
            // The template's parallel group is filled from membersInit only.
            decision.ForwardGroup = new NewCsdrGroup
            {
                Type = CsdrGroupType.Parallel,
                Members = ConvertToCsdrMembers(membersInit).ToList()
            };

            return decision;
        }

        /// <summary>
        /// Wires the view's clear, add and edit events to the handlers below.
        /// </summary>
        protected override ForwardCsdrView CreateContentView()
        {
            var view = new ForwardCsdrView(Context);
            view.ClearClicked += ContentView_ClearClicked;
            view.AddClicked += ContentView_AddClicked;
            view.MemberEditClicked += ContentView_MemberEditClicked;
            return view;
        }

        protected override void ConfigureContentView(ForwardCsdrView contentView)
        {
            base.ConfigureContentView(contentView);

            // Pushes the whole current list, so a recreated view shows the members gathered so
            // far.
            contentView.SetMembers(memberModels);
        }

        private void UpdateActionButton()
        {
            // Enabled only while at least one recipient is listed.
            SetActionButtonState(memberModels.Any());
        }

        /// <summary>
        /// Appends to both the list and the view, keeping view positions equal to list indices.
        /// </summary>
        private void AddMember(MemberModel member)
        {
            memberModels.Add(member);
            ContentView.AddMember(member);
            UpdateActionButton();
        }

        private void UpdateMember(int position, MemberModel member)
        {
            ContentView.UpdateMember(position, member);
        }

        /// <summary>
        /// Matches by user identifier rather than by reference. An entry with no user, or with no
        /// match, is ignored. The found index is used for both the list and the view.
        /// </summary>
        private void RemoveMember(MemberModel member)
        {
            if (member.User == null)
            {
                return;
            }

            var position = memberModels.FindIndex(x => x.User.Identifier == member.User.Identifier);
            if (position < 0)
            {
                return;
            }

            memberModels.Remove(memberModels[position]);
            ContentView.RemoveMember(position);
            UpdateActionButton();
        }

        private void ShowSearchFr()
        {
            ShowModalFr(searchFr, SearchFrTag);
        }

        private void HideSearchFr()
        {
            HideModalFr(SearchFrTag);
        }

        private void ShowMemberFr()
        {
            ShowModalFr(memberFr, MemberFrTag);
        }

        private void HideMemberFr()
        {
            HideModalFr(MemberFrTag);
        }

        /// <summary>
        /// Hides any dialog with the same tag before showing, so one dialog is not stacked twice.
        /// </summary>
        private void ShowModalFr(BaseModalFragment fr, string tag)
        {
            HideModalFr(tag);
            FragmentActivity.ShowDialogFragment(fr, tag);
        }

        private void HideModalFr(string tag)
        {
            FragmentActivity.HideDialogFragment(tag);
        }

        /// <summary>
        /// These conversions are lazy Selects; callers materialize them with ToList or AddRange.
        /// </summary>
        private static IEnumerable<NewCsdrMember> ConvertToCsdrMembers(IEnumerable<Member> members)
        {
            return members.Select(x => x.ToCsdrMember());
        }

        private static IEnumerable<NewCsdrMember> ConvertToCsdrMembers(IEnumerable<MemberModel> members)
        {
            return members.Select(x => x.ToCsdrMember());
        }

        private static IEnumerable<MemberModel> ConvertToMemberModels(IEnumerable<Member> members)
        {
            return members.Select(x => x.ToMemberModel());
        }

        /// <summary>
        /// Empties the list and disables the action button.
        /// </summary>
        private void ContentView_ClearClicked(object sender, EventArgs e)
        {
            memberModels.Clear();
            UpdateActionButton();
        }

        /// <summary>
        /// Resets the member dialog and the search query before search opens for a new recipient.
        /// </summary>
        private void ContentView_AddClicked(object sender, EventArgs e)
        {
            memberFr.ClearData();
            searchFr.SearchQuery = string.Empty;
            ShowSearchFr();
        }

        /// <summary>
        /// The view position indexes memberModels directly, relying on the order kept by AddMember
        /// and RemoveMember.
        /// </summary>
        private void ContentView_MemberEditClicked(object sender, int position)
        {
            var member = memberModels[position];
            memberFr.SetData(member);
            ShowMemberFr();
        }

        /// <summary>
        /// A user already in the list is a duplicate. If the member dialog holds no user, an alert
        /// is shown and nothing else happens. Otherwise the member dialog reopens, and the alert
        /// also appears when the picked user differs from the dialog's user. Picking the dialog's
        /// own user again just returns to it.
        /// </summary>
        private void SearchFr_UserSelected(object sender, IUser user)
        {
            if (memberModels.Any(x => x.User.Identifier == user.Identifier))
            {
                if (memberFr.User == null)
                {
                    var title = GetText(Resource.String.send_nonUniqueUser_title);
                    var message = $"Пользователь {user.ShortName} уже состоит в списке адресатов.";
                    var btnText = GetText(Resource.String.button_ok);
                    new AlertDialogFragment(title, message, btnText)
                        .Show(ChildFragmentManager, nameof(AlertDialogFragment));
                    return;
                }

                ShowMemberFr();

                if (memberFr.User.Identifier != user.Identifier)
                {
                    var title = GetText(Resource.String.send_nonUniqueUser_title);
                    var message = $"Пользователь {user.ShortName} уже состоит в списке адресатов.";
                    var btnText = GetText(Resource.String.button_ok);
                    new AlertDialogFragment(title, message, btnText)
                        .Show(ChildFragmentManager, nameof(AlertDialogFragment));
                }
            }
            else
            {
                // A new user goes into the member dialog, which then opens.
                memberFr.SetUser(user);
                ShowMemberFr();
            }
        }

        /// <summary>
        /// Consumes the flag once, reopening the member dialog only after a swap from Edit User.
        /// </summary>
        private void SearchFr_WasHidden(object sender, EventArgs e)
        {
            if (needToShowMemberFrAfterSearch)
            {
                needToShowMemberFrAfterSearch = false;
                ShowMemberFr();
            }
        }

        /// <summary>
        /// An entry already in the list is refreshed at its index; for example, an edited entry at
        /// index 1 gives UpdateMember(1, member). Anything else is appended.
        /// </summary>
        private void MemberFr_DoneClicked(object sender, MemberModel member)
        {
            if (memberModels.Contains(member))
            {
                UpdateMember(memberModels.IndexOf(member), member);
            }
            else
            {
                AddMember(member);
            }
        }

        private void MemberFr_DeleteClicked(object sender, MemberModel member)
        {
            RemoveMember(member);
        }

        /// <summary>
        /// The member dialog closes while search is open; SearchFr_WasHidden reopens it through the
        /// flag.
        /// </summary>
        private void MemberFr_EditUserClicked(object sender, IUser user)
        {
            HideMemberFr();
            needToShowMemberFrAfterSearch = true;
            ShowSearchFr();
        }
    }
}
