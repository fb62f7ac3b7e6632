using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Color = Android.Graphics.Color;
using Font = PhoneBook.Droid.Font;
using R = PhoneBook.Droid.Resource.String;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Data_context;
using YandexMetricaPCL;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using PhoneBook.Droid.Modules.DocumentsModule.UIComponents;
using PhoneBook.Droid.Modules.DocCreation.Components;

namespace PhoneBook.Droid
{
    /// <summary>
    /// The edited order's state lives in private fields and child widgets; the host reads it back
    /// through GetResolutionOrder and the query methods below, and drives changes through the Set*,
    /// Try* and Remove* methods.
    /// </summary>
    public class OrderView : BaseViewGroup
    {
        #region Fields

        /// <summary>
        /// Weak so this view does not keep its source alive; stays null until SetSource gets a
        /// non-null source.
        /// </summary>
        WeakReference<IOrdersSource> sourceWeakRef;

        /// <summary>
        /// Order last passed to SetData. GetResolutionOrder deep-copies it, so any value whose
        /// widget is hidden keeps its loaded value.
        /// </summary>
        ResolutionOrder orderInitial;
        /// <summary>
        /// Curator, OG question, reference and addition flag are held here rather than read from
        /// widgets, and are pushed into the widgets by the Update* methods.
        /// </summary>
        IUser curator;
        ResolutionOrderReference orderReference;
        bool addition;
        OgQuestion ogQuestion;
        (int Position, MemberModel User)? lastRemovedExecutor;

        TextView titleTv;
        ImageButton optionsBtn;
        NumberField numberField;
        OgQuestionView ogQuestionView;
        TextView executorsTitleTv;
        ResolutionDestinationView executorsView;
        TextView commentTitleTv;
        DecisionCommentView commentView;
        CheckBoxUIField privateCB;
        DecisionContentField curatorField;
        OrderReferenceField orderReferenceField;
        TitledSwitch additionSwitch;
        ImageView bottomSeparator;

        #endregion

        #region Constructors

        public OrderView(Context context) : base(context) { }
        public OrderView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public OrderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public OrderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        /// <summary>
        /// Constructor the Xamarin runtime uses when it wraps an existing Java object.
        /// </summary>
        protected OrderView(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #endregion

        #region Methods

        /// <summary>
        /// Tag passed to the trace logger by the event handlers below.
        /// </summary>
        public string LogTag { get; } = nameof(OrderView);

        /// <summary>
        /// Clears every public event's handler list so the host's delegates are no longer
        /// referenced, then detaches this view from its child widgets.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribe from events

                ExecutorRemoved = null;
                SelectTextTemplate = null;
                AddExecutor = null;
                SelectCurator = null;
                SelectOgQuestion = null;
                EditMember = null;
                EditOrderReference = null;
                OrderReferenceCleared = null;
                ShowOptions = null;

                // Dereferences the child widget fields, so it relies on Initialize having created
                // them.
                UnsubscribeEvents();
            }

            base.Dispose(disposing);
        }

        public ResolutionOrder GetResolutionOrder()
        {
            // A deep copy keeps the returned order independent of orderInitial; if SetData was
            // never called, an empty order is the base instead.
            var order = orderInitial?.DeepCopy() ?? new ResolutionOrder();

            // Number
            if (numberField.IsVisible())
            {
                // A hidden number field leaves the number copied from orderInitial in place; the
                // same rule applies to every visibility check below.
                order.Number = numberField.Number;
            }

            // Text
            order.Text = commentView.Comment;

            // Executors
            order.Executors = GetMembers().Select(m => m.ToExecutor(CanSetAction(m.User))).ToList();

            // IsPrivate (visibility is controlled by feature list)
            if (privateCB != null && privateCB.IsVisible())
            {
                // privateCB is only created when the PrivateComment feature is on, hence the null
                // check.
                order.IsPrivate = privateCB.Checked;
            }

            // OgQuestion
            if (ogQuestionView.IsVisible())
            {
                // ogQuestion is already a private copy when it came through SetOgQuestion.
                order.OgQuestion = ogQuestion;
            }

            // Curator
            if (curatorField.IsVisible())
            {
                // A cleared curator (null) writes a null CuratorUser, overwriting the copied one.
                order.CuratorUser = curator?.ToDocumentUser();
            }

            // Reference
            if (orderReferenceField.IsVisible())
            {
                order.Reference = orderReference;
            }

            // IsAddition
            if (additionSwitch.IsVisible())
            {
                order.Addition = addition;
            }

            // Comment text and executors are always taken from the widgets; the other values
            // depend on widget visibility as above.
            return order;
        }

        /// <summary>
        /// Passing null drops any earlier source, so TryGetSource then fails.
        /// </summary>
        public void SetSource(IOrdersSource source)
        {
            if (source == null)
            {
                sourceWeakRef = null;
            }
            else
            {
                sourceWeakRef = new WeakReference<IOrdersSource>(source);
            }
        }

