/*
 * Runs a modal screen that edits one executor entry of a resolution and hands back a MemberModel.
 * A host creates the fragment and sets its argument-backed flags, callback delegates and data
 * through SetData or ClearData. The screen then keeps the editable values in private fields and
 * redraws through UpdateUI or narrower Update methods after each user action. Deadline, control,
 * recurrent-control and action settings depend on one another through the visibility helpers near
 * the end of the class. Done validates the entry, copies the fields into the member with SaveData,
 * raises DoneClicked and closes; Delete asks for confirmation, raises DeleteClicked and closes.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Interpolator.View.Animation;
using AndroidX.Lifecycle;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Also acts as its own touch listener so that a tap anywhere on the form hides the keyboard
    /// and takes focus away from the numeric inputs.
    /// </summary>
    public class ForwardResolutionMemberFragment : BaseModalFragment, View.IOnTouchListener
    {
        private string LogTag => nameof(ForwardResolutionMemberFragment);

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        public static ForwardResolutionMemberFragment NewInstance()
        {
            return new ForwardResolutionMemberFragment();
        }

        /// <summary>
        /// Starts as an empty model so that GetExecDate, SaveData and GetDefaultAction have an
        /// object to read before SetData is called; SetData replaces it and SaveData writes into
        /// whichever instance is current.
        /// </summary>
        private MemberModel member = new MemberModel();

        /// <summary>
        /// Working copies of the member's values; the UI edits these, and they reach the member
        /// only when SaveData runs on Done.
        /// </summary>
        private IUser user;
        private bool isResp;
        private bool isPlus;
        private bool isControl;
        /// <summary>
        /// True when the deadline came from the date picker (dateFromPicker), false when it is a
        /// count of days from today (enteredDaysCount); HasSelectedDate and GetExecDate read the
        /// matching field.
        /// </summary>
        private bool isFromPicker;
        private int? enteredDaysCount;
        private DateTime? dateFromPicker;

        /// <summary>
        /// The chosen action and its two possible dates; at most one date is kept, because
        /// UpdateActionBlock clears the date the current action does not use.
        /// </summary>
        private ResolutionActionReference action;
        private DateTime? stopDate;
        private DateTime? reportDate;

        /// <summary>
        /// Set by date and action edits; SaveData resets member.ExecFlag to 0 when either set
        /// applies.
        /// </summary>
        private bool execDateChanged;
        private bool actionChanged;

        /// <summary>
        /// Bundle keys for the argument-backed properties in the Fragment args region.
        /// </summary>
        private const string blacklistForUserIdArgTag = "blacklistForUserId";
        private const string hasResponsibleFieldArgTag = "hasResponsibleField";
        private const string hasInPlusFieldArgTag = "hasInPlusField";
        private const string hasCentralizedControlFieldArgTag = "hasCentralizedControlField";
        private const string hideExecDateBlockArgTag = "hideExecDateBlock";
        private const string hasActionBlockArgTag = "hasActionBlock";
        private const string hasRecurrentControlFieldArgTag = "hasRecurrentControlField";
        private const string documentContextArgKey = "documentContextArg";
        private RecurrentControlModel recurrentControl;
        /// <summary>
        /// While true, RecurrentControlSwitch_CheckedChange returns at once, so the switch can be
        /// set from code without creating or dropping the recurrent control.
        /// </summary>
        private bool ignoreRcSwitch;

        private Button closeButton;
        private TextView titleTextView;
        private Button doneButton;

        private AndroidX.Core.Widget.NestedScrollView scrollView;
        private LinearLayout roleLayout;
        private TitledSwitch respSwitch;
        private TitledSwitch plusSwitch;

        private DecisionUserField userField;

        private DeadlineView deadlineView;

        private global::Utility.Core.Droid.TooltipPopupWindow textTooltipPopupWindow;
        private LinearLayout execDateErrorPanel;

        private View controlTopSeparator;
        private TitledSwitch controlSwitch;
        private TitledSwitch recurrentControlSwitch;
        private RecurrentControlPanel recurrentControlPanel;

        private LinearLayout actionBlock;
        private ImageView actionTopSeparator;
        private DecisionContentField actionField;
        private DecisionContentField actionDateField;
        private View actionBottomSeparator;

        private Button deleteButton;

        public ForwardResolutionMemberFragment()
        {
        }

        #region Business logic -------------

        /// <summary>
        /// Copies the working fields into member. Call it only after validation has passed, because
        /// it overwrites the deadline, flags, action and recurrent control in place.
        /// </summary>
        private void SaveData()
        {
            member.User = user;

            // When the deadline block is hidden, the member's stored deadline is left as it was;
            // when the block is shown, exactly one of DeadlineDate or DeadlineDay is written and
            // the other is cleared.
            if (ExecBlockMustBeVisible())
            {
                if (isFromPicker)
                {
                    member.DeadlineDate = dateFromPicker;
                    member.DeadlineDay = null;
                }
                else
                {
                    member.DeadlineDay = enteredDaysCount;
                    member.DeadlineDate = null;
                }
            }

            // Control is kept only when there is a quarterly recurrent control or a deadline. If
            // the control switch is hidden, the member's existing IsControl value is left
            // unchanged; with no deadline and no quarterly control it is forced to false.
            if ((recurrentControl?.PeriodType == RecurrentControlPeriodType.Quarter)
                || member.GetDeadlineDate() != null)
            {
                if (IsControlSwitchVisible())
                    member.IsControl = isControl;
            }
            else
            {
                member.IsControl = false;
            }

            member.IsResp = isResp;
            member.IsPlus = isPlus;

            // The action fields are cleared first, so a hidden action block or a null action
            // always saves as no action and no dates.
            member.ActionType = null;
            member.StopDate = null;
            member.ReportDate = null;

            if (ActionBlockMustBeVisible() && action != null)
            {
                member.ActionType = action.Type;
                if (ResolutionActionHelper.HasStopDate(action))
                {
                    member.StopDate = stopDate;
                }
                if (ResolutionActionHelper.HasReportDate(action))
                {
                    member.ReportDate = reportDate;
                }
            }

            // The condition reads as execDateChanged || (actionChanged &&
            // IsRemoveFromControlAction), because && binds tighter; a null ExecFlag is never set.
            if (member.ExecFlag != null)
            {
                if (execDateChanged || actionChanged && member.IsRemoveFromControlAction)
                {
                    member.ExecFlag = 0;
                }
            }
            
            member.RecurrentControl = recurrentControl;
        }

        /// <summary>
        /// True only when the action block is shown and the chosen action carries a stop or report
        /// date; DoneButton_Click then requires that date to be filled.
        /// </summary>
        private bool MustBeActionDate()
        {
            if (!ActionBlockMustBeVisible())
                return false;

            if (action == null)
                return false;

            if (ResolutionActionHelper.HasStopDate(action) || ResolutionActionHelper.HasReportDate(action))
                return true;

            return false;
        }

        /// <summary>
        /// Stop date takes priority when the action has both kinds; this order matches
        /// SetActionDate and UpdateActionBlock.
        /// </summary>
        private DateTime? GetActionDate()
        {
            if (action == null)
                return null;

            if (ResolutionActionHelper.HasStopDate(action))
                return stopDate;

            if (ResolutionActionHelper.HasReportDate(action))
                return reportDate;

            return null;
        }

        /// <summary>
        /// Writes the picked date into the slot the action uses. A report date always marks the
        /// exec date as changed, while a stop date does so only for action type 2.
        /// </summary>
        private void SetActionDate(DateTime? date)
        {
            if (action == null)
                return;

            if (ResolutionActionHelper.HasStopDate(action))
            {
                stopDate = date;
                if (action.Type == 2)
                    OnExecDateChanged();
            }
            else if (ResolutionActionHelper.HasReportDate(action))
            {
                reportDate = date;
                OnExecDateChanged();
            }
        }

        /// <summary>
        /// When the deadline block is shown, the result comes from the picker date or from today
        /// plus the day count. For example, 3 days entered today gives the date three days from
        /// today. When the block is hidden, the result is the member's stored deadline. It returns
        /// null when the active source is empty.
        /// </summary>
        private DateTime? GetExecDate()
        {
            if (ExecBlockMustBeVisible())
            {
                if (isFromPicker)
                {
                    if (dateFromPicker != null)
                        return dateFromPicker;
                }
                else
                {
                    if (enteredDaysCount != null)
                        return DateTime.Today.AddDays((double) enteredDaysCount);
                }
            }
            else if (member != null)
            {
                return member.GetDeadlineDate();
            }

            return null;
        }

        /// <summary>
        /// Refreshes only if the fragment is resumed; otherwise OnResume draws the new user.
        /// </summary>
        private void SetUser(IUser user)
        {
            this.user = user;

            if (IsResumed)
                UpdateUI();
        }

        private void OnExecDateChanged()
        {
            execDateChanged = true;
        }

        private void OnActionChanged()
        {
            actionChanged = true;
        }

        #endregion

        #region State -------------

        protected override bool IsBottomSheet => false;

        protected override bool HandleKeyboard => true;

        /// <summary>
        /// Redraws on every resume so that data given through SetData or SetUser while paused is
        /// shown.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            UpdateUI();
        }

        /// <summary>
        /// Every handler attached here is detached in UnsubscribeEvents; keep both lists in step
        /// when adding a view event.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            closeButton.Click += CloseButton_Click;
            doneButton.Click += DoneButton_Click;
            userField.EditClicked += UserField_EditClicked;
            respSwitch.CheckedChange += ResponsibleSwitch_CheckedChange;
            plusSwitch.CheckedChange += PlusSwitch_CheckedChange;
            deadlineView.ShowDeadlineBlockedTooltip += DeadlineView_ShowDeadlineBlockedTooltip;
            deadlineView.DaysCountSelected += DeadlineView_DaysCountSelected;
            deadlineView.DateSelected += DeadlineView_DateSelected;
            deadlineView.DateUnset += DeadlineView_DateUnset;
            controlSwitch.CheckedChange += ControlSwitch_CheckedChange;
            recurrentControlSwitch.CheckedChange += RecurrentControlSwitch_CheckedChange;
            recurrentControlPanel.PeriodSizeCV.ValueChanged += RecurrentControlPeriodSizeCV_ValueChanged;
            recurrentControlPanel.PeriodBtn.Click += RecurrentControlPeriodBtn_Click;
            recurrentControlPanel.EndingBtn.Click += RecurrentControlEndingBtn_Click;
            recurrentControlPanel.IterationsCV.ValueChanged += RecurrentControlIterationsCV_ValueChanged;
            recurrentControlPanel.DateBtn.Click += RecurrentControlDateField_Click;
            actionField.Edit += ActionField_Edit;
            actionDateField.Edit += ActionDateField_Edit;
            deleteButton.Click += DeleteButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            closeButton.Click -= CloseButton_Click;
            doneButton.Click -= DoneButton_Click;
            userField.EditClicked -= UserField_EditClicked;
            respSwitch.CheckedChange -= ResponsibleSwitch_CheckedChange;
            plusSwitch.CheckedChange -= PlusSwitch_CheckedChange;
            deadlineView.ShowDeadlineBlockedTooltip -= DeadlineView_ShowDeadlineBlockedTooltip;
            deadlineView.DaysCountSelected -= DeadlineView_DaysCountSelected;
            deadlineView.DateSelected -= DeadlineView_DateSelected;
            deadlineView.DateUnset -= DeadlineView_DateUnset;
            controlSwitch.CheckedChange -= ControlSwitch_CheckedChange;
            recurrentControlSwitch.CheckedChange -= RecurrentControlSwitch_CheckedChange;
            recurrentControlPanel.PeriodSizeCV.ValueChanged -= RecurrentControlPeriodSizeCV_ValueChanged;
            recurrentControlPanel.PeriodBtn.Click -= RecurrentControlPeriodBtn_Click;
            recurrentControlPanel.EndingBtn.Click -= RecurrentControlEndingBtn_Click;
            recurrentControlPanel.IterationsCV.ValueChanged -= RecurrentControlIterationsCV_ValueChanged;
            recurrentControlPanel.DateBtn.Click -= RecurrentControlDateField_Click;
            actionField.Edit -= ActionField_Edit;
            actionDateField.Edit -= ActionDateField_Edit;
            deleteButton.Click -= DeleteButton_Click;
        }

        /// <summary>
        /// Loads an existing member for editing. The deadline mode is derived from which field is
        /// set: a non-null DeadlineDate means picker mode. The action is looked up by its type in
        /// the feature list, and null is returned if that type is not in the list. The change flags
        /// are not reset here.
        /// </summary>
        public void SetData(MemberModel member)
        {
            this.member = member;
            user = member.User;
            isResp = member.IsResp;
            isPlus = member.IsPlus;
            isControl = member.IsControl;
            recurrentControl = member.RecurrentControl;

            isFromPicker = member.DeadlineDate != null;
            enteredDaysCount = member.DeadlineDay;
            dateFromPicker = member.DeadlineDate;

            action = GetAction(member.ActionType);
            stopDate = member.StopDate;
            reportDate = member.ReportDate;

            if (IsResumed)
                UpdateUI();
        }

        /// <summary>
        /// Resets the form for a new member, including both change flags. The action and its dates
        /// keep their values here; UpdateActionBlock clears them whenever the action block is
        /// hidden.
        /// </summary>
        public void ClearData()
        {
            member = new MemberModel();
            user = null;
            isResp = false;
            isPlus = false;
            isControl = false;
            isFromPicker = false;
            enteredDaysCount = null;
            dateFromPicker = null;
            recurrentControl = null;
            execDateChanged = false;
            actionChanged = false;

            if (IsResumed)
                UpdateUI();
        }

        /// <summary>
        /// Both events pass the same member instance that SaveData filled; the handler receives the
        /// object itself.
        /// </summary>
        public event EventHandler<MemberModel> DoneClicked;
        public event EventHandler<MemberModel> DeleteClicked;

        /// <summary>
        /// Read only in OnCreateContentView and DoneButton_Click, so set it before the view is
        /// created for the deadline view to get the limit.
        /// </summary>
        public DateTime? MaxDeadlineDate { get; set; }

        /// <summary>
        /// Asked before a newly picked user replaces the current one. Returning false blocks the
        /// change and shows the error text; when no delegate is set, any replacement is allowed.
        /// </summary>
        public delegate bool CheckUserReplacement(IUser currentUser, IUser newUser, out string error);
        public CheckUserReplacement CheckUserReplacementDelegate { get; set; }

        /// <summary>
        /// Decides whether the action block appears for the given user, which may be null. Without
        /// a delegate the block is never shown.
        /// </summary>
        public delegate bool CanSetAction(IUser user);
        public CanSetAction CanSetActionDelegate { get; set; }

        #endregion

        #region Fragment args -------------

        /// <summary>
        /// Argument-backed properties keep their values in the fragment's Arguments bundle, which
        /// the setters create on first write. Boolean getters return false when no bundle exists.
        /// </summary>
        public string ResolutionAuthorId
        {
            get => Arguments?.GetString(blacklistForUserIdArgTag);
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutString(blacklistForUserIdArgTag, value);
            }
        }

        public bool HasResponsibleField
        {
            get => Arguments?.GetBoolean(hasResponsibleFieldArgTag) ?? false;
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutBoolean(hasResponsibleFieldArgTag, value);
            }
        }

        public bool HasInPlusField
        {
            get => Arguments?.GetBoolean(hasInPlusFieldArgTag) ?? false;
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutBoolean(hasInPlusFieldArgTag, value);
            }
        }

        public bool HasCentralizedControlField
        {
            get => Arguments?.GetBoolean(hasCentralizedControlFieldArgTag) ?? false;
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutBoolean(hasCentralizedControlFieldArgTag, value);
            }
        }

        public bool HideExecDateBlock
        {
            get => Arguments?.GetBoolean(hideExecDateBlockArgTag) ?? false;
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutBoolean(hideExecDateBlockArgTag, value);
            }
        }

        public bool HasActionBlock
        {
            get => Arguments?.GetBoolean(hasActionBlockArgTag) ?? false;
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutBoolean(hasActionBlockArgTag, value);
            }
        }

        public bool HasRecurrentControlField
        {
            get => Arguments?.GetBoolean(hasRecurrentControlFieldArgTag) ?? false;
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutBoolean(hasRecurrentControlFieldArgTag, value);
            }
        }

        /// <summary>
        /// Stored as its string form and parsed back on each read with DocumentContext.FromString;
        /// setting null stores a null string.
        /// </summary>
        public DocumentContext DocumentContext
        {
            get => DocumentContext.FromString(Arguments?.GetString(documentContextArgKey));
            set
            {
                Arguments ??= new Bundle();
                Arguments.PutString(documentContextArgKey, value?.ToString());
            }
        }

        #endregion

        #region Handlers -------------

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        /// <summary>
        /// Validates in order and stops at the first problem: first a missing exec date while an
        /// action is set, then a day count past MaxDeadlineDate, then a missing action date. Only
        /// when all pass does it save, raise DoneClicked and close.
        /// </summary>
        private void DoneButton_Click(object sender, EventArgs e)
        {
            if (HasExecDateError())
            {
                ViewUtil.SetVisibility(execDateErrorPanel, true);

                // Re-lays out the scroll view at its current bounds before scrolling. The target
                // puts the bottom of the deadline view at the bottom of the viewport: with a top
                // of 900, a height of 200 and a viewport of 800, it scrolls to 300.
                ViewUtil.SetMeasuredSize(scrollView, scrollView.Width, scrollView.Height);
                scrollView.Layout(scrollView.Left, scrollView.Top, scrollView.Right, scrollView.Bottom);
                Android.Graphics.Rect rect = deadlineView.GetRect();
                scrollView.SmoothScrollTo(0, rect.Top - scrollView.Height + rect.Height());

                return;
            }
            else if (MaxDeadlineDate != null && enteredDaysCount != null)
            {
                if (DateTime.Today.AddDays((double) enteredDaysCount) > MaxDeadlineDate)
                {
                    if (MaxDeadlineDate.Value > DateTime.Today)
                    {
                        FragmentActivity.Alert(GetText(Resource.String.PhoneBook_Alert_NewTaskNotCreated), GetText(Resource.String.PhoneBook_Dialog_ForwardToWrongDeadline), GetText(Resource.String.PhoneBook_Dialog_Close));
                        return;
                    }
                }
            }
            if (MustBeActionDate())
            {
                if (!GetActionDate().HasValue)
                {
                    actionDateField.SetWarning(Resource.String.ReassignResolutionActionDialog_Warning_ActionDateNotSelected);

                    // Same scroll calculation as above, aligning the bottom of the action date
                    // field with the bottom of the viewport.
                    ViewUtil.SetMeasuredSize(scrollView, scrollView.Width, scrollView.Height);
                    scrollView.Layout(scrollView.Left, scrollView.Top, scrollView.Right, scrollView.Bottom);
                    scrollView.SmoothScrollTo(0, actionDateField.Top - scrollView.Height + actionDateField.Height);

                    return;
                }
            }

            SaveData();

            DoneClicked?.Invoke(this, member);

            Dismiss();
        }

        private void UserField_EditClicked(object sender, EventArgs e)
        {
            // Opens the user search with ResolutionAuthorId and the document context; the chosen
            // user goes through CheckUserReplacementDelegate before SetUser applies it.
            var fragment = ProfileSearchFragment.NewInstance(GetText(Resource.String.PhoneBook_Resolution_Executor), QuickUserList.ResolutionExecutor, ResolutionAuthorId, false, DocumentContext);
            fragment.UserSelected += ((object s, IUser selectedUser) =>
            {
                string error = string.Empty;

                bool canRemove = CheckUserReplacementDelegate?.Invoke(user, selectedUser, out error) ?? true;
                if (canRemove)
                {
                    SetUser(selectedUser);
                }
                else
                {
                    FragmentActivity.Alert(GetText(Resource.String.PhoneBook_Alert_NewTaskNotCreated), error, GetText(Resource.String.PhoneBook_Dialog_Close));
                }
            });
            FragmentActivity.ShowDialogFragment(fragment, "ProfileSearchFragment");
        }

        /// <summary>
        /// Responsible and in-plus roles exclude each other: turning one on clears the other's
        /// field and switch. Each change is logged and reported as an analytics event.
        /// </summary>
        private void ResponsibleSwitch_CheckedChange(object sender, bool isChecked)
        {
            string log = "Ред. резолюций: правка тоггла \"Ответственный\"";
            LogManager.LogTrace(LogTag, log);
            YandexMetrica.Implementation.ReportEvent(log);

            isResp = isChecked;

            if (isResp)
            {
                isPlus = false;
                plusSwitch.Checked = isPlus;
            }
        }

        private void PlusSwitch_CheckedChange(object sender, bool isChecked)
        {
            string log = "Ред. резолюций: правка тоггла \"Для сведения\"";
            LogManager.LogTrace(LogTag, log);
            YandexMetrica.Implementation.ReportEvent(log);

            isPlus = isChecked;

            if (isPlus)
            {
                isResp = false;
                respSwitch.Checked = isResp;
            }
        }

        /// <summary>
        /// Only records the flag; SaveData decides whether the value reaches the member.
        /// </summary>
        private void ControlSwitch_CheckedChange(object sender, bool isChecked)
        {
            string log = "Ред. исполнителя: правка тоггла \"Контроль\"";
            LogManager.LogTrace(LogTag, log);
            YandexMetrica.Implementation.ReportEvent(log);

            isControl = isChecked;
        }

        private void DeadlineView_ShowDeadlineBlockedTooltip(object sender, EventArgs e)
        {
            ShowTextTooltipPopupWindow(sender as View);
        }

        /// <summary>
        /// Reads the deadline state back from the deadline view and takes the day count from the
        /// event. It then refreshes only the sections that depend on the deadline, rather than
        /// calling UpdateUI, and marks the exec date as changed.
        /// </summary>
        private void DeadlineView_DaysCountSelected(object sender, int days)
        {
            string log = "Ред. исполнителя: установка срока из коротких предлагаемых дат";
            LogManager.LogTrace(LogTag, log);
            YandexMetrica.Implementation.ReportEvent(log);

            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = days;
            dateFromPicker = deadlineView.DateFromPicker;

            UpdateControlTopSeparator();
            UpdateControlSwitch();
            UpdateRecurrentControl();
            UpdateExecDateError();
            OnExecDateChanged();
        }

        /// <summary>
        /// Same refresh as for a day count, but the date comes from the event and the other fields
        /// from the deadline view.
        /// </summary>
        private void DeadlineView_DateSelected(object sender, DateTime date)
        {
            string log = "Ред. исполнителя: установка срока из календаря";
            LogManager.LogTrace(LogTag, log);
            YandexMetrica.Implementation.ReportEvent(log);

            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = deadlineView.EnteredDaysCount;
            dateFromPicker = date;

            UpdateControlTopSeparator();
            UpdateControlSwitch();
            UpdateRecurrentControl();
            UpdateExecDateError();
            OnExecDateChanged();
        }

        /// <summary>
        /// Clearing the deadline also drops the recurrent control, so recurrent settings are not
        /// kept without a deadline to start from.
        /// </summary>
        private void DeadlineView_DateUnset(object sender, EventArgs e)
        {
            string log = "Ред. исполнителя: срок сброшен";
            LogManager.LogTrace(LogTag, log);
            YandexMetrica.Implementation.ReportEvent(log);

            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = deadlineView.EnteredDaysCount;
            dateFromPicker = deadlineView.DateFromPicker;

            if (recurrentControl != null)
                recurrentControl = null;

            UpdateControlTopSeparator();
            UpdateControlSwitch();
            UpdateRecurrentControl();
            UpdateExecDateError();
            OnExecDateChanged();
        }

        /// <summary>
        /// Opens the action chooser with the feature list's actions, pre-selecting the current
        /// action by its position in that list, or none when no action is set.
        /// </summary>
        private void ActionField_Edit(object sender, EventArgs e)
        {
            LogManager.LogTrace(LogTag, "Choosing action");
            YandexMetrica.Implementation.ReportEvent("Ред. исполнителя: правка поля \"Действия в связанном поручении\"");

            var actions = FeaturesList.Features.ResolutionActions;
            int? actionIndex = null;
            if (action != null)
                actionIndex = actions.IndexOf(action);

            var chooseActionFragment = new ChooseResolutionActionFragment();
            chooseActionFragment.SetData(actions, actionIndex);
            chooseActionFragment.Choosed += ChooseActionFragment_Choosed;
            FragmentActivity.ShowDialogFragment(chooseActionFragment, "ChooseResolutionActionFragment");
        }

        /// <summary>
        /// Dismisses the chooser and applies the action. UpdateUI then sets the matching date field
        /// and may pick a default action, after which the change flag for SaveData is set.
        /// </summary>
        private void ChooseActionFragment_Choosed(object sender, ResolutionActionReference action)
        {
            LogManager.LogTrace(LogTag, $"Action ({action?.Type}) choosed");

            (sender as BaseModalFragment).Dismiss();

            this.action = action;
            UpdateUI();

            OnActionChanged();
        }

        private void ActionDateField_Edit(object sender, EventArgs e)
        {
            string title = actionDateField.Title;
            LogManager.LogTrace(LogTag, "Choosing action date");
            YandexMetrica.Implementation.ReportEvent($"Ред.исполнителя: правка поля \"{title}\"");

            var fragment = new DatePickerFragment();
            fragment.SetSelectedDate(GetActionDate());
            fragment.SetTitle(title);
            fragment.SelectedDateChanged += DataPickerFragment_SelectedDateChanged;
            FragmentActivity.ShowDialogFragment(fragment, "DatePickerFragment");
        }

        /// <summary>
        /// Dismisses the picker if the sender is a modal fragment, stores the date in the slot the
        /// action uses, and redraws.
        /// </summary>
        private void DataPickerFragment_SelectedDateChanged(object sender, DateTime? date)
        {
            LogManager.LogTrace(LogTag, $"Action date ({date}) choosed");

            (sender as BaseModalFragment)?.Dismiss();

            SetActionDate(date);
            UpdateUI();
        }

        /// <summary>
        /// Asks for confirmation first; only the confirm callback raises DeleteClicked and closes,
        /// and the second button has no callback.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            FragmentActivity.Alert(GetText(Resource.String.PhoneBook_Dialog_Warning_Title), GetText(Resource.String.ReassignResolutionActionDialog_Text_Warning_Message), GetText(Resource.String.PhoneBook_Dialog_Delete), GetText(Resource.String.PhoneBook_Dialog_No), () =>
            {
                DeleteClicked?.Invoke(this, member);
                Dismiss();
            }, null);
        }

        #endregion

        #region Recurrent control -------------------------------------

        /// <summary>
        /// Syncs the recurrent-control switch and panel with recurrentControl. The panel is visible
        /// only when the switch is both visible and checked, and it is checked exactly when
        /// recurrentControl is set, so the reads below never see a null model.
        /// </summary>
        private void UpdateRecurrentControl()
        {
            bool rcVisible = IsRecurrentControlVisible();

            ignoreRcSwitch = true;
            recurrentControlSwitch.Checked = recurrentControl != null;
            ViewUtil.SetVisibility(recurrentControlSwitch, rcVisible);
            ViewUtil.SetVisibility(recurrentControlPanel, rcVisible && recurrentControlSwitch.Checked);
            ignoreRcSwitch = false;

            // Shows the iteration count or the end date only for the matching ending type. Reading
            // Iterations.Value relies on an Iterations ending always carrying a count, which the
            // ending chooser sets to at least 1.
            if (ViewUtil.IsVisible(recurrentControlPanel))
            {
                recurrentControlPanel.PeriodSizeCV.SetValue(recurrentControl.PeriodOffset);
                recurrentControlPanel.PeriodBtn.Text = GetRecurrentControlPeriodTitle(recurrentControl.PeriodType);

                var endingType = recurrentControl.GetEndingType();
                recurrentControlPanel.EndingBtn.Text = GetRecurrentControlEndingTitle(endingType);

                ViewUtil.SetVisibility(recurrentControlPanel.IterationsCV, endingType == RecurrentControlEndingType.Iterations);
                if (ViewUtil.IsVisible(recurrentControlPanel.IterationsCV))
                    recurrentControlPanel.IterationsCV.SetValue(recurrentControl.Iterations.Value);

                ViewUtil.SetVisibility(recurrentControlPanel.DateBtn, endingType == RecurrentControlEndingType.Date);
                if (ViewUtil.IsVisible(recurrentControlPanel.DateBtn))
                    recurrentControlPanel.DateBtn.Text = recurrentControl.LastDate?.ToString("dd.MM.yyyy");

                UpdateRecurrentControlDates();
            }
        }

        /// <summary>
        /// Asks the helper for up to six control dates and shows them. On any exception from the
        /// helper, the date list is hidden and emptied and the panel shows an error instead.
        /// </summary>
        private void UpdateRecurrentControlDates()
        {
            if (TryGetRecurrentControlAttrs(out RecurrentControlHelper.RecurrentControlAttrs recurrentControlAttrs))
            {
                const int dateCount = 6;
                List<DateTime> dates;
                DateTime? startDate;
                bool startDateIsThirdNextQuarter;
                try
                {
                    dates = RecurrentControlHelper.GetRecurrentControlDates(recurrentControlAttrs, dateCount, out startDate, out startDateIsThirdNextQuarter);
                }
                catch (Exception ex)
                {
                    LogManager.LogError(LogTag, ex.ToString());

                    ViewUtil.SetVisibility(recurrentControlPanel.DatesPanel, false);
                    recurrentControlPanel.DatesPanel.Clear();

                    recurrentControlPanel.SetError("Не удалось вычислить контрольные периоды");

                    return;
                }

                recurrentControlPanel.ClearError();

                // Trims the list to five and passes the start date separately. When the helper
                // returns fewer than six dates with a start date, that date is appended and no
                // separate start is shown. For example, 3 dates plus a start gives 4 dates; 6
                // dates plus a start gives the first 5 and the start.
                if (startDate.HasValue)
                {
                    if (dates.Count < dateCount)
                    {
                        dates.Add(startDate.Value);
                        startDate = null;
                    }
                    else if (dates.Count > 5)
                    {
                        dates.RemoveRange(5, dates.Count - 5);
                    }
                }
                else if (dates.Count > 5)
                {
                    dates.RemoveRange(5, dates.Count - 5);
                }

                recurrentControlPanel.DatesPanel.SetData(dates, startDate, startDateIsThirdNextQuarter);
                ViewUtil.SetVisibility(recurrentControlPanel.DatesPanel, true);
            }
            else
            {
                ViewUtil.SetVisibility(recurrentControlPanel.DatesPanel, false);
                recurrentControlPanel.DatesPanel.Clear();
            }
        }

        /// <summary>
        /// Shown only when the argument allows it and a deadline exists. The deadline is the
        /// selected one when the deadline block is shown and the stored one when it is hidden. A
        /// quarterly period is the exception, because it starts from today and does not need a
        /// deadline.
        /// </summary>
        private bool IsRecurrentControlVisible()
        {
            if (!HasRecurrentControlField)
                return false;

            if (!ExecBlockMustBeVisible() ? !(member != null && member.GetDeadlineDate() != null) : !HasSelectedDate())
            {
                if (recurrentControl?.PeriodType != RecurrentControlPeriodType.Quarter)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the helper input from the model. A quarterly period starts today; other periods
        /// start at the exec date, and without an exec date the method returns false so no dates
        /// are shown.
        /// </summary>
        private bool TryGetRecurrentControlAttrs(out RecurrentControlHelper.RecurrentControlAttrs attrs)
        {
            attrs = default;

            if (recurrentControl == null)
                return false;

            DateTime startDate;
            if (recurrentControl.PeriodType == RecurrentControlPeriodType.Quarter)
            {
                startDate = DateTime.Today;
            }
            else
            {
                var deadlineDate = GetExecDate();
                if (deadlineDate == null)
                    return false;

                startDate = (DateTime) deadlineDate;
            }

            attrs.PeriodSize = recurrentControl.PeriodOffset;
            attrs.PeriodType = recurrentControl.PeriodType;
            attrs.Iterations = recurrentControl.Iterations;
            attrs.StartDate = startDate;
            attrs.LastDate = recurrentControl.LastDate;

            return true;
        }

        /// <summary>
        /// The order of items fixes the indexes: index 3 is Quarter, which is disabled while the
        /// ending is by date. The ending chooser disables the date ending for Quarter, so the two
        /// choices never combine.
        /// </summary>
        private void ChooseRecurrentControlPeriod()
        {
            var items = new[] { RecurrentControlPeriodType.Day, RecurrentControlPeriodType.Week, RecurrentControlPeriodType.Month, RecurrentControlPeriodType.Quarter, RecurrentControlPeriodType.Year };
            int selectedIndex = Array.IndexOf(items, recurrentControl.PeriodType);
            int[] disabledIndexes = recurrentControl.GetEndingType() == RecurrentControlEndingType.Date ? new[] { 3 } : null;

            var dialog = new ChooseRecurrentControlPeriodFragment();
            dialog.SetData(items, selectedIndex, disabledIndexes);
            dialog.Choosed += ChooseRecurrentControlPeriodFr_Choosed;
            FragmentActivity.ShowDialogFragment(dialog, nameof(ChooseRecurrentControlPeriodFragment));
        }

        /// <summary>
        /// Index 2 is the date ending, which is disabled when the period is Quarter.
        /// </summary>
        private void ChooseRecurrentControlEnding()
        {
            var items = new[] { RecurrentControlEndingType.NoDate, RecurrentControlEndingType.Iterations, RecurrentControlEndingType.Date };
            int selectedIndex = Array.IndexOf(items, recurrentControl.GetEndingType());
            int[] disabledIndexes = recurrentControl.PeriodType == RecurrentControlPeriodType.Quarter ? new[] { 2 } : null;

            var dialog = new ChooseRecurrentControlEndingFragment();
            dialog.SetData(items, selectedIndex, disabledIndexes);
            dialog.Choosed += ChooseRecurrentControlEndingFr_Choosed;
            FragmentActivity.ShowDialogFragment(dialog, nameof(ChooseRecurrentControlEndingFragment));
        }

        /// <summary>
        /// The end date cannot be earlier than the current exec date and has no upper limit.
        /// </summary>
        private void ChooseRecurrentControlLastDate()
        {
            var selectedDate = recurrentControl.LastDate;
            DateTime? fromDate = GetExecDate();

            var dialog = new DatePickerFragment();
            dialog.SetTitle("Дата окончания");
            dialog.SetSelectedDate(selectedDate);
            dialog.SetLimits(fromDate, null);
            dialog.SelectedDateChanged += ChooseRecurrentControlLastDateFr_SelectedDateChanged;
            FragmentActivity.ShowDialogFragment(dialog, nameof(DatePickerFragment));
        }

        private static string GetRecurrentControlPeriodTitle(RecurrentControlPeriodType period) =>
            period.DescriptionAttr();

        private static string GetRecurrentControlEndingTitle(RecurrentControlEndingType endingType) =>
            endingType.DescriptionAttr();

        /// <summary>
        /// Turning the switch on creates a monthly control with a step of 1 unless one already
        /// exists; turning it off drops it. A full UpdateUI follows because the deadline view also
        /// depends on the period type.
        /// </summary>
        private void RecurrentControlSwitch_CheckedChange(object sender, bool isChecked)
        {
            if (ignoreRcSwitch)
                return;

            string log = "Ред. исполнителя: правка тоггла \"Периодический контроль\"";
            LogManager.LogTrace(LogTag, log);
            YandexMetrica.Implementation.ReportEvent(log);

            if (isChecked)
            {
                if (recurrentControl == null)
                {
                    recurrentControl = new RecurrentControlModel
                    {
                        PeriodType = RecurrentControlPeriodType.Month,
                        PeriodOffset = 1
                    };
                }
            }
            else
            {
                recurrentControl = null;
            }

            UpdateUI();
        }

        /// <summary>
        /// Both numeric inputs write straight into the model, which exists whenever the panel is
        /// shown, and then refresh only the recurrent section.
        /// </summary>
        private void RecurrentControlPeriodSizeCV_ValueChanged(object sender, EventArgs e)
        {
            recurrentControl.PeriodOffset = recurrentControlPanel.PeriodSizeCV.Value;
            UpdateRecurrentControl();
        }

        private void RecurrentControlPeriodBtn_Click(object sender, EventArgs e)
        {
            ChooseRecurrentControlPeriod();
        }

        private void RecurrentControlEndingBtn_Click(object sender, EventArgs e)
        {
            ChooseRecurrentControlEnding();
        }

        private void RecurrentControlIterationsCV_ValueChanged(object sender, EventArgs e)
        {
            recurrentControl.Iterations = recurrentControlPanel.IterationsCV.Value;
            UpdateRecurrentControl();
        }

        private void RecurrentControlDateField_Click(object sender, EventArgs e)
        {
            ChooseRecurrentControlLastDate();
        }

        /// <summary>
        /// A full redraw is needed because choosing or leaving Quarter locks or unlocks the
        /// deadline view and changes the control switch logic.
        /// </summary>
        private void ChooseRecurrentControlPeriodFr_Choosed(object sender, RecurrentControlPeriodType selectedPeriod)
        {
            LogManager.LogTrace(LogTag, $"Recurrent control period ({selectedPeriod}) choosed");

            (sender as BaseModalFragment).Dismiss();

            recurrentControl.PeriodType = selectedPeriod;
            UpdateUI();
        }

        private void ChooseRecurrentControlEndingFr_Choosed(object sender, RecurrentControlEndingType selectedEnding)
        {
            LogManager.LogTrace(LogTag, $"Recurrent control ending ({selectedEnding}) choosed");

            (sender as BaseModalFragment).Dismiss();

            // Keeps exactly one ending detail. Iterations clears the date and sets the count to at
            // least 1. Date clears the count and defaults to one month after the exec date, so it
            // needs an exec date; for example, 31 January becomes the last day of February. Any
            // other choice clears both.
            switch (selectedEnding)
            {
                case RecurrentControlEndingType.Iterations:
                    recurrentControl.LastDate = null;
                    if (recurrentControl.Iterations == null || recurrentControl.Iterations < 1)
                    {
                        recurrentControl.Iterations = 1;
                    }
                    break;
                case RecurrentControlEndingType.Date:
                    recurrentControl.Iterations = null;
                    if (recurrentControl.LastDate == null)
                    {
                        recurrentControl.LastDate = ((DateTime?)GetExecDate()).Value.AddMonths(1);
                    }
                    break;
                default:
                    recurrentControl.Iterations = null;
                    recurrentControl.LastDate = null;
                    break;
            }

            UpdateRecurrentControl();
        }

        private void ChooseRecurrentControlLastDateFr_SelectedDateChanged(object sender, DateTime? selectedDate)
        {
            LogManager.LogTrace(LogTag, $"Recurrent control end date ({selectedDate:dd.MM.yyyy}) choosed");

            (sender as BaseModalFragment).Dismiss();

            recurrentControl.LastDate = selectedDate;
            UpdateRecurrentControl();
        }

        #endregion

        #region UI -------------

        /// <summary>
        /// Redraws every section from the working fields. OnCreateContentView, OnResume and the
        /// data setters use it; narrower updates are used where only deadline-dependent parts
        /// change.
        /// </summary>
        private void UpdateUI()
        {
            UpdateDoneButton();
            UpdateUserField();
            UpdateRoleSwitches();
            UpdateDeadlineView();
            UpdateExecDateError();
            UpdateControlTopSeparator();
            UpdateControlSwitch();
            UpdateRecurrentControl();
            UpdateActionBlock();
        }

        /// <summary>
        /// Done is offered only once a user is chosen, which also keeps SaveData from saving a
        /// member without a user.
        /// </summary>
        private void UpdateDoneButton()
        {
            ViewUtil.SetVisibility(doneButton, user != null);
        }

        private void UpdateUserField()
        {
            userField.SetData(user);
        }

        /// <summary>
        /// The surrounding role layout is hidden when neither role switch is allowed.
        /// </summary>
        private void UpdateRoleSwitches()
        {
            respSwitch.Checked = isResp;
            ViewUtil.SetVisibility(respSwitch, HasResponsibleField);

            plusSwitch.Checked = isPlus;
            ViewUtil.SetVisibility(plusSwitch, HasInPlusField);

            ViewUtil.SetVisibility(roleLayout, ViewUtil.IsVisible(respSwitch) || ViewUtil.IsVisible(plusSwitch));
        }

        private void UpdateDeadlineView()
        {
            ViewUtil.SetVisibility(deadlineView, ExecBlockMustBeVisible());

            // With a visible quarterly recurrent control, the deadline view shows no value and is
            // disabled. The working deadline fields are left untouched and reappear when the
            // quarterly period is turned off.
            bool rcBlockSpressDc = IsRecurrentControlVisible() && recurrentControl?.PeriodType == RecurrentControlPeriodType.Quarter;
            if (rcBlockSpressDc)
            {
                deadlineView.SetData(false, null, null);
                deadlineView.SetEnabled(false, true);
                return;
            }

            deadlineView.SetData(isFromPicker, dateFromPicker, enteredDaysCount);
            deadlineView.SetEnabled(true, true);
        }

        /// <summary>
        /// Hidden whenever the action block is shown. Otherwise it needs the centralized-control
        /// argument and any deadline value, date or day count, whichever mode is active.
        /// </summary>
        private bool IsControlSwitchVisible()
        {
            return !ActionBlockMustBeVisible() && HasCentralizedControlField && (dateFromPicker != null || enteredDaysCount != null);
        }

        /// <summary>
        /// Only hides the error panel once the error is gone; DoneButton_Click is what shows it.
        /// </summary>
        private void UpdateExecDateError()
        {
            if (!HasExecDateError())
                ViewUtil.SetVisibility(execDateErrorPanel, false);
        }

        private void UpdateControlTopSeparator()
        {
            bool visible = ExecBlockMustBeVisible() && (IsControlSwitchVisible()
                                                        || IsRecurrentControlVisible());
            ViewUtil.SetVisibility(controlTopSeparator, visible);
        }

        private void UpdateControlSwitch()
        {
            bool visible = IsControlSwitchVisible();

            controlSwitch.Checked = isControl;
            ViewUtil.SetVisibility(controlSwitch, visible);
        }

        /// <summary>
        /// When the block is hidden, the action and both dates are dropped. Otherwise a default
        /// action is filled in if none is set, and only the date slot that action uses is kept.
        /// Action type 2 gets today as its stop date when none is set.
        /// </summary>
        private void UpdateActionBlock()
        {
            ViewUtil.SetVisibility(actionBlock, ActionBlockMustBeVisible());

            if (!ViewUtil.IsVisible(actionBlock))
            {
                action = null;
                stopDate = null;
                reportDate = null;
                return;
            }

            if (action == null)
                action = GetDefaultAction();

            actionField.Content = action?.Name;

            string actionDateFieldTitle = string.Empty;
            bool actionDateFieldVisible = true;
            DateTime? actionDateFieldContent = null;
            if (action != null && ResolutionActionHelper.HasStopDate(action))
            {
                if (action.Type == 2 && stopDate == null)
                    stopDate = DateTime.Today;

                actionDateFieldTitle = GetText(Resource.String.ReassignResolutionActionDialog_Field_AcceptDate_Title);
                actionDateFieldContent = stopDate;
                reportDate = null;
            }
            else if (action != null && ResolutionActionHelper.HasReportDate(action))
            {
                actionDateFieldTitle = GetText(Resource.String.ReassignResolutionActionDialog_Field_ReportDate_Title);
                actionDateFieldContent = reportDate;
                stopDate = null;
            }
            else
            {
                stopDate = null;
                reportDate = null;
                actionDateFieldVisible = false;
            }

            ViewUtil.SetVisibility(actionTopSeparator, ExecBlockMustBeVisible());
            ViewUtil.SetVisibility(actionDateField, actionDateFieldVisible);
            // The date is formatted as day, full month name and year in the current culture. The
            // not-selected warning clears once a date is present; the warning itself is set only
            // by DoneButton_Click.
            if (ViewUtil.IsVisible(actionDateField))
            {
                actionDateField.SetTitle(actionDateFieldTitle);
                actionDateField.Content = actionDateFieldContent?.ToString("d MMMM yyyy") ?? string.Empty;
                if (actionDateFieldContent != null)
                    actionDateField.ClearWarning();
            }
            actionField.IsSeparatorVisible = ViewUtil.IsVisible(actionDateField);
        }

        /// <summary>
        /// The deadline block is hidden either by the argument or by a shown action whose helper
        /// rule hides the exec date.
        /// </summary>
        private bool ExecBlockMustBeVisible()
        {
            if (HideExecDateBlock)
                return false;

            if (ActionBlockMustBeVisible() && action != null && ResolutionActionHelper.HideExecDate(action))
                return false;

            return true;
        }

        /// <summary>
        /// The delegate is called with the current user, which is null before one is chosen.
        /// </summary>
        private bool ActionBlockMustBeVisible()
        {
            if (!HasActionBlock || CanSetActionDelegate == null)
                return false;

            return CanSetActionDelegate(user);
        }

        /// <summary>
        /// Fallback order for the default action: the feature-configured default, then type 2 when
        /// the member has UnsetControl, then type 1, then type 9. Each is used only if that type
        /// exists in the feature list; otherwise the result is null.
        /// </summary>
        private ResolutionActionReference GetDefaultAction()
        {
            if (FeaturesList.Features.DefaultResolutionAction != null)
            {
                if (TryGetAction((int)FeaturesList.Features.DefaultResolutionAction, out ResolutionActionReference defaultAction))
                    return defaultAction;
            }

            if (member != null && member.UnsetControl)
            {
                if (TryGetAction(2, out ResolutionActionReference controlAction))
                    return controlAction;
            }

            if (TryGetAction(1, out ResolutionActionReference execAction))
                return execAction;

            if (TryGetAction(9, out ResolutionActionReference readOnlyAction))
                return readOnlyAction;

            return null;
        }

        /// <summary>
        /// Checks the HasActionBlock argument itself rather than whether the block is shown, and
        /// also needs an action, a visible deadline block and no deadline.
        /// </summary>
        private bool HasExecDateError()
        {
            return HasActionBlock && action != null && ExecBlockMustBeVisible() && !HasSelectedDate();
        }

        /// <summary>
        /// Reads as (picker mode with a date) or (day mode with a count); a value stored for the
        /// inactive mode does not count.
        /// </summary>
        private bool HasSelectedDate()
        {
            return isFromPicker && dateFromPicker != null || !isFromPicker && enteredDaysCount != null;
        }

        /// <summary>
        /// The tooltip window is created once and reused. If the anchor is above the current scroll
        /// position, the scroll view is animated to the anchor's top over 300 ms and the tooltip
        /// opens when the animation ends; otherwise it opens at once, 4 dp above the usual
        /// drop-down spot.
        /// </summary>
        private void ShowTextTooltipPopupWindow(View anchor)
        {
            if (textTooltipPopupWindow == null)
            {
                var contentView = View.Inflate(Context, Resource.Layout.TooltipLayout, null) as ViewGroup;
                textTooltipPopupWindow = global::Utility.Core.Droid.TooltipPopupWindow.Factory.CreateTextTooltip(Context,
                    "Выбор «Срока исполнения» заблокирован, потому что при указании срока периодичности «Квартал» срок исполнения привязан к последнему дню квартала. Если вы хотите установить свой срок исполнения, равный кварталу, то выберите периодичность «3 месяца» и установите необходимую дату.",
                    contentView,
                    ViewUtil.GetColor(Resource.Color.midnight_blue),
                    ViewUtil.GetColor(Resource.Color.white));
            }

            Rect relBounds = ViewUtil.GetRelativeBounds(anchor, scrollView);

            int scrollY = scrollView.ScrollY;
            if (scrollY > relBounds.Top)
            {
                var animator = Android.Animation.ObjectAnimator.OfInt(scrollView, "scrollY",
                    scrollView.ScrollY, relBounds.Top);
                animator.SetDuration(300L);
                animator.AnimationEnd += (s, e) =>
                {
                    textTooltipPopupWindow.ShowAsDropDownWithArrow(anchor, 0, ViewUtil.DpToPxInt(-4.0f));
                };
                animator.Start();
            }
            else
            {
                textTooltipPopupWindow.ShowAsDropDownWithArrow(anchor, 0, ViewUtil.DpToPxInt(-4.0f));
            }
        }

        /// <summary>
        /// Finds and configures every view the handlers use, so SubscribeEvents and the Update
        /// methods need this to have run. The done button starts hidden, and the closing UpdateUI
        /// applies any data set before the view existed.
        /// </summary>
        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var innerOffsetHorizontal = Context.Resources.GetDimensionInt(Resource.Dimension.inner_offset_horizontal);

            var view = inflater.Inflate(Resource.Layout.DecisionEditMember, null);

            view.SetOnTouchListener(this);

            closeButton = view.FindViewById<Button>(Resource.Id.closeButton);
            closeButton.SetTextColor(ViewUtil.GetColor(Resource.Color.accent));
            closeButton.Text = GetText(Resource.String.PhoneBook_Action_Close);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            titleTextView.Text = "Контроль";

            doneButton = view.FindViewById<Button>(Resource.Id.doneButton);
            doneButton.Text = GetText(Resource.String.DecisionEditMember_Button_Long_Done);
            doneButton.SetTextColor(ViewUtil.GetColor(Resource.Color.accent));
            doneButton.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            ViewUtil.SetVisibility(doneButton, false);

            scrollView = view.FindViewById<AndroidX.Core.Widget.NestedScrollView>(Resource.Id.scrollView);
            scrollView.SetOnTouchListener(this);

            userField = view.FindViewById<DecisionUserField>(Resource.Id.userField);
            userField.IsSeparatorVisible = false;
            userField.InnerOffsetHorizontal = innerOffsetHorizontal;
            userField.SetTitle(GetText(Resource.String.DecisionEditMember_Field_User));

            roleLayout = view.FindViewById<LinearLayout>(Resource.Id.roleLayout);
            respSwitch = view.FindViewById<TitledSwitch>(Resource.Id.respSwitch);
            respSwitch.TitleText = GetText(Resource.String.DecisionEditMember_Field_ResponsibleFor);
            plusSwitch = view.FindViewById<TitledSwitch>(Resource.Id.plusSwitch);
            plusSwitch.TitleText = GetText(Resource.String.DecisionEditMember_Field_InPlus);

            // Exec.date
            deadlineView = view.FindViewById<DeadlineView>(Resource.Id.dateLayout);
            deadlineView.SetMode(false);
            deadlineView.SetHorizontalOffset(innerOffsetHorizontal);
            // The maximum date is applied only at this point, so later changes to MaxDeadlineDate
            // affect only the check in DoneButton_Click.
            if (MaxDeadlineDate != null)
            {
                deadlineView.SetMaxDate((DateTime) MaxDeadlineDate);
            }
            execDateErrorPanel = view.FindViewById<LinearLayout>(Resource.Id.execDateErrorPanel);
            // Control
            controlTopSeparator = view.FindViewById(Resource.Id.controlTopSeparator);
            controlSwitch = view.FindViewById<TitledSwitch>(Resource.Id.controlSwitch);
            controlSwitch.TitleText = GetText(Resource.String.DecisionEditMember_Field_Control);
            recurrentControlSwitch = view.FindViewById<TitledSwitch>(Resource.Id.recurrentControlSwitch);
            recurrentControlSwitch.TitleText = GetText(Resource.String.DecisionEditMember_Field_RecurrentControl);
            recurrentControlPanel = view.FindViewById<RecurrentControlPanel>(Resource.Id.recurrentControlPanel);

            // Action
            actionBlock = view.FindViewById<LinearLayout>(Resource.Id.actionBlock);
            actionTopSeparator = view.FindViewById<ImageView>(Resource.Id.actionTopSeparator);
            actionField = view.FindViewById<DecisionContentField>(Resource.Id.actionField);
            actionField.IsContentBold = false;
            actionField.InnerOffsetHorizontal = innerOffsetHorizontal;
            actionField.SetTitle(GetText(Resource.String.ReassignResolutionActionDialog_Field_Action_Title));
            actionField.SetHint(GetText(Resource.String.ReassignResolutionActionDialog_Field_Action_Hint));
            actionField.SetContentSingleLine(false);
            actionDateField = view.FindViewById<DecisionContentField>(Resource.Id.actionDateField);
            actionDateField.IsContentBold = false;
            actionDateField.InnerOffsetHorizontal = innerOffsetHorizontal;
            actionDateField.IsSeparatorVisible = false;
            actionDateField.SetTitle(string.Empty);
            actionDateField.SetHint(GetText(Resource.String.ReassignResolutionActionDialog_Field_Action_Date_Hint));
            actionDateField.SetContentSingleLine(false);
            actionBottomSeparator = view.FindViewById<View>(Resource.Id.actionBottomSeparator);

            deleteButton = view.FindViewById<Button>(Resource.Id.deleteButton);
            deleteButton.Text = GetText(Resource.String.PhoneBook_Button_DeleteCaps);

            UpdateUI();
            return view;
        }

        #endregion

        #region Touch listener -------------

        /// <summary>
        /// Each touch on the root or the scroll view hides the keyboard and removes focus from both
        /// numeric inputs. The touched view then handles the event as usual, and its result is
        /// returned.
        /// </summary>
        bool View.IOnTouchListener.OnTouch(View v, MotionEvent e)
        {
            HideKeyboard();
            recurrentControlPanel.PeriodSizeCV.ClearFocus();
            recurrentControlPanel.IterationsCV.ClearFocus();

            return v.OnTouchEvent(e);
        }

        #endregion

        #region Static method -------------

        /// <summary>
        /// A null type or a type missing from the feature list both give null.
        /// </summary>
        private static ResolutionActionReference GetAction(int? type)
        {
            if (type != null)
                return FeaturesList.Features.ResolutionActions.FirstOrDefault(x => x.Type == type);
            else
                return null;
        }

        /// <summary>
        /// Same lookup as GetAction for a known type, returning whether the feature list contains
        /// it.
        /// </summary>
        private static bool TryGetAction(int type, out ResolutionActionReference action)
        {
            action = FeaturesList.Features.ResolutionActions.FirstOrDefault(x => x.Type == type);
            return action != null;
        }

        #endregion
    }
}
