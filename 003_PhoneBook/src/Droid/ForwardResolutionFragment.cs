/*
 * Runs a modal form for creating, editing or forwarding a resolution on a document. The caller
 * passes in a document, resolution ids, a type and a mode through SetData. The form then fetches
 * the server's version of that resolution, fills the view, and lets the user edit the number,
 * author, behalf, points, orders and executors through child dialogs. Loading waits until the
 * fragment is resumed: SetNeedsLoadData either loads at once or sets a flag that OnResume acts on.
 * A finished load replaces Permissions, which decide which fields the view shows. Every edit
 * re-runs validation for the action button, and OnAction checks all points and orders before
 * dismissing the form and raising the click so the caller can read GetDecision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using YandexMetricaPCL;
using Utility.Logger;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using static PhoneBook.Core.FeaturesList;
using PhoneBook.Core.Utility;
using Button = Android.Widget.Button;
using Utility;

namespace PhoneBook.Droid
{
    public class ForwardResolutionFragment : MakeDecisionFragment<ForwardResolutionView, Resolution>
    {
        public static ForwardResolutionFragment NewInstance()
        {
            return new ForwardResolutionFragment();
        }

        /// <summary>
        /// Chooses the form's title, action button text and whether the delete button is shown;
        /// Unknown has no text resource, so both titles fall back to an empty string unless a
        /// custom one is set.
        /// </summary>
        public enum Mode
        {
            Unknown,
            // Редактирование резолюции
            Edit,
            // Редактирование резолюции с согласованием
            EditAndApprove,
            // Пересылка резолюции
            Forward,
            AddCsdrProject
        }

        /// <summary>
        /// Bundle keys under which SetCustomTitle and SetCustomActionTitle keep caller-supplied
        /// texts; these take precedence over the mode-based resources in Title and
        /// ActionButtonTitle.
        /// </summary>
        private const string CustomTitleArgKey = "CustomTitleArg";
        private const string CustomActionTitleArgKey = "CustomActionTitleArg";

        /// <summary>
        /// Read once in the constructor; used as the fallback author and behalf when the server's
        /// resolution has none.
        /// </summary>
        private readonly IUser currentUser;
        /// <summary>
        /// Resolution server id and parent id passed to SetData; both are sent to the server in
        /// LoadResolutionFromServer and copied into every template.
        /// </summary>
        private string id;
        private string parentId;
        /// <summary>
        /// Type given by the caller, used for the server request only while the user-controlled
        /// type is still UNKNOWN.
        /// </summary>
        private ResolutionType typeInitial;
        /// <summary>
        /// Last resolution returned by the server; its type, number, author, behalf and orders seed
        /// GetTemplate and the view's points.
        /// </summary>
        private Resolution templateRes;
        /// <summary>
        /// Source of the curator copied into each new order by ApplyTemplateOrder; while it is
        /// null, ApplyTemplateOrder leaves orders unchanged.
        /// </summary>
        private ResolutionOrder templateOrder;
        /// <summary>
        /// Working values the user edits; GetDecision copies them into the result, some only when
        /// the matching field is enabled.
        /// </summary>
        private ResolutionType type;
        private string number;
        private IUser author;
        private IUser behalf;
        private Button deleteButton;
        /// <summary>
        /// needToLoadData records a load that was requested while the fragment was not resumed;
        /// dataLoaded becomes true only after a successful server load and is used by SetData to
        /// skip reloading the same resolution.
        /// </summary>
        private bool needToLoadData;
        private bool dataLoaded;

        /// <summary>
        /// When false, the type switch is hidden and GetResolutionType uses the template's type
        /// instead of the user's choice.
        /// </summary>
        public bool HasTypeControls { get; set; }
        public Mode CurrentMode { get; set; }
        /// <summary>
        /// Questions offered for orders: none means no question field, one is assigned
        /// automatically, and more than one makes the user pick.
        /// </summary>
        public List<OgQuestion> OgQuestions { get; set; }
        /// <summary>
        /// Replaced on every successful load. While it is null, every permission-derived flag below
        /// reads false, so those fields stay hidden or read-only.
        /// </summary>
        public PermissionsWrapper Permissions { get; set; }

        private string ResolutionAuthorId { get => author?.Identifier; }

        /// <summary>
        /// Серверный ид документа
        /// </summary>
        public string DocumentServerId { get => Document?.ServerId; }

        private bool HasNumberField { get => Permissions?.IsNumberFieldEnabled ?? false; }
        private bool CanEditNumberField { get => Permissions?.IsNumberFieldEditable ?? false; }

        private bool CanEditAuthorField { get => Permissions?.IsAuthorFieldEditable ?? false; }

        private bool HasBehalfField { get => Permissions?.IsBehalfFieldEnabled ?? false; }
        private bool CanEditBehalfField { get => Permissions?.IsBehalfFieldEditable ?? false; }

        private bool HasOrderNumberField { get => Permissions?.HasOrderNumberField ?? false; }

        private bool HasResponsibleField { get => Permissions?.HasResponsbileField ?? false; }

        private bool HasInPlusField { get => Permissions?.HasInPlusField ?? false; }

        private bool HasCentralizedControlField { get => Permissions?.HasCentralizedControlField ?? false; }

        private bool HasCuratorField { get => Permissions?.HasOrderCuratorField ?? false; }
        private bool HasReferenceField { get => Permissions?.HasOrderReferenceField ?? false; }
        private bool HasAdditionSwitch { get => Permissions?.HasOrderAdditionSwitch ?? false; }

        // таг для логгера
        private string LogTag => @"ForwardResolutionFragment";

        /// <summary>
        /// Orders supplied by the caller through AddInitialOrder. The same list instance becomes
        /// Orders in every template and is shown before the server's orders.
        /// </summary>
        private readonly List<ResolutionOrder> ordersInitial = new List<ResolutionOrder>();

        public ForwardResolutionFragment() : base()
        {
            currentUser = DataManager.Instance.GetUserData();
        }

        protected override bool HandleKeyboard => true;

        protected override string Title
        {
            get
            {
                // A non-empty custom title stored in Arguments overrides the mode-based one;
                // SetCustomTitle stores null for empty input, so it can never win here.
                if (Arguments?.GetString(CustomTitleArgKey) is string customTitle && !string.IsNullOrEmpty(customTitle))
                    return customTitle;
                int? textId = CurrentMode switch
                {
                    Mode.Edit or Mode.EditAndApprove => Resource.String.fragment_forward_resolution_title_edit,
                    Mode.AddCsdrProject => Resource.String.fragment_forward_resolution_title_edit_agenda_item,
                    Mode.Forward => Resource.String.fragment_forward_resolution_title,
                    _ => default(int?)
                };
                if (textId is int id)
                    return GetText(id);
                return string.Empty;
            }
        }

        protected override string ActionButtonTitle
        {
            get
            {
                if (Arguments?.GetString(CustomActionTitleArgKey) is string customTitle && !string.IsNullOrEmpty(customTitle))
                    return customTitle;
                int? textId = CurrentMode switch
                {
                    Mode.Edit => Resource.String.fragment_forward_resolution_action_edit,
                    Mode.EditAndApprove => Resource.String.fragment_forward_resolution_action_edit_and_approve,
                    Mode.AddCsdrProject => Resource.String.fragment_forward_resolution_action_edit_agenda_item,
                    Mode.Forward => Resource.String.fragment_forward_resolution_action,
                    _ => default(int?)
                };
                if (textId is int id)
                    return GetText(id);
                return string.Empty;
            }
        }

        /// <summary>
        /// The button starts enabled only if Validate passes, which needs both an author and an
        /// existing content view.
        /// </summary>
        protected override bool InitialActionButtonEnabled => Validate();

        /// <summary>
        /// Starts from GetTemplate and overlays the user's edits. The type is copied only when the
        /// type controls are shown, the number only when the number field is enabled, and behalf
        /// only when the behalf field is enabled. The author is always copied. Orders come from the
        /// view when it exists; SP_PROJECT resolutions take the point-aware order list, other types
        /// take the plain one.
        /// </summary>
        public override Resolution GetDecision()
        {
            var resolution = GetTemplate();
            if (HasTypeControls)
                resolution.Type = type;
            if (HasNumberField)
                resolution.Number = number;
            resolution.Author = author as DocumentUser;
            if (HasBehalfField)
                resolution.BehalfUser = behalf as DocumentUser;
            if (ContentView != null)
                resolution.Orders =
                    resolution.Type == ResolutionType.SP_PROJECT ?
                        ContentView.GetResolutionOrdersWithPoint().ToList() :
                        ContentView.GetResolutionOrders().ToList();
            return resolution;
        }

        /// <summary>
        /// Builds a fresh resolution from the ids and the last server answer. With no answer yet,
        /// the type defaults to APPROVED and number, author and behalf are null.
        /// </summary>
        protected override Resolution GetTemplate()
        {
            return new()
            {
                ServerId = id,
                ParentId = parentId,
                Orders = ordersInitial,
                Type = templateRes?.Type ?? ResolutionType.APPROVED,
                Number = templateRes?.Number,
                Author = templateRes?.Author,
                BehalfUser = templateRes?.BehalfUser,
                Permissions = Permissions
            };
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs a load that was deferred while the fragment was not resumed, or otherwise just
            // refreshes the buttons.
            LoadIfNeeded();
        }

        protected override void OnActionBtnClicked()
        {
            OnAction();
        }

        /// <summary>
        /// The dataLoaded check must come before SetDataWithoutDataLoad, because DocumentServerId
        /// still reports the previous document at that point. If the document, resolution id or
        /// mode changed, the flag is cleared and a load is requested. If the same data is set again
        /// after a load, nothing is reloaded. UI titles and buttons are refreshed only while the
        /// fragment is resumed.
        /// </summary>
        public void SetData(FullDocument document,
            string resolutionId, string resolutionParentId,
            ResolutionType resolutionType, Mode mode)
        {
            if (dataLoaded && (DocumentServerId != document.ServerId || 
                    id != resolutionId || 
                    !(CurrentMode == mode)))
            {
                dataLoaded = false;
            }
            SetDataWithoutDataLoad(document, resolutionId, resolutionParentId,
            resolutionType, mode);
            if(IsResumed)
            {
                UpdateTitle();
                UpdateActionTitle();
                UpdateButtons();
            }
            if (!dataLoaded)
                SetNeedsLoadData();
        }

        /// <summary>
        /// Only stores the inputs; it neither touches dataLoaded nor requests a load, so the caller
        /// decides when the server is asked.
        /// </summary>
        public void SetDataWithoutDataLoad(FullDocument document,
            string resolutionId, string resolutionParentId,
            ResolutionType resolutionType, Mode mode)
        {
            SetDocument(document);
            id = resolutionId;
            parentId = resolutionParentId;
            typeInitial = resolutionType;
            CurrentMode = mode;
        }

        public void SetCustomTitle(string customTitle)
        {
            // Reuses the existing Arguments bundle when there is one, so the other custom text
            // kept there is preserved.
            var args = Arguments ?? new Bundle();
            if (string.IsNullOrEmpty(customTitle))
                customTitle = null;
            args.PutString(CustomTitleArgKey, customTitle);
            Arguments = args;
            if(IsResumed)
                UpdateTitle();
        }

        public void SetCustomActionTitle(string customActionTitle)
        {
            var args = Arguments ?? new Bundle();
            if (string.IsNullOrEmpty(customActionTitle))
                customActionTitle = null;
            args.PutString(CustomActionTitleArgKey, customActionTitle);
            Arguments = args;
            if(IsResumed)
                UpdateActionTitle();
        }

        /// <summary>
        /// Forces the next resume, or an immediate call if already resumed, to fetch the resolution
        /// again.
        /// </summary>
        public void ClearData()
        {
            dataLoaded = false;
            SetNeedsLoadData();
        }

        public void AddInitialOrder(ResolutionOrder order)
        {
            ordersInitial.Add(order);
        }

        /// <summary>
        /// Converts an order to its input form and blanks every field the current permissions do
        /// not allow. The order-level number, curator, reference and addition flag are cleared, as
        /// are each executor's responsible, plus and centralized-control flags. With Permissions
        /// null, every one of them is cleared.
        /// </summary>
        private ResolutionOrderInput GetResolutionOrderInput(ResolutionOrder order)
        {
            var input = order.ToInput();
            if (!HasOrderNumberField)
                input.Number = default;
            if (!HasCuratorField)
                input.CuratorId = default;
            if (!HasReferenceField)
                input.ReferenceId = default;
            if (!HasAdditionSwitch)
                input.Addition = false;
            foreach (var ex in input.Executors)
            {
                if (!HasResponsibleField)
                    ex.IsResp = false;
                if (!HasInPlusField)
                    ex.IsPlus = false;
                if (!HasCentralizedControlField)
                    ex.IsCentralizedControl = false;
            }
            return input;
        }

        private void UpdateButtons()
        {
            SetActionButtonState(Validate());
            UpdateDeleteButtonVisibility();
        }

        /// <summary>
        /// Every check is evaluated even after a failure; the form is valid only with an author set
        /// and a view whose own field validation passes.
        /// </summary>
        private bool Validate()
        {
            var isValid = true;
            if (author == null)
                isValid = false;
            if (ContentView == null)
                isValid = false;
            else if (!ContentView.ValidateFields())
                isValid = false;
            return isValid;
        }

        private ProfileSearchFragment CreateProfileSearchFragment(string title ="",
           string blacklistForUserId = null)
        {
            // Every user picker opened from this form uses the resolution-executor quick list and
            // the fragment's document context; blacklistForUserId is passed through to the search
            // fragment.
            return ProfileSearchFragment.NewInstance(title, QuickUserList.ResolutionExecutor,
                            blacklistForUserId, documentContext: DocumentContext);
        }

        /// <summary>
        /// The execution date block is hidden only for FORWARD resolutions and only while the
        /// feature flag for it is off.
        /// </summary>
        private bool NeedToHideExecDateBlock()
        {
            return GetResolutionType() == ResolutionType.FORWARD && !Features.ExecDateBlockEnabled;
        }

        private ResolutionType GetResolutionType()
        {
            if (HasTypeControls)
                return type;
            return GetTemplate().Type;
        }

        /// <summary>
        /// Walks points from pointPosition and, within the first of them, orders from
        /// orderPosition. It stops at the first point without orders, the first order without
        /// executors, or the first order failing the responsible-executor check, and shows an alert
        /// for it. The first two alerts scroll to the offending point or order when confirmed. The
        /// third asks a yes/no question, and "yes" re-enters OnAction at the next order, so the
        /// accepted order is not checked again. For example, if point 0 order 1 lacks a responsible
        /// executor, "yes" resumes at (0, 2). Only a full pass dismisses and raises the action.
        /// </summary>
        private void OnAction(int pointPosition = 0, int orderPosition = 0)
        {
            var hasErrors = false;
            for (int i = pointPosition; i < ContentView.GetPointCount(); i++)
            {
                var position = ResolutionDataPosition.FromPointPosition(i);
                if (!ContentView.HasOrdersInPoint(position))
                {
                    FragmentActivity?.Alert(Context.GetText(Resource.String.error), "Необходимо добавить поручение в пункт",
                        okBtnText: Context.GetText(Resource.String.ok), okBtnAction: () =>
                        {
                            var rect = ContentView.GetPointRect(position);
                            ScrollRectToVisible(rect);
                        });
                    hasErrors = true;
                    break;
                }
                var ordersCount = ContentView.GetOrderCount(position);
                // The saved orderPosition applies only to the point where checking resumes; later
                // points start from their first order.
                for (var j = i == pointPosition ? orderPosition : 0; j < ordersCount; j++)
                {
                    position.OrderPosition = j;
                    if (!ContentView.HasOrderExecutors(position))
                    {
                        FragmentActivity?.Alert(Context.GetText(Resource.String.error), "Необходимо указать исполнителей поручения",
                            okBtnText: Context.GetText(Resource.String.ok), okBtnAction: () =>
                            {
                                var rect = ContentView.GetOrderRect(position);
                                ScrollRectToVisible(rect);
                            });

                        hasErrors = true;
                        break;
                    }
                    if (!ContentView.CheckRespExecutorIfNeeded(position))
                    {
                        FragmentActivity?.Alert(Resource.String.attention,
                            Resource.String.no_resp_executor_alert_msg,
                            Resource.String.yes, Resource.String.no, () =>
                            {
                                // i and j still hold the failing position here, because the loops
                                // break right after this alert is shown.
                                OnAction(i, j + 1);
                            }, null, cancelable: true);

                        hasErrors = true;
                        break;
                    }
                }
                if (hasErrors)
                    break;
            }
            if (hasErrors)
                return;
            this.Dismiss();
            RaiseActionBtnClicked();
        }

        private void ApplyTemplateOrder(ResolutionOrder order)
        {
            // Only the curator is taken from the template order, and it is deep-copied so orders
            // do not share one user instance.
            if (order == null || templateOrder == null)
                return;
            order.CuratorUser = templateOrder.CuratorUser?.DeepCopy();
        }

        private void ApplyTemplateOrder(List<ResolutionOrder> orders)
        {
            foreach (var order in orders)
                ApplyTemplateOrder(order);
        }

        private void SetOrdersToView(ForwardResolutionView view)
        {
            if (view == null)
                return;
            // Initial orders come first, then the server's orders if any, and both are grouped
            // into points by ResolutionOrderGroupHelper.
            var orderGroups = ResolutionOrderGroupHelper.GetGroups(ordersInitial.Concat(templateRes?.Orders ?? Enumerable.Empty<ResolutionOrder>()));
            view.SetPoints(orderGroups);
        }

        private void SetOrders()
        {
            SetOrdersToView(ContentView);
        }

        private void UpdateDeleteButtonVisibility()
        {
            var button = deleteButton;
            if (button == null)
                return;
            // Deleting is offered only in Edit mode, not in EditAndApprove, Forward or
            // AddCsdrProject.
            button.SetVisibility(CurrentMode == Mode.Edit);
        }

        public event EventHandler DeleteButtonClicked;

        private void View_NumberEditingDidBegin(object sender, EventArgs e)
        {
            const string title = @"Ред. резолюций: правка поля ""Номер резолюции""";
            LogManager.LogTrace(LogTag, title);
            YandexMetrica.Implementation.ReportEvent(title);
        }

        /// <summary>
        /// Stores the typed number immediately so GetDecision sees it even if no other field
        /// changes.
        /// </summary>
        private void View_NumberChanged(object sender, string number)
        {
            this.number = number;
            if (IsResumed)
                UpdateButtons();
        }

        private void View_EditAuthorClicked(object sender, EventArgs e)
        {
            const string title = @"Ред. резолюций: правка поля ""Автор резолюции""";
            LogManager.LogTrace(LogTag, title);
            YandexMetrica.Implementation.ReportEvent(title);

            // The author picker passes no blacklist; the selected user replaces the author and
            // re-runs validation, which can enable the action button.
            var searchFr = CreateProfileSearchFragment(string.Empty);
            searchFr.UserSelected += (s, user) =>
            {
                author = user;
                ContentView.SetAuthor(author);
                UpdateButtons();
            };
            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        private void View_EditBehalfClicked(object sender, EventArgs e)
        {
            const string title = @"Ред. резолюций: правка поля ""От имени""";
            LogManager.LogTrace(LogTag, title);
            YandexMetrica.Implementation.ReportEvent(title);

            var searchFr = CreateProfileSearchFragment(string.Empty);
            searchFr.UserSelected += (s, user) =>
            {
                behalf = user;
                ContentView.SetBehalf(behalf);
                UpdateButtons();
            };
            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        /// <summary>
        /// Handles both "add order" and "add point". With more than one question the user first
        /// picks one, then the executor picker opens. With a single question it is used directly.
        /// With no questions, or an empty list, the order gets no question.
        /// </summary>
        private void View_AddOrderClicked(object sender, ResolutionDataPosition position)
        {
            var hasQuestionSelection = false;
            OgQuestion selectedQuestion = default;
            if (OgQuestions != null)
            {
                if (OgQuestions.Count > 1)
                    hasQuestionSelection = true;
                else
                    selectedQuestion = OgQuestions.FirstOrDefault();
            }

            void PerformAddOrder()
            {
                // Passes the author's id as the picker's blacklist. Confirming the picker builds
                // one order holding all selected users as executors.
                var searchFr = CreateProfileSearchFragment(GetText(Resource.String.enter_executor),
                    blacklistForUserId: ResolutionAuthorId);
                searchFr.CanNextBtnBeVisible = true;
                searchFr.MultiSelect = true;
                searchFr.Title = "Исполнитель";
                searchFr.NextClicked += (s, ea) =>
                {
                    var order = new ResolutionOrder
                    {
                        Executors = new List<ResolutionTo>(),
                        OgQuestion = selectedQuestion
                    };
                    ApplyTemplateOrder(order);
                    foreach (var user in searchFr.GetMultiSelectedUsers())
                    {
                        order.Executors.Add(new ResolutionTo
                        {
                            User = UserHelper.ToDocumentUser(user)
                        });
                    }
                    // A position past the last point means a new point is wanted, so an empty
                    // point is added before the order is placed into it.
                    if (position.PointPosition >= ContentView.GetPointCount())
                    {
                        var group = new ResolutionOrderGroup
                        {
                            IsGroupFieldsVisible = true
                        };
                        ContentView.AddPoint(group);
                    }
                    ContentView.AddOrder(order, position);
                    UpdateButtons();
                };

                FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
            }

            if (hasQuestionSelection)
            {
                var questionSelectionFr = OgQuestionSelectionFragment.NewInstance();
                questionSelectionFr.SetData(OgQuestions, null);
                questionSelectionFr.QuestionSelected += (s, question) =>
                {
                    selectedQuestion = question;
                    questionSelectionFr.Dismiss();
                    PerformAddOrder();
                };
                FragmentActivity.ShowDialogFragment(questionSelectionFr, "alertDialog");
            }
            else
            {
                PerformAddOrder();
            }
        }

        private void View_TypeChanged(object sender, EventArgs e)
        {
            // A repeated event with the same type is ignored. A real change reloads the resolution
            // from the server for the new type, which also resets number, author, behalf and
            // orders from the answer.
            if (type == ContentView.ResolutionType)
                return;
            type = ContentView.ResolutionType;
            var typeString = type == ResolutionType.APPROVED ? "Резолюция" : "Направление";
            YandexMetrica.Implementation.ReportEvent("Нажат переключатель \"" + typeString + "\" в форме резолюции");
            SetNeedsLoadData();
        }

        private void View_OptionsClicked(object sender, ResolutionDataPosition position)
        {
            // An order position of -1 marks a tap on a point's options rather than on one of its
            // orders, and chooses which item the confirmed delete removes.
            var isPointOptionsClicked = position.OrderPosition == -1;
            var optionDialog = OptionRemoveDialogFragment
                .NewInstance(isPointOptionsClicked ? "Удалить пункт" : "Удалить поручение");
            optionDialog.DeleteClicked += (_, _) =>
            {
                var alertTitle = GetString(Resource.String.warning);
                var alertMsg = isPointOptionsClicked ?
                    "Вы действительно хотите удалить данный пункт?" :
                    "Вы действительно хотите удалить данное поручение?";
                var cancelText = GetString(Resource.String.cancel);
                var deleteText = GetString(Resource.String.delete);
                FragmentActivity.Alert(alertTitle, alertMsg,
                    cancelText, deleteText, () =>
                    {
                        if (isPointOptionsClicked)
                        {
                            ContentView.RemovePoint(position);
                        }
                        else
                        {
                            ContentView.RemoveOrder(position);
                        }
                        UpdateButtons();
                    }, null, cancelable: true);
            };
            FragmentActivity.ShowDialogFragment(optionDialog,
                nameof(OptionRemoveDialogFragment));
        }

        private void View_AddExecutorToOrder(object sender, ResolutionDataPosition position)
        {
            var searchFr = CreateProfileSearchFragment(GetText(Resource.String.enter_executor),
            blacklistForUserId: ResolutionAuthorId);
            // The picker starts with the order's current executors selected. On confirm, users no
            // longer selected are removed and newly selected ones are added, compared through
            // Except, so unchanged executors keep their settings.
            searchFr.SetMultiSelectedUsers(ContentView.GetUsers(position));
            searchFr.CanNextBtnBeVisible = true;
            searchFr.MultiSelect = true;
            searchFr.Title = "Исполнитель";
            searchFr.NextClicked += (s, ea) =>
            {
                var newUsers = searchFr.GetMultiSelectedUsers();
                var oldUsers = ContentView.GetUsers(position);
                foreach (var oldUser in oldUsers.Except(newUsers))
                {
                    ContentView.RemoveMember(position, oldUser.Identifier);
                }
                foreach (var newUser in newUsers.Except(oldUsers))
                {
                    ContentView.TryAddExecutor(position, newUser, out var _);
                }
                searchFr.Dismiss();
                UpdateButtons();
            };
            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        /// <summary>
        /// A null member opens the editor empty. For orders marked as additions, centralized
        /// control and the execution date block are hidden. The latest deadline offered is ten
        /// years from today.
        /// </summary>
        private void View_EditMember(object sender, (ResolutionDataPosition position, MemberModel member) e)
        {
            var (position, member) = e;
            var isAddition = ContentView.IsAdditionToOrder(position);
            var fr = ForwardResolutionMemberFragment.NewInstance();
            fr.MaxDeadlineDate = DateTime.Today.AddYears(10);
            fr.CheckUserReplacementDelegate = ContentView.GetCheckUserReplacementDelegate(position);
            fr.CanSetActionDelegate = ContentView.GetCanSetActionDelegate(position);
            fr.HasResponsibleField = HasResponsibleField;
            fr.HasInPlusField = HasInPlusField;
            fr.HasCentralizedControlField = !isAddition && HasCentralizedControlField;
            fr.HideExecDateBlock = isAddition || NeedToHideExecDateBlock();
            fr.HasActionBlock = ContentView.IsReferenceSelected(position);
            fr.HasRecurrentControlField = Features.RecurrentControl;
            fr.ResolutionAuthorId = ResolutionAuthorId;
            fr.DocumentContext = DocumentContext;
            if (member != null)
                fr.SetData(member);
            fr.DoneClicked += (_, member) =>
            {
                ContentView.UpdateMember(position, member);
                UpdateButtons();
            };
            fr.DeleteClicked += (_, member) =>
            {
                ContentView.RemoveMember(position, member);
                UpdateButtons();
            };
            FragmentActivity.ShowDialogFragment(fr, nameof(ForwardResolutionMemberFragment));
        }

        /// <summary>
        /// Preselects the order's current question by its index in OgQuestions; when the id matches
        /// no question, nothing is preselected.
        /// </summary>
        private void View_EditOgQuestion(object sender, (ResolutionDataPosition position, string ogQuestionId) e)
        {
            var (position, ogQuestionId) = e;
            int? selectedPos = null;
            var selectedQuestion = OgQuestions?.FirstOrDefault(x => x.ServerId == ogQuestionId);
            if (selectedQuestion != null)
                selectedPos = OgQuestions?.IndexOf(selectedQuestion);
            var questionSelectionFr = OgQuestionSelectionFragment.NewInstance();
            questionSelectionFr.SetData(OgQuestions, selectedPos);
            questionSelectionFr.QuestionSelected += (s, ogQuestion) =>
            {
                questionSelectionFr.Dismiss();
                ContentView.SetOgQuestion(position, ogQuestion);
            };

            FragmentActivity.ShowDialogFragment(questionSelectionFr, "alertDialog");
        }

        /// <summary>
        /// Sizes the template picker so the order comment stays visible above it. For example, a
        /// 2000 px display with the scroll view 300 px from the top and a 100 px comment gives 2000
        /// - 300 - 50 = 1650 px. Bottom padding equal to the display height lets the scroll view
        /// bring the comment to the top even near the end of the content.
        /// </summary>
        private void View_SelectTextTemplate(object sender, ResolutionDataPosition position)
        {
            var displayHeigth = Context.Resources.DisplayMetrics.HeightPixels;
            var orderCommentRect = ContentView.GetOrderCommentViewRect(position);
            var fragmentHeight = displayHeigth - ContentScrollView.GetRelativeTop() - orderCommentRect.Height() / 2;
            ContentContainerView.SetPadding(0, 0, 0, displayHeigth);
            // The scroll view is measured and laid out again before ScrollTo, and the padding
            // added above is removed once the template picker hides.
            ContentScrollView.SetMeasuredSize(ContentScrollView.Width, ContentScrollView.Height);
            ContentScrollView.Layout(ContentScrollView.Left, ContentScrollView.Top, ContentScrollView.Right, ContentScrollView.Bottom);
            ContentScrollView.ScrollTo(ContentScrollView.ScrollX, ContentView.Top + orderCommentRect.Top);

            var fr = TextTemplateFragment.NewInstance(TextTemplateType.RESOLUTION);
            fr.SetPreferredHeight(fragmentHeight);
            fr.TextTemplateSelected += (s, e) =>
            {
                fr.Dismiss();
                ContentView.AddTextToOrderComment(position, e.Text);
            };
            fr.WasHidden += (a, b) => ContentContainerView.SetPadding(0, 0, 0, 0);
            FragmentActivity.ShowDialogFragment(fr, nameof(TextTemplateFragment));
        }

        private void View_EditCurator(object sender, ResolutionDataPosition position)
        {
            LogManager.LogTrace(LogTag, "Choosing curator");
            var fr = ProfileSearchFragment.NewInstance(string.Empty, QuickUserList.ResolutionExecutor, documentContext: DocumentContext);
            fr.UserSelected += (s, user) =>
            {
                LogManager.LogTrace(LogTag, "Curator choosed");
                ContentView.SetCurator(position, user);
            };
            FragmentActivity.ShowDialogFragment(fr, nameof(ProfileSearchFragment));
        }

        private void View_EditOrderReference(object sender, (ResolutionDataPosition position, string curOrderId) e)
        {
            var (position, curOrderId) = e;
            LogManager.LogTrace(LogTag, $"Choosing order reference");
            // The picker receives the document id and the order's current reference; picking one
            // dismisses it and re-runs validation.
            var fr = ChooseOrderFragment.NewInstance(DocumentServerId, curOrderId);
            fr.DocumentContext = DocumentContext;
            fr.Choosed += (sender, orderReference) =>
            {
                LogManager.LogTrace(LogTag, $"Order reference (orderId={orderReference?.Order?.ServerId}) choosed");
                (sender as BaseModalFragment).Dismiss();
                ContentView.SetOrderReference(position, orderReference);
                UpdateButtons();
            };
            FragmentActivity.ShowDialogFragment(fr, nameof(ChooseOrderFragment));
        }

        private void View_OrderReferenceCleared(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void View_ExecutorRemoved(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Dismisses before raising DeleteButtonClicked, so handlers run after the form is closed.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            this.Dismiss();
            DeleteButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        // Сохранить что данные нужно загрузить
        private bool SetNeedsLoadData()
        {
            if (IsResumed)
            {
                LoadData();
                return true;
            }
            needToLoadData = true;
            return false;
        }

        private void LoadIfNeeded()
        {
            if (needToLoadData)
            {
                LoadData();
                needToLoadData = false;
            }
            else
            {
                UpdateButtons();
            }
        }

        private void LoadData()
        {
            // Starts the asynchronous load without waiting, so the form stays usable and the view
            // updates only when the answer arrives.
            LoadResolutionFromServer().DoNotAwait();
        }

        /// <summary>
        /// The resolution as the server has it for this document, resolution id, parent and type
        /// (the one the type controls chose, once a load has set one).
        /// </summary>
        private async Task LoadResolutionFromServer()
        {
            // While no type has been set on the form it is UNKNOWN, and the type passed to SetData
            // is requested instead. A null answer leaves every field and dataLoaded unchanged.
            var task = DataManager.Instance.DocumentsSynchronization.GetResolution(id, parentId, type == ResolutionType.UNKNOWN ? typeInitial : type, DocumentServerId, DocumentContext);

            if (await task is Resolution resolution)
            {
                // The answer's permissions gate the form's fields; its orders follow the initial ones.
                Permissions = resolution.Permissions;
                templateRes = resolution;
                SetResolutionOverwritingUserData(resolution);
                SetResolutionPreservingUserData(resolution);
                dataLoaded = true;
            }
        }

        /// <summary>
        /// Replaces all user-editable values with the server's. A missing author or behalf falls
        /// back to the current user. Orders are then re-grouped and the view rebuilt.
        /// </summary>
        public void SetResolutionOverwritingUserData(Resolution resolution)
        {
            type = resolution.Type;
            number = resolution.Number;
            author = resolution.Author ?? currentUser;
            behalf = resolution.BehalfUser ?? currentUser;
            SetOrders();
            UpdateContentView();
        }

        /// <summary>
        /// Reloads only the fields the user cannot edit under the current permissions and keeps the
        /// others as typed. Unlike the overwriting variant, a missing behalf stays null here.
        /// </summary>
        public void SetResolutionPreservingUserData(Resolution resolution)
        {
            if (Permissions.IsNumberFieldEnabled && !Permissions.IsNumberFieldEditable)
                number = resolution.Number;
            if (!Permissions.IsAuthorFieldEditable)
                author = resolution.Author ?? currentUser;
            if (Permissions.IsBehalfFieldEnabled && !Permissions.IsBehalfFieldEditable)
                behalf = resolution.BehalfUser;
            UpdateContentView();
        }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            // Adds a delete button below the action button, with a 10 dp top margin. The action
            // button's bottom margin is zeroed so the spacing between the two is that margin.
            var view = base.OnCreateContentView(inflater) as ViewGroup;

            var layoutParams = ActionButton.LayoutParameters as LinearLayout.LayoutParams;
            var buttonTheme = Resource.Style.BasicButtonStyle;
            deleteButton = new Button(
                new ContextThemeWrapper(Context, buttonTheme), null, buttonTheme)
            {
                Text = GetText(Resource.String.delete),
                TextAlignment = TextAlignment.Center,
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
                {
                    TopMargin = ViewUtil.DpToPxInt(10)
                }
            };
            deleteButton.Click += DeleteButton_Click;
            ButtonContainerView.AddView(deleteButton);
            layoutParams.BottomMargin = 0;
            return view;
        }

        protected override ForwardResolutionView CreateContentView()
        {
            // Orders are pushed before the handlers are attached. AddPointClicked shares the
            // add-order handler, which creates a point when the position is past the last one.
            var view = new ForwardResolutionView(Context);
            SetOrdersToView(view);
            view.NumberEditingDidBegin += View_NumberEditingDidBegin;
            view.NumberChanged += View_NumberChanged;
            view.EditAuthorClicked += View_EditAuthorClicked;
            view.EditBehalfClicked += View_EditBehalfClicked;
            view.AddOrderClicked += View_AddOrderClicked;
            view.TypeChanged += View_TypeChanged;
            view.OptionsClicked += View_OptionsClicked;
            view.AddExecutorToOrder += View_AddExecutorToOrder;
            view.EditMember += View_EditMember;
            view.EditOgQuestion += View_EditOgQuestion;
            view.SelectTextTemplate += View_SelectTextTemplate;
            view.EditCurator += View_EditCurator;
            view.EditOrderReference += View_EditOrderReference;
            view.OrderReferenceCleared += View_OrderReferenceCleared;
            view.ExecutorRemoved += View_ExecutorRemoved;
            view.AddPointClicked += View_AddOrderClicked;
            return view;
        }

        protected override void ConfigureContentView(ForwardResolutionView contentView)
        {
            base.ConfigureContentView(contentView);
            // Copies the working values and the permission flags into the view. The question field
            // appears when any question exists and is editable only when there is more than one,
            // matching View_AddOrderClicked. ApplyPermissions runs last, after every flag is set.
            contentView.SetNumber(number);
            contentView.SetAuthor(author);
            contentView.SetBehalf(behalf);
            contentView.SetResolutionType(type);
            contentView.HasTypeControls = HasTypeControls;
            contentView.HasNumberField = HasNumberField;
            contentView.CanEditNumberField = CanEditNumberField;
            contentView.CanEditAuthorField = CanEditAuthorField;
            contentView.HasBehalfField = HasBehalfField;
            contentView.CanEditBehalfField = CanEditBehalfField;
            contentView.HasOrderNumberField = HasOrderNumberField;
            contentView.HasOgQuestionField = OgQuestions != null && OgQuestions.Any();
            contentView.CanEditOgQuestionField = OgQuestions != null && OgQuestions.Count > 1;
            contentView.HideExecDateBlock = NeedToHideExecDateBlock();
            contentView.HasCuratorField = HasCuratorField;
            contentView.HasReferenceField = HasReferenceField;
            contentView.HasAdditionSwitch = HasAdditionSwitch;
            contentView.ApplyPermissions();
        }

        private void ScrollRectToVisible(Android.Graphics.Rect rect)
        {
            // Smoothly scrolls the content to the rectangle's left and top edges, as used by
            // OnAction's alerts to show the offending point or order.
            ContentScrollView.SmoothScrollTo(rect.Left, rect.Top);
        }
    }
}
