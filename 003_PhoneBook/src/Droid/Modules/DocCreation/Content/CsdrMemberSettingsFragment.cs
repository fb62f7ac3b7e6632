/*
 * A modal screen for editing one member of a block in a CSDR list edit: the approver user, the
 * compact, handwritten, EDS and internal switches, and a deadline. The caller passes the member,
 * the list edit and the block index to SetData. UpdateUI copies the working user's flags into the
 * views, and the deadline view's events keep three picker fields in step. Choosing a new user goes
 * through a profile search dialog, gated by CheckUserReplacementDelegate. Done runs SaveData,
 * which writes the switches and deadline back into the user and the member and rebuilds trustees
 * if the user changed, then raises DoneClicked and closes.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Common.Extensions;
using Utility.Logger;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class CsdrMemberSettingsFragment : BaseModalFragment
    {
        /// <summary>
        /// Tag passed to every LogTrace call in the switch and deadline handlers.
        /// </summary>
        private string LogTag => "CsdrMemberSettingsFragment";

        private Button closeButton;
        private TextView titleTextView;
        private Button doneButton;
        private AndroidX.Core.Widget.NestedScrollView scrollView;
        private TitledSwitch compactPresentationSwitch;
        private TitledSwitch handwrittenSignatureSwitch;
        private TitledSwitch edsSwitch;
        private TitledSwitch internalApprovalSwitch;
        private DecisionUserField userField;
        private DeadlineView deadlineView;

        /// <summary>
        /// Model received in SetData; SaveData mutates this instance and DoneClicked hands it back
        /// to the listener.
        /// </summary>
        private MemberModel member;
        /// <summary>
        /// Working copy of the member's user; after a search it is always a
        /// CsdrListEditBlockMember, and UpdateUI and SaveData only touch switches when it is one.
        /// </summary>
        private IUser user;
        /// <summary>
        /// Raw user from the search dialog; SaveData compares its Identifier with member.User and
        /// reads its trustees.
        /// </summary>
        private IUser selectedUser;
        /// <summary>
        /// Copies of the list edit's UserTemplate lists, made in SetData and applied to newly
        /// chosen users and their trustees.
        /// </summary>
        private List<CsdrListBlockMemberPermissionEnum> userPermissions;
        private List<CsdrListBlockMemberFeaturesEnum> userFeatures;
        /// <summary>
        /// Block-level flag from SetData; when true the user field is titled as the signer
        /// regardless of trustee status.
        /// </summary>
        private bool isAuthor;

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        /// <summary>
        /// Returns false with an error text to reject a replacement; when null, every selected user
        /// is accepted.
        /// </summary>
        public CsdrListFragmentView.CheckUserReplacement CheckUserReplacementDelegate { get; set; }
        protected override bool IsBottomSheet => false;

        /// <summary>
        /// Finds and labels the views, then calls UpdateUI so data set before the view existed is
        /// shown at once.
        /// </summary>
        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var horizontalOffset = Context.Resources.GetDimensionInt(Resource.Dimension.view_horizontal_offset);
            var view = inflater.Inflate(Resource.Layout.fragment_csdr_member_settings, null);

            closeButton = view.FindViewById<Button>(Resource.Id.close_button);
            closeButton.SetTextColor(ViewUtil.GetColor(Resource.Color.content_second));
            closeButton.Text = "Отменить";

            titleTextView = view.FindViewById<TextView>(Resource.Id.title_text_view);
            titleTextView.Text = "Контроль";

            doneButton = view.FindViewById<Button>(Resource.Id.done_button);
            doneButton.SetTextColor(ViewUtil.GetColor(Resource.Color.content_second));
            doneButton.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            doneButton.Text = "Готово";

            scrollView = view.FindViewById<AndroidX.Core.Widget.NestedScrollView>(Resource.Id.scroll_view);

            userField = view.FindViewById<DecisionUserField>(Resource.Id.user_holder);
            userField.IsSeparatorVisible = false;
            userField.InnerOffsetHorizontal = horizontalOffset;

            compactPresentationSwitch = view.FindViewById<TitledSwitch>(Resource.Id.compact_presentation_switch);
            compactPresentationSwitch.TitleText = "Ускоренное рассмотрение";

            handwrittenSignatureSwitch = view.FindViewById<TitledSwitch>(Resource.Id.handwritten_signature_switch);
            handwrittenSignatureSwitch.TitleText = "Собственноручная подпись";

            edsSwitch = view.FindViewById<TitledSwitch>(Resource.Id.eds_switch);
            edsSwitch.TitleText = "Электронная подпись";

            internalApprovalSwitch = view.FindViewById<TitledSwitch>(Resource.Id.internal_approval_switch);
            internalApprovalSwitch.TitleText = "Внутреннее согласование";

            deadlineView = view.FindViewById<DeadlineView>(Resource.Id.deadline_view);
            // Caps the calendar at ten years from today.
            deadlineView.SetMaxDate(DateTime.Today.AddYears(10));
            deadlineView.SetOnlyDays(FeaturesList.Features.OnlyCsdrDeadlineDays);
            deadlineView.SetHorizontalOffset(horizontalOffset);

            UpdateUI();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            UpdateUI();
        }

        /// <summary>
        /// Every handler added here is removed in UnsubscribeEvents; keep the two lists in step so
        /// no handler is attached twice.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            closeButton.Click += CloseButton_Click;
            doneButton.Click += DoneButton_Click;
            userField.EditClicked += UserField_EditClicked;
            compactPresentationSwitch.CheckedChange += CompactPresentationSwitch_CheckedChange;
            handwrittenSignatureSwitch.CheckedChange += HandwrittenSignatureSwitch_CheckedChange;
            edsSwitch.CheckedChange += EdsSwitch_CheckedChange;
            internalApprovalSwitch.CheckedChange += InternalApprovalSwitch_CheckedChange;
            deadlineView.DaysCountSelected += DeadlineViewHolder_DaysCountSelected;
            deadlineView.DateSelected += DeadlineViewHolder_DateSelected;
            deadlineView.DateUnset += DeadlineViewHolder_DateUnset;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            closeButton.Click -= CloseButton_Click;
            doneButton.Click -= DoneButton_Click;
            userField.EditClicked -= UserField_EditClicked;
            compactPresentationSwitch.CheckedChange -= CompactPresentationSwitch_CheckedChange;
            handwrittenSignatureSwitch.CheckedChange -= HandwrittenSignatureSwitch_CheckedChange;
            edsSwitch.CheckedChange -= EdsSwitch_CheckedChange;
            internalApprovalSwitch.CheckedChange -= InternalApprovalSwitch_CheckedChange;
            deadlineView.DaysCountSelected -= DeadlineViewHolder_DaysCountSelected;
            deadlineView.DateSelected -= DeadlineViewHolder_DateSelected;
            deadlineView.DateUnset -= DeadlineViewHolder_DateUnset;
        }

        /// <summary>
        /// Pushes the working user's state into the views. If SetData has not run, user is null,
        /// the cast yields null and only userField.SetData runs.
        /// </summary>
        private void UpdateUI()
        {
            userField.SetData(user);
            var csdrListEditBlockMember = user as CsdrListEditBlockMember;
            // Dereferences csdrListEditBlockMember only when isAuthor is false, and is called only
            // inside the null check below.
            string getUserFieldTitle() =>
                isAuthor ? "Подписант" : !String.IsNullOrEmpty(csdrListEditBlockMember.TrusteeForUserId) ? "Доверенное лицо" : "Согласующий";
            if (csdrListEditBlockMember != null)
            {
                userField.SetTitle(getUserFieldTitle());
                // A trustee (non-empty TrusteeForUserId) can never have its user changed here,
                // even when CanEdit and CanChangeUser are true.
                userField.Editable = csdrListEditBlockMember.CanEdit && csdrListEditBlockMember.CanChangeUser && String.IsNullOrEmpty(csdrListEditBlockMember.TrusteeForUserId);
                ViewUtil.SetVisibility(compactPresentationSwitch, csdrListEditBlockMember.IsCompactVisible);
                // Comparing with true maps a null IsCompactPresentation to an unchecked switch.
                compactPresentationSwitch.Checked = csdrListEditBlockMember.IsCompactPresentation == true;
                handwrittenSignatureSwitch.SetEnabled(csdrListEditBlockMember.CanEdit);
                handwrittenSignatureSwitch.Checked = csdrListEditBlockMember.IsAssign;
                ViewUtil.SetVisibility(edsSwitch, csdrListEditBlockMember.IsEdsVisible);
                edsSwitch.SetEnabled(csdrListEditBlockMember.CanEdit && csdrListEditBlockMember.CanAssignEds);
                edsSwitch.Checked = csdrListEditBlockMember.IsAssignEds;
                ViewUtil.SetVisibility(internalApprovalSwitch, csdrListEditBlockMember.IsInternalCsdrVisible);
                internalApprovalSwitch.SetEnabled(csdrListEditBlockMember.CanEdit);
                internalApprovalSwitch.Checked = csdrListEditBlockMember.IsInternal;
                // The picker state is loaded from the member in SetData and then follows the
                // deadline view's events, so a date or day-count choice survives a resume.
                deadlineView.SetData(isFromPicker, dateFromPicker, enteredDaysCount);
                deadlineView.SetEnabled(csdrListEditBlockMember.CanEdit, false);
            }
        }

        /// <summary>
        /// Turns the picker fields into one deadline and writes the form back into the user and
        /// member; called only from the Done handler.
        /// </summary>
        private void SaveData()
        {
            DateTime? deadline = null;
            // A calendar choice wins; it may itself be null after the date was unset. Otherwise a
            // day count counts from today, e.g. 5 gives the date five days ahead, and no count
            // leaves the deadline null.
            if (isFromPicker)
                deadline = dateFromPicker;
            else
            {
                if (enteredDaysCount != null)
                    deadline = DateTime.Today.AddDays(enteredDaysCount.Value);
            }

            if (user is CsdrListEditBlockMember csdrListEditBlockMember)
            {
                // A hidden compact switch stores null rather than false, so an unshown option is
                // not recorded as declined.
                csdrListEditBlockMember.IsCompactPresentation = ViewUtil.IsVisible(compactPresentationSwitch)
                    ? compactPresentationSwitch.Checked
                    : (bool?)null;
                csdrListEditBlockMember.IsAssign = handwrittenSignatureSwitch.Checked;
                csdrListEditBlockMember.IsAssignEds = edsSwitch.Checked;
                csdrListEditBlockMember.IsInternal = internalApprovalSwitch.Checked;
                csdrListEditBlockMember.DeadlineDate = deadline;
            }
            // member.User still holds the old user here because it is reassigned below; moving
            // that assignment above this check would make the identifiers always match and skip
            // the trustee rebuild.
            if (selectedUser?.Identifier != member.User.Identifier)
            {
                // Old trustees belong to the previous user and are always dropped on a change; if
                // the new user is not a DocumentUser with trustees the list stays empty.
                member.Trustees.Clear();
                if (selectedUser is DocumentUser documentUser && documentUser.Trustees != null)
                {
                    foreach (var trustee in documentUser.Trustees)
                    {
                        var cslrListEditBlockMemberTrustee = CsdrListEditBlockMember.FromIUser(trustee);
                        // Links each trustee to its principal by the new user's ServerId, which
                        // UpdateUI later reads to title the field and lock user editing.
                        cslrListEditBlockMemberTrustee.TrusteeForUserId = documentUser.ServerId;
                        // Each trustee gets its own list copies, so edits to one trustee's lists
                        // do not reach another's.
                        cslrListEditBlockMemberTrustee.Permissions = new List<CsdrListBlockMemberPermissionEnum>(userPermissions);
                        cslrListEditBlockMemberTrustee.Features = new List<CsdrListBlockMemberFeaturesEnum>(userFeatures);
                        var memberModel = cslrListEditBlockMemberTrustee.ToMemberModel();
                        memberModel.IsTrustee = true;
                        memberModel.Principal = member;
                        member.Trustees.Add(memberModel);
                    }
                }
            }
            // Copies the edited values onto the member too, so the DoneClicked listener sees them
            // on the model as well as on its user.
            member.User = user;
            member.DeadlineDate = deadline;
            member.IsAssign = handwrittenSignatureSwitch.Checked;
            member.IsAssignEds = edsSwitch.Checked;
        }

        /// <summary>
        /// Can be called before or after the view exists. It only reads the deadline from a
        /// CsdrListEditBlockMember user, and enteredDaysCount is left as it was.
        /// </summary>
        public void SetData(MemberModel member, CsdrListEdit csdrListEdit, int blockNumber)
        {
            this.member = member;
            user = selectedUser = member.User;
            // Throws if blockNumber is outside csdrListEdit.Blocks.
            isAuthor = csdrListEdit.Blocks[blockNumber].IsAuthor;
            userPermissions = new List<CsdrListBlockMemberPermissionEnum>(csdrListEdit.UserTemplate.Permissions);
            userFeatures = new List<CsdrListBlockMemberFeaturesEnum>(csdrListEdit.UserTemplate.Features);
            if (user is CsdrListEditBlockMember csdrListEditBlockMember)
            {
                // A stored deadline is treated as a calendar choice, so SaveData returns it
                // unchanged unless the user picks again.
                isFromPicker = csdrListEditBlockMember.DeadlineDate.HasValue;
                dateFromPicker = csdrListEditBlockMember.DeadlineDate;
            }
            // While not resumed the views may not exist; OnCreateContentView or OnResume will call
            // UpdateUI later.
            if (IsResumed)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Raised after SaveData, with the same member instance that was passed to SetData.
        /// </summary>
        public event EventHandler<MemberModel> DoneClicked;
        /// <summary>
        /// Deadline picker state: a calendar flag, a day count and a date. SetData and the deadline
        /// handlers write it, UpdateUI shows it and SaveData reads it.
        /// </summary>
        private bool isFromPicker = false;
        private int? enteredDaysCount = null;
        private DateTime? dateFromPicker = null;

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            // Saving first means the listener receives the updated member.
            SaveData();
            DoneClicked?.Invoke(this, member);
            Dismiss();
        }

        private void UserField_EditClicked(object sender, EventArgs e)
        {
            var searchFr = ProfileSearchFragment.NewInstance(
                "Кому отправить на согласование",
                quickUserType: QuickUserList.CsdrMember);
            searchFr.Title = "Согласующий";
            // Lets the search return trustees, whose DocumentUser.Trustees feed the trustee
            // rebuild in SaveData.
            searchFr.SetSearchTrustees(true);
            searchFr.UserSelected += SearchFr_UserSelected;
            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        private void SearchFr_UserSelected(object sender, IUser selectedUser)
        {
            var searchFr = sender as ProfileSearchFragment;
            string errorText = string.Empty;
            // The delegate gets the current working user and the candidate. On rejection the alert
            // shows its errorText and the search dialog stays open and subscribed, so the user can
            // pick again.
            if (CheckUserReplacementDelegate?.Invoke(user, selectedUser, out errorText) ?? true)
            {
                this.selectedUser = selectedUser;
                // The local shadows the field; a user that is not yet a block member is wrapped
                // and given the fragment's permission and feature lists as they are, not copies.
                var user = selectedUser as CsdrListEditBlockMember;
                if (user == null)
                {
                    user = CsdrListEditBlockMember.FromIUser(selectedUser);
                    user.Permissions = userPermissions;
                    user.Features = userFeatures;
                }
                this.user = user;
                if (IsResumed)
                {
                    UpdateUI();
                }
                searchFr.Dismiss();
                // Unsubscribing only after a successful pick keeps the handler live through
                // rejected attempts.
                searchFr.UserSelected -= SearchFr_UserSelected;
            }
            else
            {
                FragmentActivity.Alert(
                    GetText(Resource.String.whom_delegate),
                    errorText,
                    okBtnText: GetText(Resource.String.issue_now),
                    cancelable: true);
            }
        }

        private void CompactPresentationSwitch_CheckedChange(object sender, bool isChecked)
        {
            var message = @"Настройка согласующего: правка тоггла ""Ускоренное рассмотрение""";
            LogManager.LogTrace(LogTag, message);
            // Compact review and handwritten signature are mutually exclusive: turning one on
            // turns the other off. If setting Checked raises the other switch's event, that
            // handler sees its own switch off and does nothing, so there is no loop.
            if (compactPresentationSwitch.Checked)
            {
                handwrittenSignatureSwitch.Checked = false;
            }
        }

        private void HandwrittenSignatureSwitch_CheckedChange(object sender, bool isChecked)
        {
            var message = @"Настройка согласующего: правка тоггла ""Собственноручная подпись""";
            LogManager.LogTrace(LogTag, message);
            if (handwrittenSignatureSwitch.Checked)
            {
                compactPresentationSwitch.Checked = false;
            }
        }

        private void EdsSwitch_CheckedChange(object sender, bool isChecked)
        {
            var message = @"Настройка согласующего: правка тоггла ""Электронная подпись""";
            LogManager.LogTrace(LogTag, message);
        }

        private void InternalApprovalSwitch_CheckedChange(object sender, bool isChecked)
        {
            var message = @"Настройка согласующего: правка тоггла ""Внутреннее согласование""";
            LogManager.LogTrace(LogTag, message);
        }

        private void DeadlineViewHolder_DaysCountSelected(object sender, int days)
        {
            var message = "Ред. исполнителя: установка срока из коротких предлагаемых дат";
            LogManager.LogTrace(LogTag, message);
            // Each deadline handler takes the value carried by the event and reads the other two
            // fields from the view, so the fragment mirrors the view's state after every change.
            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = days;
            dateFromPicker = deadlineView.DateFromPicker;
        }

        private void DeadlineViewHolder_DateSelected(object sender, DateTime date)
        {
            var message = "Ред. исполнителя: установка срока из календаря";
            LogManager.LogTrace(LogTag, message);
            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = deadlineView.EnteredDaysCount;
            dateFromPicker = date;
        }

        private void DeadlineViewHolder_DateUnset(object sender, EventArgs e)
        {
            var message = "Ред. исполнителя: срок сброшен";
            LogManager.LogTrace(LogTag, message);
            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = deadlineView.EnteredDaysCount;
            dateFromPicker = deadlineView.DateFromPicker;
        }
    }
}
