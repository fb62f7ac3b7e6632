/*
 * A modal screen for editing one member: the assignee user and a deadline, given either as a
 * number of days or as a calendar date. A caller loads a member with SetData or starts empty with
 * ClearData, and may swap the user with SetUser. The deadline view's events copy its state into
 * three private fields, and UpdateUI pushes those fields back into the views. On Done the fields
 * are written into the member and raised through DoneClicked; on a confirmed delete the member is
 * raised through DeleteClicked. EditUserClicked lets the caller choose another user.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class ForwardCsdrMemberFragment : BaseModalFragment, View.IOnTouchListener
    {
        public static ForwardCsdrMemberFragment NewInstance()
        {
            return new ForwardCsdrMemberFragment();
        }

        /// <summary>
        /// Starts as an empty model so SaveData has something to write into even if SetData was
        /// never called; SetData replaces it with the caller's instance, which SaveData then
        /// changes in place.
        /// </summary>
        private MemberModel member = new MemberModel();

        /// <summary>
        /// The deadline is held in two forms; this flag picks which one SaveData keeps.
        /// </summary>
        private bool isFromPicker;
        private int? enteredDaysCount;
        private DateTime? dateFromPicker;

        /// <summary>
        /// Read only in OnCreateContentView and DoneButton_Click, so it must be set before the
        /// content view is created for the deadline view to limit its choices.
        /// </summary>
        public DateTime? MaxDeadlineDate { get; set; }

        public IUser User { get; private set; }

        private Button closeButton;
        private Button doneButton;
        private DecisionUserField userField;
        private DeadlineView deadlineView;
        private Button deleteButton;

        private string LogTag { get { return nameof(ForwardCsdrMemberFragment); } }
        private BaseFragmentActivity FragmentActivity { get { return Activity as BaseFragmentActivity; } }


        /// <summary>
        /// Keeps only one deadline form: a picked date clears the day count, and a day count clears
        /// the date. The result is never both.
        /// </summary>
        private void SaveData()
        {
            member.User = User;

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

        protected override bool IsBottomSheet { get { return false; } }

        protected override bool HandleKeyboard { get { return true; } }

        public override void OnResume()
        {
            base.OnResume();
            UpdateUI();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            closeButton.Click += CloseButton_Click;
            doneButton.Click += DoneButton_Click;
            userField.Click += UserField_Click;

            deadlineView.DaysCountSelected += DeadlineView_DaysCountSelected;
            deadlineView.DateSelected += DeadlineView_DateSelected;
            deadlineView.DateUnset += DeadlineView_DateUnset;

            deleteButton.Click += DeleteButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            closeButton.Click -= CloseButton_Click;
            doneButton.Click -= DoneButton_Click;
            userField.Click -= UserField_Click;

            deadlineView.DaysCountSelected -= DeadlineView_DaysCountSelected;
            deadlineView.DateSelected -= DeadlineView_DateSelected;
            deadlineView.DateUnset -= DeadlineView_DateUnset;

            deleteButton.Click -= DeleteButton_Click;
        }

        /// <summary>
        /// Treats the member as date-based exactly when it has a DeadlineDate. If the fragment is
        /// not resumed, only the fields change, and the views catch up in OnResume or
        /// OnCreateContentView.
        /// </summary>
        public void SetData(MemberModel member)
        {
            this.member = member;

            User = member.User;

            isFromPicker = member.DeadlineDate.HasValue;
            enteredDaysCount = member.DeadlineDay;
            dateFromPicker = member.DeadlineDate;

            if (IsResumed)
                UpdateUI();
        }

        public void SetUser(IUser user)
        {
            User = user;

            if (IsResumed)
                UpdateUI();
        }

        /// <summary>
        /// Resets to a fresh model with no user and no deadline, so the Done button becomes hidden
        /// again on the next UpdateUI.
        /// </summary>
        public void ClearData()
        {
            member = new MemberModel();

            User = null;

            isFromPicker = false;
            enteredDaysCount = null;
            dateFromPicker = null;

            if (IsResumed)
                UpdateUI();
        }

        public event EventHandler<MemberModel> DoneClicked;
        public event EventHandler<MemberModel> DeleteClicked;
        public event EventHandler<IUser> EditUserClicked;

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            // Rejects a day count that would pass the maximum date, but only while that maximum is
            // still in the future. For example, with the maximum 5 days from today, 10 days is
            // blocked with an alert and nothing is saved. With the maximum set to today or
            // earlier, the check lets any count through.
            if (MaxDeadlineDate != null && enteredDaysCount != null)
            {
                if ((DateTime.Today.AddDays((int)enteredDaysCount)) > MaxDeadlineDate && MaxDeadlineDate > DateTime.Today)
                {
                    FragmentActivity.Alert(GetText(Resource.String.csdr_deadline_deny_alert_title), GetText(Resource.String.csdr_change_deadline_deny_alert_message), GetText(Resource.String.alert_ok), true, null);
                    return;
                }
            }

            // Save runs before the event so subscribers receive the member with the new user and
            // deadline, and the dialog closes only afterwards.
            SaveData();
            DoneClicked?.Invoke(this, member);
            Dismiss();
        }

        private void UserField_Click(object sender, EventArgs e)
        {
            EditUserClicked?.Invoke(this, User);
        }

        /// <summary>
        /// Each of the three deadline handlers logs and reports an analytics event, then reads the
        /// remaining state back from the deadline view. The view, not this fragment, decides how
        /// the day and date values relate after a change.
        /// </summary>
        private void DeadlineView_DaysCountSelected(object sender, int days)
        {
            string eventName = "Ред. исполнителя: установка срока из коротких предлагаемых дат";
            LogManager.LogTrace(LogTag, eventName);
            YandexMetricaPCL.YandexMetrica.Implementation.ReportEvent(eventName);

            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = days;
            dateFromPicker = deadlineView.DateFromPicker;
        }

        private void DeadlineView_DateSelected(object sender, DateTime date)
        {
            string eventName = "Ред. исполнителя: установка срока из календаря";
            LogManager.LogTrace(LogTag, eventName);
            YandexMetricaPCL.YandexMetrica.Implementation.ReportEvent(eventName);

            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = deadlineView.EnteredDaysCount;
            dateFromPicker = date;
        }

        private void DeadlineView_DateUnset(object sender, EventArgs e)
        {
            string eventName = "Ред. исполнителя: срок сброшен";
            LogManager.LogTrace(LogTag, eventName);
            YandexMetricaPCL.YandexMetrica.Implementation.ReportEvent(eventName);

            isFromPicker = deadlineView.IsFromPicker;
            enteredDaysCount = deadlineView.EnteredDaysCount;
            dateFromPicker = deadlineView.DateFromPicker;
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Deletion needs confirmation: the member is raised and the dialog dismissed only from
            // the confirm callback. Cancel does nothing.
            FragmentActivity.Alert(GetText(Resource.String.csdr_delete_member_alert_title), GetText(Resource.String.csdr_delete_member_alert_message), GetText(Resource.String.delete_label), GetText(Resource.String.alert_cancel), () =>
            {
                DeleteClicked?.Invoke(this, member);
                Dismiss();
            }, null, true);
        }


        /// <summary>
        /// Rebuilds every view from the fields. It is called both after view creation and on
        /// resume, because SetData, SetUser and ClearData update views only while resumed.
        /// </summary>
        private void UpdateUI()
        {
            UpdateDoneButton();
            UpdateUserField();
            deadlineView.SetData(isFromPicker, dateFromPicker, enteredDaysCount);
        }

        private void UpdateDoneButton()
        {
            // Done stays hidden until a user is set, so a member cannot be confirmed without one.
            ViewUtil.SetVisibility(doneButton, User != null);
        }

        private void UpdateUserField()
        {
            userField.SetData(User);
        }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            int horizontalOffset = Context.Resources.GetDimensionInt(Resource.Dimension.horizontalOffset);

            View view = inflater.Inflate(Resource.Layout.forward_csdr_member, null);
            view.SetOnTouchListener(this);

            closeButton = view.FindViewById<Button>(Resource.Id.closeButton);
            closeButton.SetTextColor(ViewUtil.GetColor(Resource.Color.titleBrighter));
            closeButton.Text = GetText(Resource.String.back_label);

            doneButton = view.FindViewById<Button>(Resource.Id.doneButton);
            doneButton.Text = GetText(Resource.String.done_label);
            doneButton.SetTextColor(ViewUtil.GetColor(Resource.Color.titleBrighter));
            doneButton.SetTypeface(Font.Medium, Android.Graphics.TypefaceStyle.Normal);
            // Starts hidden; the UpdateUI call below shows it if a user is already present.
            ViewUtil.SetVisibility(doneButton, false);

            NestedScrollView scrollView = view.FindViewById<NestedScrollView>(Resource.Id.scrollView);
            scrollView.SetOnTouchListener(this);

            userField = view.FindViewById<DecisionUserField>(Resource.Id.userField);
            userField.IsSeparatorVisible = false;
            userField.InnerOffsetHorizontal = horizontalOffset;
            userField.SetTitle(GetText(Resource.String.user_label));

            deadlineView = view.FindViewById<DeadlineView>(Resource.Id.deadlineView);
            // The max date is applied only here at creation, so a MaxDeadlineDate changed later
            // does not reach the deadline view.
            deadlineView.SetOnlyDays(FeaturesList.Features.OnlyCsdrDeadlineDays);
            deadlineView.SetHorizontalOffset(horizontalOffset);
            if (MaxDeadlineDate != null)
            {
                deadlineView.SetMaxDate((DateTime)MaxDeadlineDate);
            }

            deleteButton = view.FindViewById<Button>(Resource.Id.deleteButton);
            deleteButton.Text = GetText(Resource.String.csdr_delete_member_label);

            // Applies any data set through SetData or SetUser before the views existed.
            UpdateUI();

            return view;
        }

        /// <summary>
        /// Any touch on the root or the scroll view hides the keyboard. The event is then passed to
        /// the view's own handling, so scrolling and clicks still work.
        /// </summary>
        bool View.IOnTouchListener.OnTouch(View v, MotionEvent e)
        {
            HideKeyboard();
            return v.OnTouchEvent(e);
        }

    }
}