        /// <summary>
        /// Returns false both when no source was set and when the weakly held source has been
        /// collected.
        /// </summary>
        bool TryGetSource(out IOrdersSource source)
        {
            if (sourceWeakRef == null)
            {
                source = null;

                return false;
            }

            return sourceWeakRef.TryGetTarget(out source);
        }

        /// <summary>
        /// True when the executors widget holds at least one member.
        /// </summary>
        public bool HasExecutors => GetMembers().Any();

        /// <summary>
        /// The order is dereferenced immediately, so it must not be null.
        /// </summary>
        public void SetData(ResolutionOrder order)
        {
            // The stored values are reflected in their widgets by the UpdateUI call at the end,
            // not here.
            orderInitial = order;
            ogQuestion = order.OgQuestion;
            curator = order.CuratorUser;
            orderReference = order.Reference;
            addition = order.Addition;

            // Number and comment go straight into their widgets because GetResolutionOrder reads
            // them back from there.
            numberField.Number = order.Number;
            commentView.Comment = order.Text;

            if (orderInitial != null)
            {
                var executors = new List<MemberModel>();
                // Each executor is converted to a MemberModel and the whole list replaces the
                // widget's members.
                foreach (var executor in orderInitial.Executors)
                {
                    executors.Add(executor.ToMemberModel());
                }

                executorsView.SetMembers(executors);

                if (privateCB != null)
                {
                    // Only applied when the checkbox exists, that is when the PrivateComment
                    // feature is on.
                    privateCB.Checked = orderInitial.IsPrivate;
                }
            }

            // Refreshes visibility and content of every optional widget from the fields just set.
            UpdateUI();
        }

        /// <summary>
        /// Duplicates are detected by Identifier: adding a user whose Identifier already appears
        /// among the members fails with a message and leaves the list unchanged.
        /// </summary>
        public bool TryAddExecutor(IUser user, out string error)
        {
            if (GetMembers().Any(x => x.User.Identifier == user.Identifier))
            {
                error = GetUserIsAlreadyOnListMessage(user);

                return false;
            }

            var member = new MemberModel { User = user };

            executorsView.AddMember(member);
            // A successful add forgets the last removal, since its remembered position may no
            // longer match the list.
            ClearLastRemovedExecutor();

            error = null;
            return true;
        }

        /// <summary>
        /// Stores the user and refreshes the curator field; a null user shows an empty name.
        /// </summary>
        public void SetCurator(IUser user)
        {
            curator = user;

            UpdateCuratorField();
        }

        public void SetOgQuestion(OgQuestion ogQuestion)
        {
            // Copied so later edits in this view cannot change the caller's object.
            this.ogQuestion = ogQuestion?.DeepCopy();

            ogQuestionView.SetData(this.ogQuestion);
        }

