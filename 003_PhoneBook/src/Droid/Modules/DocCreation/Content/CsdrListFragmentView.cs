/*
 * Builds the approval-sheet step of document creation as a single view group. It stacks a step
 * heading, an optional route selector, one CsdrStageView per block of a CsdrListEdit, an add-stage
 * button, a read-only comment box, an optional urgency picker and an optional forward-restriction
 * checkbox. Initialize creates the fixed children. SetData must run before anything that reads
 * csdrListEdit, and it rebuilds the stage views in block order. Events from child views are
 * re-raised as this view's own events, with the stage index taken from that order. The only change
 * the view makes to the model itself is clearing ForwardRestricted when the checkbox has to be
 * disabled.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class CsdrListFragmentView : BaseViewGroup
    {
        private TextView stepView;
        private FrameLayout routeViewBg;
        private SelectionUIField routeView;
        private Button addStageBtn;
        private TextView commentTitleView;
        private DecisionCommentView commentView;
        private CsdrUrgencyView urgencyView;
        private Android.Views.View forwardRestrictedSeparator;
        private CheckBoxUIField forwardRestrictedCheckBox;

        /// <summary>
        /// Index of the stage view that the add-stage button is drawn directly below; null means
        /// the button is hidden.
        /// </summary>
        private int? addStageBtnPosition;

        private PhoneBook.Core.BusinessLayer.Model.Documents.CsdrListEdit csdrListEdit;
        /// <summary>
        /// Kept in the same order as csdrListEdit.Blocks, so a stage view's list index doubles as
        /// its block index in events and error lookups.
        /// </summary>
        private readonly List<CsdrStageView> stageViews = new List<CsdrStageView>();

        public event EventHandler<int> AddUserBtnClicked;
        public event EventHandler CommentViewClicked;
        public event EventHandler RouteClicked;
        public event EventHandler<(int stageViewPosition, MemberModel member)> MemberEditClicked;
        public event EventHandler<(int stageViewPosition, int segmentIndex)> TypeControlChanged;
        public event EventHandler<int> MemberListChanged;
        public event EventHandler<CsdrListUrgencyEnum> UrgencyChanged;
        public event EventHandler<bool> ForwardRestrictedCheckedChange;
        public event EventHandler<int> StageViewAdded;

        public Button AddStageBtn => addStageBtn;

        /// <summary>
        /// Read each time it is used, so visibility flags come from the shared DataManager instance
        /// when Initialize runs.
        /// </summary>
        private DataManager DataManager => DataManager.Instance;

        private string currentUserGroupId;
        /// <summary>
        /// Proxies to the comment view, so it is only usable after Initialize has created that
        /// view.
        /// </summary>
        public string Comment { get => commentView.Comment; set => commentView.Comment = value; }
        public string Hint { get => commentView.Hint; set => commentView.Hint = value; }
        public CsdrListUrgencyEnum Urgency => urgencyView.SelectedUrgency;

        /// <summary>
        /// Matches the signature of CsdrStageView.CheckUserReplacement, so
        /// GetCheckUserReplacementDelegate can hand out that method bound to one stage.
        /// </summary>
        public delegate bool CheckUserReplacement(IUser currentUser, IUser newUser, out string error);

        public CsdrListFragmentView(Context context) : base(context)
        {
        }

        public CsdrListFragmentView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CsdrListFragmentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public CsdrListFragmentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected CsdrListFragmentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            stepView = UIFactory.CreateStepTextView(Context);
            stepView.Text = "Шаг 4.\nЗаполните лист согласования:";
            AddView(stepView);

            routeViewBg = new FrameLayout(Context)
            {
                Background = UIFactory.CreateRoundedBg(Resource.Color.background_element_color,
                    UIDimensions.Section.CornerRadius)
            };
            routeViewBg.SetPaddingVertical(UIDimensions.Section.PaddingVertical);
            // Route and urgency visibility are set once here from the document parameters and are
            // not refreshed afterwards.
            routeViewBg.SetVisibility(DataManager.CreateDocumentParams.HasRoute);
            routeView = new SelectionUIField(Context) { Title = "Маршрут согласования" };
            routeView.Edit += RouteView_Edit;
            routeViewBg.AddView(routeView);
            AddView(routeViewBg);

            addStageBtn = new Button(Context);
            // Clearing the minimum sizes and font padding lets the button shrink to its icon and
            // text, and the transparent background makes it look like a link rather than a raised
            // button.
            addStageBtn.SetMinWidth(0);
            addStageBtn.SetMinimumWidth(0);
            addStageBtn.SetMinHeight(0);
            addStageBtn.SetMinimumHeight(0);
            addStageBtn.SetIncludeFontPadding(false);
            addStageBtn.SetAllCaps(false);
            addStageBtn.SetTypeface(Font.Medium, global::Android.Graphics.TypefaceStyle.Normal);
            addStageBtn.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 15);
            addStageBtn.SetTextColor(ViewUtil.GetColor(Resource.Color.blue_tint_dark_blue));
            addStageBtn.SetBackgroundResource(global::Android.Resource.Color.Transparent);
            addStageBtn.Click += AddStageBtn_Click;
            var btnAddIcon = ViewUtil.GetColoredDrawable(Resource.Drawable.ic_add_15, ViewUtil.GetColor(Resource.Color.blue_tint_dark_blue));
            addStageBtn.TextFormatted = ViewUtil.GetTextFormattedWithIcon("Добавить этап согласования",
                btnAddIcon, true, " ");
            AddView(addStageBtn);

            commentTitleView = UIFactory.CreateStepTextView(Context);
            commentTitleView.Text = "Комментарий";
            AddView(commentTitleView);
            // The comment box is not editable here; touches are intercepted and turned into
            // CommentViewClicked, so whoever listens decides how the comment gets edited.
            commentView = new DecisionCommentView(Context)
            {
                InterceptTouchEvent = true,
                HasTextTemplateButton = false,
                Editable = false
            };
            commentView.InterceptedTouch += CommentView_InterceptedTouch;
            AddView(commentView);

            urgencyView = new CsdrUrgencyView(Context);
            urgencyView.UrgencyChanged += UrgencyView_UrgencyChanged;
            urgencyView.SetVisibility(DataManager.CreateDocumentParams.HasUrgency);
            AddView(urgencyView);

            // When the feature is off, the separator and checkbox fields stay null, which is why
            // layout and UpdateForwardRestrictedCheckBoxIfNeeded check them for null.
            if (Core.FeaturesList.Features.ForwardRestrictedEnabled)
            {
                forwardRestrictedSeparator = new Android.Views.View(Context);
                forwardRestrictedSeparator.SetBackgroundResource(Resource.Color.grey_300);
                AddView(forwardRestrictedSeparator);
                forwardRestrictedCheckBox = new CheckBoxUIField(Context) { Title = "Запретить перенаправление" };
                forwardRestrictedCheckBox.CheckedChange += ForwardRestrictedCheckBox_CheckedChange;
                AddView(forwardRestrictedCheckBox);
            }
        }

        /// <summary>
        /// Runs twice with the same stacking logic: first with needLayout false to measure each
        /// child, then with needLayout true to place it. The layout pass relies on the
        /// MeasuredHeight values stored by the measure pass. The returned height is the final
        /// currentTop, i.e. the sum of all visible children plus their gaps.
        /// </summary>
        protected override global::Android.Util.Size MeasureAndLayout(global::Android.Util.Size size, bool needLayout)
        {
            int dpToPx(float dp) => ViewUtil.DpToPxInt(dp);

            int width = size.Width;
            int marginLeft = dpToPx(12);
            int spaceBetweenSections = dpToPx(12);
            int spaceBetweenElements = dpToPx(8);
            // Children are inset by marginLeft on both sides; the separator and checkbox ignore
            // this and use the full width.
            int controlWidth = width - marginLeft * 2;
            int currentTop = 0;

            if (needLayout)
                stepView.Layout(marginLeft, currentTop);
            else
                stepView.Measure();

            currentTop += stepView.MeasuredHeight + spaceBetweenSections;

            if (routeViewBg.IsVisible())
            {
                if (needLayout)
                    routeViewBg.Layout(marginLeft, currentTop);
                else
                    routeViewBg.Measure(controlWidth);

                currentTop += routeViewBg.MeasuredHeight + spaceBetweenElements;   
            }

            // Stage views are stacked in stageViews order, not child order, so an inserted stage
            // appears at its list position even though AddView appended it last.
            for(int i = 0; i < stageViews.Count; i++)
            {
                var stageView = stageViews[i];
                if (needLayout)
                    stageView.Layout(marginLeft, currentTop);
                else
                    stageView.Measure(controlWidth);

                currentTop += stageView.MeasuredHeight + spaceBetweenElements;

                // The button is drawn only once, after the stage whose index equals
                // addStageBtnPosition. For blocks [author, A, B] with CanAddNewBlock true, the
                // position is 2, so the button sits under B.
                if(addStageBtn.IsVisible() && addStageBtnPosition.HasValue && i == addStageBtnPosition.Value)
                {
                    // Right-aligns the button against controlWidth minus a further marginLeft,
                    // using the width stored in the measure pass.
                    if (needLayout)
                        addStageBtn.Layout(controlWidth - marginLeft - addStageBtn.MeasuredWidth, currentTop);
                    else
                        addStageBtn.Measure();
                    currentTop += addStageBtn.MeasuredHeight;
                }
            }

            currentTop += spaceBetweenSections;

            if (needLayout)
                commentTitleView.Layout(marginLeft, currentTop);
            else
                commentTitleView.Measure();
            currentTop += commentTitleView.MeasuredHeight + spaceBetweenSections;

            if (needLayout)
                commentView.Layout(marginLeft, currentTop);
            else
                commentView.SetMeasuredSize(controlWidth, dpToPx(162));
            currentTop += commentView.MeasuredHeight + dpToPx(17);

            if (urgencyView.IsVisible())
            {
                if (needLayout)
                    urgencyView.Layout(marginLeft, currentTop);
                else
                    urgencyView.Measure(controlWidth);

                currentTop += urgencyView.MeasuredHeight + spaceBetweenSections;
            }

            if (forwardRestrictedSeparator != null && forwardRestrictedSeparator.IsVisible())
            {
                if (needLayout)
                    forwardRestrictedSeparator.Layout(0, currentTop);
                else
                    forwardRestrictedSeparator.SetMeasuredSize(width, Context.Resources.GetDimensionInt(Resource.Dimension.separator_thickness));
                currentTop += forwardRestrictedSeparator.MeasuredHeight;
            }

            if (forwardRestrictedCheckBox != null && forwardRestrictedCheckBox.IsVisible())
            {
                // The checkbox gets element spacing both above and below, and the bottom spacing
                // becomes part of the returned height.
                currentTop += spaceBetweenElements;
                if (needLayout) forwardRestrictedCheckBox.Layout(0, currentTop);
                else forwardRestrictedCheckBox.Measure(width);
                currentTop += forwardRestrictedCheckBox.MeasuredHeight + spaceBetweenElements;
            }

            return new global::Android.Util.Size(width, currentTop);
        }

        /// <summary>
        /// AddView only appends to the children; the position argument only affects stageViews,
        /// which is what decides stacking order and event indexes.
        /// </summary>
        private CsdrStageView CreateStageView(int? insertAtPosition = null)
        {
            var stageView = new CsdrStageView(Context);
            stageView.TypeChanged += CsdrStageView_TypeChanged;
            stageView.MemberMoved += CsdrStageView_MemberMoved;
            stageView.MemberEditClicked += CsdrStageView_MemberEditClicked;
            stageView.MemberRemoved += CsdrStageView_MemberRemoved;
            stageView.AddBtnClicked += CsdrStageView_AddBtnClicked;
            AddView(stageView);
            if (insertAtPosition.HasValue)
                stageViews.Insert(insertAtPosition.Value, stageView);
            else
                stageViews.Add(stageView);
            return stageView;
        }

        /// <summary>
        /// Scans from the last block backwards for the first block that is not the author's,
        /// provided the list allows new blocks at all. If there is none, the button is hidden.
        /// </summary>
        private void UpdateAddStageBtnPosition()
        {
            addStageBtnPosition = null;
            for (int i = csdrListEdit.Blocks.Count - 1; i >= 0; i--)
            {
                var block = csdrListEdit.Blocks[i];
                if (!block.IsAuthor && csdrListEdit.CanAddNewBlock)
                {
                    addStageBtnPosition = i;
                    break;
                }
            }
            addStageBtn.SetVisibility(addStageBtnPosition.HasValue);
        }

        /// <summary>
        /// Returns the index just after the last block that is neither the author's nor a
        /// trustee's. For blocks [A, B, author] this gives 2, so a new stage goes before the author
        /// block. If every block is the author's or a trustee's, it returns 0.
        /// </summary>
        private int GetNewBlockPosition()
        {
            for (int i = csdrListEdit.Blocks.Count - 1; i >= 0; i--)
            {
                var block = csdrListEdit.Blocks[i];
                if (!block.IsAuthor && !block.IsTrustee)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        public void SetApprovalRoute(string text)
        {
            routeView.SetSelected(text);
        }

        /// <summary>
        /// Indexes stageViews directly, so stagePosition must be within range, unlike
        /// GetCsdrStageView, which returns null.
        /// </summary>
        public CheckUserReplacement GetCheckUserReplacementDelegate(int stagePosition)
        {
            return new CheckUserReplacement(stageViews[stagePosition].CheckUserReplacement);
        }

        /// <summary>
        /// Discards the existing stage views and creates one per block in order, which keeps
        /// stageViews indexes equal to block indexes. The add-stage button position, comment,
        /// urgency and forward-restriction state are then all taken from the new model.
        /// </summary>
        public void SetData(CsdrListEdit csdrListEdit, string currentUserGroupId)
        {
            this.csdrListEdit = csdrListEdit;
            this.currentUserGroupId = currentUserGroupId;
            foreach (var stageView in stageViews)
            {
                stageView.RemoveFromParent();
            }
            stageViews.Clear();

            for (int i = 0; i < csdrListEdit.Blocks.Count; i++)
            {
                AddStageView(i, csdrListEdit.Blocks[i]);
            }

            UpdateAddStageBtnPosition();

            Comment = csdrListEdit.Comments;
            urgencyView.SelectedUrgency = csdrListEdit.Urgency;
            UpdateForwardRestrictedCheckBoxIfNeeded();
        }

        /// <summary>
        /// Inserts at stageViewPosition, so later stage views shift up by one. Callers adding a
        /// block in the middle must use the same index the block has in csdrListEdit.Blocks.
        /// </summary>
        public void AddStageView(int stageViewPosition, CsdrListEditBlock editBlock)
        {
            bool isAuthor = editBlock.IsAuthor;

            var csdrStageView = CreateStageView(stageViewPosition);
            csdrStageView.SetTitle(editBlock.Name);
            csdrStageView.SetType(editBlock.Type);
            csdrStageView.SetTypeControlEnabled(editBlock.CanChangeBlockType);
            csdrStageView.SetUsers(editBlock.Users);
            if (editBlock.CanAddUsers)
            {
                csdrStageView.SetAddBtnTitle(isAuthor ? "Добавить подписанта" : "Добавить согласующего");
            }

            // Non-author stages always keep the type control. An author stage with a single user
            // gets the singular signer heading and no type control; with two or more users it gets
            // the plural heading and the control.
            string sectionTitle = "Согласующие";
            bool hasTypeControl = true;
            if (isAuthor)
            {
                var workersCount = editBlock.Users.Count;
                sectionTitle = workersCount > 1 ? "Подписанты" : "Подписант";
                hasTypeControl = workersCount > 1;
            }
            csdrStageView.SectionTitle = sectionTitle;
            csdrStageView.SetHasTypeControl(hasTypeControl);
        }

        public IEnumerable<MemberModel> GetLinearMembers(int stagePosition)
        {
            return stageViews[stagePosition].GetLinearMembers();
        }

        /// <summary>
        /// Clears all previous errors first, so only the current list is shown. The "blocks" key
        /// gives the stage index and the optional "users" key gives the member within it. Errors
        /// without a "blocks" key are ignored here, and a stage index must fall within stageViews.
        /// </summary>
        public void ShowErrors(List<ValidationError> validationErrors)
        {
            ClearErrors();
            foreach (var error in validationErrors)
            {
                var stagePosition = error.GetKeyValue("blocks");
                if (stagePosition.HasValue)
                {
                    var memberPosition = error.GetKeyValue("users");
                    var stageView = stageViews[stagePosition.Value];
                    var message = error.Error;
                    if (memberPosition.HasValue)
                    {
                        stageView.ShowUserErrors(memberPosition.Value, message);
                    }
                    else
                    {
                        stageView.ShowError(message);
                    }
                }
            }
        }

        public void ClearErrors()
        {
            foreach (var stageView in stageViews)
            {
                stageView.ClearError();
                stageView.ClearUsersErrors();
            }
        }

        public CsdrStageView GetCsdrStageView(int position)
        {
            if(position < 0 || position >= stageViews.Count)
            {
                return null;
            }
            return stageViews[position];
        }

        /// <summary>
        /// Disables the checkbox and forces ForwardRestricted to false on both the checkbox and the
        /// model when any user in any block has a GroupId other than currentUserGroupId, or when
        /// the current group id is null or empty. For example, with current group g1 and users in
        /// g1 and g2, the option is disabled. Otherwise the checkbox mirrors the model's flag and
        /// is enabled.
        /// </summary>
        public void UpdateForwardRestrictedCheckBoxIfNeeded()
        {
            if (forwardRestrictedCheckBox != null)
            {
                var disableForwardRestrictionCheckBox = csdrListEdit.Blocks.SelectMany(x => x.Users).Any(x => x.GroupId != currentUserGroupId);
                if (disableForwardRestrictionCheckBox || string.IsNullOrEmpty(currentUserGroupId))
                {
                    forwardRestrictedCheckBox.Checked = csdrListEdit.ForwardRestricted = false;
                    forwardRestrictedCheckBox.SetHint("В листе согласования есть согласующие сторонних организаций, поэтому " +
                        "вы не можете установить запрет на перенаправления");
                    forwardRestrictedCheckBox.Enabled = false;
                }
                else
                {
                    forwardRestrictedCheckBox.Checked = csdrListEdit.ForwardRestricted;
                    forwardRestrictedCheckBox.SetHint("Если все участники согласования из вашей организации — вы " +
                        "можете запретить перенаправления в этом листе согласования.");
                    forwardRestrictedCheckBox.Enabled = true;
                }

            }
        }

        /// <summary>
        /// StageViewAdded is raised with the index from GetNewBlockPosition before the button
        /// position is recomputed. That recomputation reads csdrListEdit.Blocks, so it reflects the
        /// new block only if a handler has added it synchronously.
        /// </summary>
        private void AddStageBtn_Click(object sender, System.EventArgs ea)
        {
            var position = GetNewBlockPosition();
            StageViewAdded?.Invoke(this, position);
            UpdateAddStageBtnPosition();
        }

        private void CsdrStageView_TypeChanged(object sender, int segmentIndex)
        {
            var csdrStageView = sender as CsdrStageView;
            // IndexOf returns -1 for a sender that is no longer in stageViews, for example a view
            // left over from an earlier SetData.
            var stagePosition = stageViews.IndexOf(csdrStageView);
            TypeControlChanged?.Invoke(this, (stagePosition, segmentIndex));
        }

        private void CsdrStageView_MemberMoved(object sender, System.EventArgs e)
        {
            var csdrStageView = sender as CsdrStageView;
            var stagePosition = stageViews.IndexOf(csdrStageView);
            MemberListChanged?.Invoke(this, stagePosition);
        }

        private void CsdrStageView_MemberEditClicked(object sender, MemberModel member)
        {
            var stageView = sender as CsdrStageView;
            var stagePosition = stageViews.IndexOf(stageView);
            MemberEditClicked?.Invoke(this, (stagePosition, member));
        }

        private void CsdrStageView_MemberRemoved(object sender, System.EventArgs e)
        {
            var stageView = sender as CsdrStageView;
            var stagePosition = stageViews.IndexOf(stageView);
            MemberListChanged?.Invoke(this, stagePosition);
        }

        private void CsdrStageView_AddBtnClicked(object sender, System.EventArgs ea)
        {
            var stageView = sender as CsdrStageView;
            var stagePosition = stageViews.IndexOf(stageView);
            // Unlike the other re-raised events, this one passes the stage view as the sender
            // instead of this view.
            AddUserBtnClicked?.Invoke(stageView, stagePosition);
        }

        private void CommentView_InterceptedTouch(object sender, EventArgs e)
        {
            CommentViewClicked?.Invoke(this, EventArgs.Empty);
        }

        private void RouteView_Edit(object sender, System.EventArgs e)
        {
            RouteClicked?.Invoke(this, EventArgs.Empty);
        }

        private void UrgencyView_UrgencyChanged(object sender, System.EventArgs e)
        {
            // Reads the selection from the urgency view at the moment the event fires, so
            // subscribers receive the newly chosen value.
            UrgencyChanged?.Invoke(this, urgencyView.SelectedUrgency);
        }

        private void ForwardRestrictedCheckBox_CheckedChange(object sender, System.EventArgs e)
        {
            // Passes the checkbox's current state. This also fires when
            // UpdateForwardRestrictedCheckBoxIfNeeded sets Checked, provided the checkbox raises
            // the event on programmatic changes.
            ForwardRestrictedCheckedChange?.Invoke(this, forwardRestrictedCheckBox.Checked);
        }
    }
}