        /// <summary>
        /// Validates swapping currentUser for newUser in the executor list. Keeping the same user
        /// always passes; any other user fails if already listed. currentUser may be null, newUser
        /// must not be. On success error is an empty string.
        /// </summary>
        public bool CheckUserReplacement(IUser currentUser, IUser newUser, out string error)
        {
            error = string.Empty;

            if (currentUser?.Identifier == newUser.Identifier)
            {
                return true;
            }

            if (GetMembers().Any(x => x.User.Identifier == newUser.Identifier))
            {
                error = GetUserIsAlreadyOnListMessage(newUser);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides the action flag each executor gets in GetResolutionOrder. Returns true only when
        /// the reference field is enabled, a reference and user exist, the order is not an
        /// addition, the user is an executor of the referenced order, that executor is responsible
        /// when CheckRespExecutor is on, and that executor's IsControl is set.
        /// </summary>
        public bool CanSetAction(IUser user)
        {
            if (!HasReferenceField || orderReference == null || user == null)
            {
                return false;
            }

            if (IsAdditionToOrder())
            {
                return false;
            }

            // Matching is by Identifier against the referenced order's executors; a user absent
            // from them gets no action.
            var recipient = orderReference.Order.Executors.FirstOrDefault(x => x.User.Identifier == user.Identifier);
            if (recipient == null)
            {
                return false;
            }

            if (Core.FeaturesList.Features.CheckRespExecutor && !recipient.IsResp)
            {
                return false;
            }

            return recipient.IsControl;
        }

        /// <summary>
        /// The addition flag only counts when the addition switch is enabled for this view.
        /// </summary>
        public bool IsAdditionToOrder()
        {
            if (HasAdditionSwitch && addition)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// False when the reference field is disabled, even if a reference is stored.
        /// </summary>
        public bool IsReferenceSelected()
        {
            return HasReferenceField && orderReference != null;
        }

        /// <summary>
        /// Selecting the order already referenced (same ServerId) does nothing. The argument is
        /// dereferenced, so it must not be null; the addition flag is kept across a change of
        /// reference.
        /// </summary>
        public void SetOrderReference(ResolutionOrderReference orderReference)
        {
            if (this.orderReference != null && this.orderReference.Order.ServerId == orderReference.Order.ServerId)
            {
                return;
            }

            this.orderReference = orderReference;

            // Recomputes the field's warnings for the new reference before showing it.
            UpdateOrderReferenceField();

            if (orderReference.Order.CuratorUser != null)
            {
                // A curator set on the referenced order replaces the current one; when it has
                // none, the current curator is kept.
                curator = orderReference.Order.CuratorUser;
                UpdateCuratorField();
            }

            if (HasAdditionSwitch)
            {
                UpdateAdditionSwitch();
            }
        }

        /// <summary>
        /// Appends with a single space separator, e.g. existing "Prepare" plus "a report" gives
        /// "Prepare a report"; a null or empty comment is simply replaced.
        /// </summary>
        public void AddTextToComment(string text)
        {
            if (string.IsNullOrEmpty(commentView.Comment))
            {
                commentView.Comment = text;
            }
            else
            {
                commentView.Comment = commentView.Comment + " " + text;
            }
        }

        /// <summary>
        /// With CheckRespExecutor on and a reference selected, passes only if the responsible
        /// executor here has the same Identifier as the responsible executor of the referenced
        /// order. When neither has a responsible executor both sides are null and the check passes.
        /// </summary>
        public bool CheckRespExecutorIfNeeded()
        {
            if (Core.FeaturesList.Features.CheckRespExecutor && HasReferenceField && orderReference != null)
            {
                var recipient = orderReference.Order.Executors.FirstOrDefault(x => x.IsResp);
                var executor = GetMembers().FirstOrDefault(x => x.IsResp)?.User;
                if (recipient?.User?.Identifier != executor?.Identifier)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Warnings are recomputed first because the source's notion of which references are in use
        /// can change after the field was last updated.
        /// </summary>
        public bool ValidateFields()
        {
            if (HasReferenceField)
            {
                UpdateOrderReferenceField();

                // Fails exactly when the visible reference field shows a warning (already in use
                // or executor mismatch).
                if (orderReferenceField.IsVisible() && orderReferenceField.HasWarning)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Succeeds only under the same conditions as IsReferenceSelected, giving the referenced
        /// order's ServerId.
        /// </summary>
        public bool TryGetOrderReferenceId(out string id)
        {
            if (HasReferenceField && orderReference != null)
            {
                id = orderReference?.Order.ServerId;

                return true;
            }

            id = null;
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Falls back from ShortName to Name to an empty string; a null user yields an empty
        /// string.
        /// </summary>
        string GetIUserName(IUser user) => user?.ShortName ?? user?.Name ?? string.Empty;

        /// <summary>
        /// Message built from the user's ShortName, used by both duplicate checks.
        /// </summary>
        string GetUserIsAlreadyOnListMessage(IUser user) => $"Пользователь {user.ShortName} уже состоит в списке исполнителей поручения.";

        /// <summary>
        /// Asks the source whether another order already uses the same referenced ServerId; false
        /// when no source is available.
        /// </summary>
        bool HasOrderReferenceAlreadyInUseError()
        {
            return HasReferenceField && orderReference != null
                && TryGetSource(out var source)
                && source.OrderReferenceAlreadyInUse(this, orderReference.Order.ServerId);
        }

        /// <summary>
        /// With CheckExecutorMismatch on and a reference selected, reports an error when no current
        /// executor appears among the referenced order's executors.
        /// </summary>
        bool HasExecutorMismatchError()
        {
            if (Core.FeaturesList.Features.CheckExecutorMismatch && HasReferenceField && orderReference != null)
            {
                if (!FindExecutorMatch())
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Requests raised to the host with this view as sender; the string arguments carry server
        /// ids, null when nothing is selected.
        /// </summary>
        public event EventHandler ExecutorRemoved;
        public event EventHandler SelectTextTemplate;
        public event EventHandler AddExecutor;
        public event EventHandler SelectCurator;
        public event EventHandler<string> SelectOgQuestion;
        public event EventHandler<MemberModel> EditMember;
        public event EventHandler<string> EditOrderReference;
        public event EventHandler OrderReferenceCleared;
        public event EventHandler ShowOptions;

        /// <summary>
        /// Called once from Initialize after every child widget exists.
        /// </summary>
        void SubscribeEvents()
        {
            optionsBtn.Click += OptionsBtn_Click;
            numberField.EditingDidBegin += NumberField_EditingDidBegin;
            ogQuestionView.ChangeClicked += OgQuestionView_ChangeClicked;
            executorsView.MemberMoved += ExecutorsView_MemberMoved;
            executorsView.MemberEditClicked += ExecutorsView_MemberEditClicked;
            executorsView.MemberRemoved += ExecutorsView_MemberRemoved;
            executorsView.AddClicked += ExecutorsView_AddClicked;
            commentView.TextTemplateBtnClick += CommentView_TextTemplateBtnClick;
            curatorField.Edit += CuratorField_Edit;
            curatorField.Clear += CuratorField_Clear;
            orderReferenceField.Edit += OrderReferenceField_Edit;
            orderReferenceField.Clear += OrderReferenceField_Clear;
            additionSwitch.CheckedChange += AdditionSwitch_CheckedChange;
        }

        void UnsubscribeEvents()
        {
            optionsBtn.Click -= OptionsBtn_Click;
            numberField.EditingDidBegin -= NumberField_EditingDidBegin;
            ogQuestionView.ChangeClicked -= OgQuestionView_ChangeClicked;
            executorsView.MemberMoved -= ExecutorsView_MemberMoved;
            executorsView.MemberEditClicked -= ExecutorsView_MemberEditClicked;
            executorsView.AddClicked -= ExecutorsView_AddClicked;
            commentView.TextTemplateBtnClick -= CommentView_TextTemplateBtnClick;
            curatorField.Edit -= CuratorField_Edit;
            curatorField.Clear -= CuratorField_Clear;
            orderReferenceField.Edit -= OrderReferenceField_Edit;
            orderReferenceField.Clear -= OrderReferenceField_Clear;
            additionSwitch.CheckedChange -= AdditionSwitch_CheckedChange;
        }

        /// <summary>
        /// Each handler below either re-raises a child's action as one of this view's events or
        /// records the change in a private field.
        /// </summary>
        void OptionsBtn_Click(object sender, EventArgs e)
        {
            ShowOptions?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only logs and reports the edit; the number itself is read from the widget later.
        /// </summary>
        void NumberField_EditingDidBegin(object sender, EventArgs e)
        {
            var logMessage = "Ред. резолюций: правка поля \"Номер поручения\"";
            global::Utility.Logger.LogManager.LogTrace(LogTag, logMessage);
            YandexMetrica.Implementation.ReportEvent(logMessage);
        }

        void OgQuestionView_ChangeClicked(object sender, EventArgs e)
        {
            // Passes the current question's ServerId so the host can preselect it; null when no
            // question is set.
            SelectOgQuestion?.Invoke(this, ogQuestion?.ServerId);
        }

        void ExecutorsView_MemberMoved(object sender, EventArgs e)
        {
            // A reorder invalidates the position remembered for undoing a removal.
            ClearLastRemovedExecutor();
        }

        void ExecutorsView_MemberEditClicked(object sender, MemberModel member)
        {
            EditMember?.Invoke(this, member);
        }

        /// <summary>
        /// Remembers the removed member and its former index so TryRevertRemovedExecutor can put it
        /// back; only the latest removal is kept.
        /// </summary>
        void ExecutorsView_MemberRemoved(object sender, (int, MemberModel) executor)
        {
            lastRemovedExecutor = executor;

            ExecutorRemoved?.Invoke(this, EventArgs.Empty);
        }

        void ExecutorsView_AddClicked(object sender, EventArgs e)
        {
            AddExecutor?.Invoke(this, EventArgs.Empty);
        }

        void CommentView_TextTemplateBtnClick(object sender, EventArgs e)
        {
            SelectTextTemplate?.Invoke(this, EventArgs.Empty);
        }

        void CuratorField_Edit(object sender, EventArgs e)
        {
            YandexMetrica.Implementation.ReportEvent("Ред. резолюций: правка поля \"Куратор\"");
            SelectCurator?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears only the stored curator; GetResolutionOrder then writes a null curator while the
        /// field is visible.
        /// </summary>
        void CuratorField_Clear(object sender, EventArgs e)
        {
            global::Utility.Logger.LogManager.LogTrace(LogTag, "Curator cleared");
            YandexMetrica.Implementation.ReportEvent("Ред. резолюций: правка поля \"Куратор\"");
            curator = null;
        }

        void OrderReferenceField_Edit(object sender, EventArgs e)
        {
            YandexMetrica.Implementation.ReportEvent("Ред. резолюций: правка поля \"В ответ на поручение\"");
            EditOrderReference?.Invoke(this, orderReference?.Order.ServerId);
        }

        /// <summary>
        /// Clearing the reference also resets the addition flag, and UpdateAdditionSwitch then
        /// hides the switch because no reference remains.
        /// </summary>
        void OrderReferenceField_Clear(object sender, EventArgs e)
        {
            global::Utility.Logger.LogManager.LogTrace(LogTag, "Order reference cleared");
            YandexMetrica.Implementation.ReportEvent("Ред. резолюций: правка поля \"В ответ на поручение\"");
            orderReference = null;
            addition = false;

            UpdateOrderReferenceField();

            if (HasAdditionSwitch)
            {
                UpdateAdditionSwitch();
            }

            OrderReferenceCleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stores the toggle state that IsAdditionToOrder and GetResolutionOrder read.
        /// </summary>
        void AdditionSwitch_CheckedChange(object sender, bool isChecked)
        {
            var logMessage = "Ред. резолюций: правка тоггла \"Дополнение к поручению\"";
            global::Utility.Logger.LogManager.LogTrace(LogTag, logMessage);
            YandexMetrica.Implementation.ReportEvent(logMessage);
            addition = isChecked;
        }

        #endregion

        #region Public API

        /// <summary>
        /// Refreshes the member's row when it is already listed, otherwise appends it. When the
        /// member is responsible, executorsView.UnmarkRespMember gets it afterwards.
        /// </summary>
        public void OnMemberUpdated(MemberModel member)
        {
            ClearLastRemovedExecutor();

            if (executorsView.TryGetMemberPosition(member, out var position))
            {
                executorsView.OnMemberUpdated(position);
            }
            else
            {
                executorsView.AddMember(member, out position);
            }

            if (member.IsResp)
            {
                executorsView.UnmarkRespMember(member);
            }
        }

        /// <summary>
        /// Looks up by Identifier, skipping members without a user; an unknown identifier does
        /// nothing.
        /// </summary>
        public void RemoveMember(string identifier)
        {
            var member = GetMembers().FirstOrDefault(m => m.User?.Identifier == identifier);

            if (member != null)
            {
                RemoveMember(member);
            }
        }

        /// <summary>
        /// Does nothing when the member is not found in the widget.
        /// </summary>
        public void RemoveMember(MemberModel member)
        {
            if (executorsView.TryGetMemberPosition(member, out var position))
            {
                executorsView.RemoveMember(position);
            }
        }

        public void RemoveMembers()
        {
            executorsView.Clear();
        }

        /// <summary>
        /// Users of the current executors in list order.
        /// </summary>
        public List<IUser> GetUsers() => GetMembers().Select(x => x.User).ToList();

        /// <summary>
        /// Reinserts the last removed member at its old index; returns false when nothing is
        /// remembered.
        /// </summary>
        public bool TryRevertRemovedExecutor()
        {
            if (lastRemovedExecutor != null)
            {
                var (position, member) = lastRemovedExecutor.Value;

                executorsView.InsertMember(position, member);

                return true;
            }

            return false;
        }

        public void ClearLastRemovedExecutor()
        {
            lastRemovedExecutor = null;
        }

        /// <summary>
        /// Single access point for the executors' current members, which every query above goes
        /// through.
        /// </summary>
        IEnumerable<MemberModel> GetMembers() => executorsView.GetMembers();

        /// <summary>
        /// Requires orderReference to be set. True when at least one Identifier is shared, e.g.
        /// executors {A, B} against referenced executors {B, C} match through B.
        /// </summary>
        bool FindExecutorMatch()
        {
            var executorIds = GetMembers().Select(x => x.User.Identifier).ToList();
            var orderReferenceExecutorIds = orderReference.Order.Executors.Select(x => x.User.Identifier).ToList();

            return executorIds.Any(id => orderReferenceExecutorIds.Contains(id));
        }
        #endregion

        #region Layout

        /// <summary>
        /// These flags are read by the Update* methods, so a change shows only after the next
        /// UpdateUI call.
        /// </summary>
        public bool HasNumberField { get; set; }

        public bool HasOgQuestionField { get; set; }

        public bool CanEditOgQuestionField { get; set; }

        /// <summary>
        /// Inverted sense: true hides the private checkbox.
        /// </summary>
        public bool HidePrivateCB { get; set; }

        /// <summary>
        /// Forwarded to executorsView.SetPermissions by UpdateUI.
        /// </summary>
        public bool HideExecDateBlock { get; set; }

        public bool HasCuratorField { get; set; }

        public bool HasReferenceField { get; set; }

        public bool HasAdditionSwitch { get; set; }

        /// <summary>
        /// True selects the full-width line drawable and lays the separator edge to edge; false
        /// insets it by InnerOffsetHorizontal on both sides.
        /// </summary>
        public bool IsLineSeparator { get; set; }

        /// <summary>
        /// Creates the children in the same top-to-bottom order MeasureAndLayout stacks them,
        /// subscribes to their events, then applies the layout flags through UpdateUI.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            titleTv = new TextView(Context)
            {
                Text = Context.GetText(R.create_resolution_title_text),
                Typeface = Font.Bold
            };
            titleTv.SetTextColor(GetColor(Resource.Color.text_main));
            titleTv.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 20);
            AddView(titleTv);

            // Resolves the theme's selectable item background so the options button shows the
            // standard touch feedback.
            var typedValue = new global::Android.Util.TypedValue();
            Context.Theme.ResolveAttribute(global::Android.Resource.Attribute.SelectableItemBackground, typedValue,
                true);

            optionsBtn = new ImageButton(Context);
            // Zero minimum size and padding let the button take the size of its icon.
            optionsBtn.SetMinimumWidth(0);
            optionsBtn.SetMinimumHeight(0);
            optionsBtn.SetImageResource(Resource.Drawable.ic_option);
            optionsBtn.SetBackgroundResource(typedValue.ResourceId);
            optionsBtn.SetPadding(0, 0, 0, 0);
            AddView(optionsBtn);

            numberField = new NumberField(Context)
            {
                Hint = "Поручение №..."
            };
            AddView(numberField);

            ogQuestionView = new OgQuestionView(Context)
            {
                Editable = CanEditOgQuestionField
            };
            ogQuestionView.SetData(ogQuestion);
            ogQuestionView.SetVisibility(HasOgQuestionField);
            AddView(ogQuestionView);

            executorsTitleTv = new TextView(Context)
            {
                Text = Context.GetText(R.create_resolution_executors_title),
                Typeface = Font.Regular
            };
            executorsTitleTv.SetTextColor(GetColor(Resource.Color.text_secondary));
            executorsTitleTv.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 15);
            AddView(executorsTitleTv);

            executorsView = new ResolutionDestinationView(Context);
            executorsView.SetAddBtnTitle(Context.GetText(R.create_comment_add_recipient));
            AddView(executorsView);

            commentTitleTv = new TextView(Context)
            {
                Text = Context.GetText(R.create_comment_title),
                Typeface = Font.Regular
            };
            commentTitleTv.SetTextColor(GetColor(Resource.Color.text_secondary));
            commentTitleTv.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 15);
            AddView(commentTitleTv);

            commentView = new DecisionCommentView(Context)
            {
                Hint = Context.GetText(R.create_comment_hint)
            };
            AddView(commentView);

            // The private checkbox is created only with this feature on, so privateCB stays null
            // otherwise.
            if (Core.FeaturesList.Features.PrivateComment)
            {
                privateCB = new CheckBoxUIField(Context)
                {
                    Title = "Конфиденциальный"
                };
                privateCB.SetPadding(0);
                AddView(privateCB);
            }

            curatorField = new DecisionContentField(Context)
            {
                IsSeparatorVisible = true,
                CanClearEditableContent = true
            };
            curatorField.SetTitle(Context.GetText(R.create_resolution_curator_title));
            curatorField.SetHint(Context.GetText(R.create_resolution_curator_hint));
            curatorField.SetContentSingleLine(false);
            AddView(curatorField);

            orderReferenceField = new OrderReferenceField(Context)
            {
                CanClearEditableContent = true,
                IsContentBold = false
            };
            orderReferenceField.SetTitle(Context.GetText(R.create_resolution_order_reference_title));
            orderReferenceField.SetHint(Context.GetText(R.select_resolution_order_reference_hint));
            orderReferenceField.SetContentSingleLine(false);
            AddView(orderReferenceField);

            additionSwitch = new TitledSwitch(Context);
            additionSwitch.TitleText = Context.GetText(R.create_resolution_order_addition);
            AddView(additionSwitch);

            bottomSeparator = new ImageView(Context);
            // The drawable is chosen from IsLineSeparator before the view is added.
            UpdateBottomSeparator();
            AddView(bottomSeparator);

            SubscribeEvents();

            UpdateUI();
        }

        /// <summary>
        /// Runs in two passes: with needLayout false it measures children, with needLayout true it
        /// positions them using those measurements. Both passes walk visible children top to
        /// bottom, accumulating a vertical offset, and the final offset is the returned height.
        /// </summary>
        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            int DpToPx(float dp) => ViewUtil.DpToPxInt(dp);

            int width = size.Width;
            // 16dp top padding before the first row.
            int offset = DpToPx(16);

            if (!needLayout)
            {
                // Measured first because whichever of the title, number or executors-title rows
                // comes first also hosts the options button.
                optionsBtn.Measure();
            }

            var hasTopWidget = false;

            if (titleTv.IsVisible())
            {
                if (!needLayout)
                {
                    titleTv.Measure();
                }

                // Row height is the taller of title and button, each centred in it; e.g. a 60px
                // title with a 48px button gives a 60px row with the button 6px lower.
                var measuredHeight = Math.Max(titleTv.MeasuredHeight, optionsBtn.MeasuredHeight);

                if (needLayout)
                {
                    titleTv.Layout(InnerOffsetHorizontal, offset + (measuredHeight - titleTv.MeasuredHeight) / 2);
                    optionsBtn.Layout(width - optionsBtn.MeasuredWidth - InnerOffsetHorizontal,
                        offset + (measuredHeight - optionsBtn.MeasuredHeight) / 2);
                }

                offset += measuredHeight + DpToPx(8);

                hasTopWidget = true;
            }

            if (numberField.IsVisible())
            {
                int measuredHeight;

                if (!needLayout)
                {
                    var maxWidth = width - (InnerOffsetHorizontal * 2);
                    // Without a title row the number field shares its row with the options button,
                    // so its width loses the button width plus a 10dp gap.
                    if (!hasTopWidget)
                    {
                        maxWidth -= DpToPx(10) + optionsBtn.MeasuredWidth;
                    }
                    numberField.SetMaxWidth(maxWidth);

                    numberField.Measure();
                }

                // With a title row the button is already placed, so only the field's height
                // counts.
                measuredHeight = hasTopWidget ?
                    numberField.MeasuredHeight : Math.Max(numberField.MeasuredHeight, optionsBtn.MeasuredHeight);

                if (needLayout)
                {
                    numberField.Layout(InnerOffsetHorizontal, offset + (measuredHeight - numberField.MeasuredHeight) / 2);

                    if (!hasTopWidget)
                    {
                        optionsBtn.Layout(width - optionsBtn.MeasuredWidth - InnerOffsetHorizontal, offset + (measuredHeight - optionsBtn.MeasuredHeight) / 2);
                        hasTopWidget = true;
                    }
                }

                offset += measuredHeight + DpToPx(8);
            }

            if (ogQuestionView.IsVisible())
            {
                if (needLayout)
                {
                    // Laid out at x 0 with InnerOffsetHorizontal handed to it, so it spans the
                    // full width and indents its own content.
                    ogQuestionView.Layout(0, offset);
                }
                else
                {
                    ogQuestionView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                    ogQuestionView.Measure(width);
                }

                offset += ogQuestionView.MeasuredHeight + DpToPx(8);
            }

            if (!needLayout)
            {
                executorsTitleTv.Measure();
            }

            // Executors title gets 6dp above and below.
            var measuredHeightWithPadding = executorsTitleTv.MeasuredHeight + DpToPx(6) * 2;

            if (needLayout)
            {
                // If neither earlier row took the options button, it is placed on the executors
                // title row.
                if (!hasTopWidget)
                {
                    measuredHeightWithPadding = Math.Max(measuredHeightWithPadding, optionsBtn.MeasuredHeight);

                    optionsBtn.Layout(width - optionsBtn.MeasuredWidth - InnerOffsetHorizontal, offset + (measuredHeightWithPadding - optionsBtn.MeasuredHeight) / 2);
                    hasTopWidget = true;
                }

                executorsTitleTv.Layout(InnerOffsetHorizontal, offset + (measuredHeightWithPadding - executorsTitleTv.MeasuredHeight) / 2);
            }

            offset += measuredHeightWithPadding;

            if (needLayout)
            {
                executorsView.Layout(0, offset);
            }
            else
            {
                executorsView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                executorsView.Measure(width);
            }

            offset += executorsView.MeasuredHeight;

            if (needLayout)
            {
                commentTitleTv.Layout(InnerOffsetHorizontal, offset);
            }
            else
            {
                commentTitleTv.Measure();
            }

            offset += commentTitleTv.MeasuredHeight + DpToPx(8);

            if (needLayout)
            {
                commentView.Layout(InnerOffsetHorizontal, offset);
            }
            else
            {
                // The comment box gets a fixed 162dp height and the width minus both horizontal
                // insets.
                commentView.SetMeasuredSize(width - (InnerOffsetHorizontal * 2), DpToPx(162));
            }

            offset += commentView.MeasuredHeight;

            if (privateCB != null && privateCB.IsVisible())
            {
                // The 8dp gap is added only when the checkbox is shown.
                offset += DpToPx(8);
                if (needLayout)
                {
                    privateCB.Layout(InnerOffsetHorizontal, offset);
                }
                else
                {
                    privateCB.Measure(width - InnerOffsetHorizontal * 2);
                }

                offset += privateCB.MeasuredHeight;
            }

            // 9dp gap closes the comment block before the optional fields.
            offset += DpToPx(9);

            if (curatorField.IsVisible())
            {
                offset += DpToPx(8);
                if (needLayout)
                {
                    curatorField.Layout(0, offset);
                }
                else
                {
                    curatorField.InnerOffsetHorizontal = InnerOffsetHorizontal;
                    curatorField.Measure(width);
                }

                offset += curatorField.MeasuredHeight;
            }

            if (orderReferenceField.IsVisible())
            {
                if (needLayout)
                {
                    orderReferenceField.Layout(0, offset);
                }
                else
                {
                    orderReferenceField.InnerOffsetHorizontal = InnerOffsetHorizontal;
                    orderReferenceField.Measure(width);
                }

                offset += orderReferenceField.MeasuredHeight;
            }

            if (additionSwitch.IsVisible())
            {
                if (needLayout)
                {
                    additionSwitch.Layout(0, offset);
                }
                else
                {
                    additionSwitch.InnerOffsetHorizontal = InnerOffsetHorizontal;
                    additionSwitch.Measure(width);
                }

                offset += additionSwitch.MeasuredHeight;
            }

            // 8dp gap before the bottom separator.
            offset += DpToPx(8);

            if (bottomSeparator.IsVisible())
            {
                var offsetLeft = IsLineSeparator ? 0 : InnerOffsetHorizontal;
                var measuredWidth = IsLineSeparator ? width : width - InnerOffsetHorizontal * 2;

                if (needLayout)
                {
                    bottomSeparator.Layout(offsetLeft, offset);
                }
                else
                {
                    bottomSeparator.Measure(measuredWidth);
                }

                offset += bottomSeparator.MeasuredHeight;
            }

            // Height is the accumulated offset after the last visible child.
            return new(width, offset);
        }

        /// <summary>
        /// Reapplies every layout flag and stored value to the widgets.
        /// </summary>
        public void UpdateUI()
        {
            UpdateTitle();
            UpdateNumberField();
            UpdateOgQuestionField();
            UpdatePrivateCB();
            UpdateCuratorField();
            UpdateOrderReferenceField();
            UpdateAdditionSwitch();
            UpdateBottomSeparator();

            executorsView.SetPermissions(HideExecDateBlock);
        }

        /// <summary>
        /// Bounds of the comment box in this view's coordinates, as Android's Left/Top/Right/Bottom
        /// are relative to the parent.
        /// </summary>
        public Rect GetCommentViewRect()
        {
            return new Rect() { Left = commentView.Left, Top = commentView.Top, Right = commentView.Right, Bottom = commentView.Bottom };
        }

        public void SetOptionsButtonVisibility(bool visible)
        {
            optionsBtn.SetVisibility(visible);
        }

        public void SetSeparatorVisibility(bool visible)
        {
            bottomSeparator.SetVisibility(visible);
        }

        void UpdateTitle()
        {
            // The title row appears only when there is no number field and the OG question field
            // is shown.
            titleTv.SetVisibility(!HasNumberField && HasOgQuestionField);
        }

        void UpdateNumberField()
        {
            numberField.SetVisibility(HasNumberField);
        }

        void UpdateOgQuestionField()
        {
            ogQuestionView.SetData(ogQuestion);
            ogQuestionView.SetVisibility(HasOgQuestionField);
            ogQuestionView.Editable = CanEditOgQuestionField;
        }

        void UpdatePrivateCB()
        {
            if (privateCB == null)
            {
                return;
            }

            privateCB.SetVisibility(!HidePrivateCB);
        }

        void UpdateCuratorField()
        {
            curatorField.SetVisibility(HasCuratorField);

            // The curator name is written only while the field is visible.
            if (curatorField.IsVisible())
            {
                curatorField.Content = GetIUserName(curator);
            }
        }

        /// <summary>
        /// Reference warnings are ranked: an already-used reference is reported before an executor
        /// mismatch, and no reference means no warning.
        /// </summary>
        void UpdateOrderReferenceField()
        {
            orderReferenceField.SetVisibility(HasReferenceField);
            if (!orderReferenceField.IsVisible())
            {
                return;
            }

            orderReferenceField.ClearWarning();

            if (orderReference == null)
            {
                orderReferenceField.ClearWarning();
            }
            else if (HasOrderReferenceAlreadyInUseError())
            {
                orderReferenceField.SetWarning(R.alert_document_reference_to_order);
            }
            else if (HasExecutorMismatchError())
            {
                orderReferenceField.SetWarning(R.alert_document_reference_executor_mismatch);
            }
            else
            {
                orderReferenceField.ClearWarning();
            }

            // The field's content is refreshed after its warning state is set.
            orderReferenceField.SetData(orderReference);
        }

        void UpdateAdditionSwitch()
        {
            // The switch shows only when enabled and a reference is selected.
            additionSwitch.SetVisibility(HasAdditionSwitch && orderReference != null);
            // The reference field's separator is shown only when the switch appears below it.
            orderReferenceField.IsSeparatorVisible = additionSwitch.IsVisible();

            if (additionSwitch.IsVisible())
            {
                // Syncs the switch with the stored flag, which SetData or the toggle handler set.
                additionSwitch.Checked = addition;
            }
        }

        void UpdateBottomSeparator()
        {
            var drawableResId = IsLineSeparator ? Resource.Drawable.separator_line : Resource.Drawable.separator;

            bottomSeparator.SetImageResource(drawableResId);
        }
        #endregion
    }
}
