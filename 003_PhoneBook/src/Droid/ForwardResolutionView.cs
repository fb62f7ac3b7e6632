/*
 * A form view for building a resolution: an optional type selector, number, author and on-behalf
 * fields, then one PointView per resolution point, each holding its orders, and a button for
 * adding another point. Callers set the Has/CanEdit flags and call ApplyPermissions to show, hide
 * or lock the top fields and push the flags into every PointView. Data for a point or order is
 * routed through a ResolutionDataPosition, whose PointPosition indexes pointViews and whose
 * OrderPosition is passed to that PointView. Events raised by the point views are re-raised from
 * this view with the sender's index in pointViews added as PointPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;

namespace PhoneBook.Droid
{
	public class ForwardResolutionView : MakeDecisionContentView
	{
		#region Fields

		private DocumentTypeSelectionView documentTypeSelectionView;
		private DecisionInputField numberField;
		private DecisionUserField authorField;
		private DecisionUserField behalfFiled;
		private View fieldsBottomSeparator;
		private Button addPointBtn;

		/// <summary>
		/// Kept in on-screen order: the index of a view here is the PointPosition that every
		/// position-based method and re-raised event uses, and MeasureAndLayout stacks point views
		/// in this order.
		/// </summary>
		private readonly List<PointView> pointViews = new List<PointView>();

		#endregion

		#region Events

		public event EventHandler NumberEditingDidBegin;
		public event EventHandler<string> NumberChanged;
		public event EventHandler EditAuthorClicked;
		public event EventHandler EditBehalfClicked;

		/// <summary>
		/// These position events are re-raised from PointView events, with PointPosition taken from
		/// the sender's index in pointViews and OrderPosition as the point view reported it.
		/// </summary>
		public event EventHandler<ResolutionDataPosition> AddOrderClicked;
		public event EventHandler TypeChanged;
		public event EventHandler<ResolutionDataPosition> OptionsClicked;
		public event EventHandler<ResolutionDataPosition> AddExecutorToOrder;
		public event EventHandler<(ResolutionDataPosition Position, MemberModel)> EditMember;
		public event EventHandler<(ResolutionDataPosition Position, string OgQuestion)> EditOgQuestion;
		public event EventHandler<ResolutionDataPosition> SelectTextTemplate;
		public event EventHandler<ResolutionDataPosition> EditCurator;
		public event EventHandler<(ResolutionDataPosition Position, string OrderReferenceText)> EditOrderReference;
		public event EventHandler OrderReferenceCleared;
		public event EventHandler ExecutorRemoved;
		public event EventHandler<ResolutionDataPosition> AddPointClicked;

		#endregion

		#region Constructors

		public ForwardResolutionView(Context context) : base(context)
		{
		}

		public ForwardResolutionView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public ForwardResolutionView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public ForwardResolutionView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected ForwardResolutionView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Read from the selector on each access, so it reflects the current choice even when the
		/// selector is hidden.
		/// </summary>
		public ResolutionType ResolutionType => documentTypeSelectionView
			.GetSelectedDocumentType();

		/// <summary>
		/// Plain auto-properties: setting them changes nothing on screen until ApplyPermissions,
		/// SetPoints or AddPoint reads them.
		/// </summary>
		public bool HasTypeControls { get; set; }
		public bool HasNumberField { get; set; }
		public bool CanEditNumberField { get; set; }
		public bool CanEditAuthorField { get; set; }
		public bool HasBehalfField { get; set; }
		public bool CanEditBehalfField { get; set; }
		public bool HasOrderNumberField { get; set; }
		public bool HasOgQuestionField { get; set; }
		public bool CanEditOgQuestionField { get; set; }
		public bool HideExecDateBlock { get; set; }
		public bool HasCuratorField { get; set; }
		public bool HasReferenceField { get; set; }
		public bool HasAdditionSwitch { get; set; }

		protected override bool HasCommentView => false;

		#endregion

		/// <summary>
		/// Creates the children and adds them in the same order MeasureAndLayout stacks them. Child
		/// events are re-raised with this view as sender.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			documentTypeSelectionView = new DocumentTypeSelectionView(Context);
			documentTypeSelectionView.DocumentTypeChanged += (a, b) =>
			{
				// Selector changes are forwarded only while type controls are enabled, so a
				// programmatic SetResolutionType with the flag off raises nothing.
				if (HasTypeControls)
				{
					TypeChanged?.Invoke(this, EventArgs.Empty);
				}
			};
			AddView(documentTypeSelectionView);

			numberField = new DecisionInputField(Context)
			{
				IsSeparatorVisible = true
			};
			numberField.SetTitle(Context.GetText(Resource.String.str_employer_field_error_message));
			numberField.EditingDidBegin += (s, e) => NumberEditingDidBegin?.Invoke(this, EventArgs.Empty);
			numberField.TextChanged += (s, text) => NumberChanged?.Invoke(this, text);
			AddView(numberField);

			authorField = new DecisionUserField(Context)
			{
				IsSeparatorVisible = false
			};
			authorField.SetTitle(Context.GetText(Resource.String.str_author_field_error_message));
			authorField.EditClicked += (a, b) => EditAuthorClicked?.Invoke(this, EventArgs.Empty);
			AddView(authorField);

			behalfFiled = new DecisionUserField(Context)
			{
				IsSeparatorVisible = false
			};
			behalfFiled.SetTitle(Context.GetText(Resource.String.str_behalf_field_error_message));
			behalfFiled.EditClicked += (a, b) => EditBehalfClicked?.Invoke(this, EventArgs.Empty);
			AddView(behalfFiled);

			fieldsBottomSeparator = new View(Context);
			fieldsBottomSeparator.SetBackgroundResource(Resource.Color.clr_device_color_default_separator);
			AddView(fieldsBottomSeparator);

			var addBtnIcon = ViewUtil.GetColoredDrawable(Resource.Drawable.ic_plus_circled_24dp, GetColor(Resource.Color.clr_text_on_color_background));
			var addBtnText = ViewUtil.GetTextFormattedWithIcon("Добавить пункт", addBtnIcon, true, " ");
			// Elevation, StateListAnimator and the minimum sizes below are cleared so the button
			// measures to its icon and text alone on a transparent background, with no
			// pressed-state shadow.
			addPointBtn = new Button(Context)
			{
				TextFormatted = addBtnText,
				Elevation = 0,
				StateListAnimator = null
			};

			addPointBtn.SetMinWidth(0);
			addPointBtn.SetMinimumWidth(0);
			addPointBtn.SetMinHeight(0);
			addPointBtn.SetMinimumHeight(0);
			addPointBtn.SetIncludeFontPadding(false);
			addPointBtn.SetAllCaps(false);
			addPointBtn.SetTypeface(Font.Medium, TypefaceStyle.Normal);
			addPointBtn.SetTextSize(ComplexUnitType.Sp, (float)15);
			addPointBtn.SetTextColor(GetColor(Resource.Color.clr_text_on_color_background));
			addPointBtn.SetBackgroundResource(Android.Resource.Color.Transparent);
			addPointBtn.Click += AddPointBtn_Click;
			AddView(addPointBtn);
		}

		/// <summary>
		/// Runs twice per pass: with needLayout false it measures each visible child and sums
		/// heights; with needLayout true it positions children at the same running height, so the
		/// layout call depends on MeasuredHeight values from a prior measure call. Example with the
		/// selector hidden, fields measuring 60 and 70 px: the separator sits at 130 px plus 8 dp,
		/// and the first point view starts 2 dp lower.
		/// </summary>
		protected override Size MeasureAndLayout(Size size, Boolean needLayout)
		{
			var viewWidth = size.Width;
			var innerViewWidth = viewWidth - InnerOffsetHorizontal * 2;
			var height = 0;

			// The selector is indented by InnerOffsetHorizontal and measured to the inner width,
			// unlike the fields below, which span the full width and pad themselves.
			if (documentTypeSelectionView.IsVisible())
			{
				if (needLayout)
				{
					ViewUtil.Layout(documentTypeSelectionView, InnerOffsetHorizontal, height);
				}
				else
				{
					ViewUtil.Measure(documentTypeSelectionView, innerViewWidth);
				}
				height += documentTypeSelectionView.MeasuredHeight + ViewsMarginBig;
			}

			foreach (var decisionField in new BaseDecisionField[]
					 {
						numberField,
						authorField,
						behalfFiled
					 })
			{
				if (ViewUtil.IsVisible(decisionField))
				{
					// The offset is handed to the field so its content lines up with the selector
					// while its separator can still run edge to edge.
					decisionField.InnerOffsetHorizontal = InnerOffsetHorizontal;

					if (needLayout)
					{
						ViewUtil.Layout(decisionField, 0, height);
					}
					else
					{
						ViewUtil.Measure(decisionField, viewWidth);
					}
					height += decisionField.MeasuredHeight;
				}
			}
			// This 8 dp gap is added whether or not any field is visible.
			height += (int)ViewUtil.DpToPx(8);

			if (needLayout)
			{
				ViewUtil.Layout(fieldsBottomSeparator, 0, height);
			}
			else
			{
				// The separator is given its size directly instead of measured, fixing it at 2 dp
				// high and the full view width.
				ViewUtil.SetMeasuredSize(fieldsBottomSeparator, viewWidth, (int)ViewUtil.DpToPx(2));
			}
			height += fieldsBottomSeparator.MeasuredHeight;

			for (var p = 0; p < pointViews.Count; p++)
			{
				var orderView = pointViews[p];

				orderView.InnerOffsetHorizontal = InnerOffsetHorizontal;

				if (needLayout)
				{
					ViewUtil.Layout(orderView, 0, height);
				}
				else
				{
					ViewUtil.Measure(orderView, viewWidth);
				}
				height += orderView.MeasuredHeight;
			}

			if (ViewUtil.IsVisible(addPointBtn))
			{
				// The 16 dp gap above the button counts only when the button is visible, so a
				// hidden button adds no height.
				height += (int)ViewUtil.DpToPx(16);
				if (needLayout)
				{
					// Right-aligned using the current Width rather than the width passed in, inset
					// by InnerOffsetHorizontal.
					ViewUtil.Layout(addPointBtn, Width - addPointBtn.MeasuredWidth - InnerOffsetHorizontal, height);
				}
				else
				{
					ViewUtil.Measure(addPointBtn);
				}
				height += addPointBtn.MeasuredHeight;
			}

			height += MarginBottom;
			return new Size(viewWidth, height);
		}

		#region Data

		public void SetNumber(string number) => numberField.Text = number;

		public void SetAuthor(IUser author) => authorField.SetData(author);

		public void SetBehalf(IUser behalf) => behalfFiled.SetData(behalf);

		public void SetResolutionType(ResolutionType type) => documentTypeSelectionView.SetResolutionType(type);

		#endregion

		#region Permissions

		/// <summary>
		/// Applies the flags to the top fields and then to every existing point view. The author
		/// field's visibility is not changed here; only its editability and separator are.
		/// </summary>
		public void ApplyPermissions()
		{
			// Type and number
			documentTypeSelectionView.SetVisibility(HasTypeControls);
			numberField.Editable = CanEditNumberField;
			numberField.SetVisibility(HasNumberField);

			// Behalf field
			behalfFiled.Editable = CanEditBehalfField;
			behalfFiled.SetVisibility(HasBehalfField);

			// Author
			authorField.Editable = CanEditAuthorField;
			// The author separator is shown only when the on-behalf field below it is visible, so
			// it reads the visibility just set on the line above.
			authorField.IsSeparatorVisible = behalfFiled.IsVisible();

			foreach (var pointView in pointViews)
			{
				// Flags are copied first, then the point view applies them, so the copy must come
				// before ApplyPermissions.
				SetPermissionsToPointView(pointView);
				pointView.ApplyPermissions();
			}
		}

		public void SetDocumentTypeSelectionViewVisibility(Boolean isVisible)
		{
			documentTypeSelectionView.SetVisibility(isVisible);
		}

		public void SetBehalfFieldVisibility(Boolean isVisible) => behalfFiled.SetVisibility(isVisible);

		#endregion

		#region Orders/ Order

		/// <summary>
		/// Like the delegating members below, this indexes pointViews with PointPosition; a
		/// position outside the list makes the List indexer throw ArgumentOutOfRangeException.
		/// </summary>
		public bool TryAddExecutor(ResolutionDataPosition position, IUser user, out string error) => pointViews[position.PointPosition].TryAddExecutor(position.OrderPosition, user, out error);

		public List<IUser> GetUsers(ResolutionDataPosition position) => pointViews[position.PointPosition].GetUsers(position.OrderPosition);

		public ResolutionOrder GetResolutionOrder(ResolutionDataPosition position) => pointViews[position.PointPosition].GetResolutionOrder(position.OrderPosition);

		/// <summary>
		/// Returns orders of the first point only, and an empty sequence when there are no points.
		/// </summary>
		public IEnumerable<ResolutionOrder> GetResolutionOrders() => pointViews.FirstOrDefault()?.GetResolutionOrders() ?? Enumerable.Empty<ResolutionOrder>();

		/// <summary>
		/// Flattens the orders of all points in point order. Each order is stamped with its point's
		/// ServerId and Number through its Group, which is created when missing, so the returned
		/// orders carry which point they belong to.
		/// </summary>
		public List<ResolutionOrder> GetResolutionOrdersWithPoint()
		{
			var orders = new List<ResolutionOrder>();

			foreach (var pointView in pointViews)
			{
				var resolutionPoint = pointView.GetResolutionPoint();
				var orderGroup = resolutionPoint.Orders;
				foreach (var order in orderGroup)
				{
					order.Group ??= new ResolutionOrderGroup();
					order.Group.ServerId = resolutionPoint.ServerId;
					order.Group.Number = resolutionPoint.Number;
					orders.Add(order);
				}
			}
			return orders;
		}

		/// <summary>
		/// Does not stop at the first failure: every point view's ValidateFields runs, and the
		/// result is true only if all pass. With no points it returns true.
		/// </summary>
		public bool ValidateFields()
		{
			var isValid = true;

			foreach (var pointView in pointViews)
			{
				if (!pointView.ValidateFields())
				{
					isValid = false;
				}
			}
			return isValid;
		}

		public void AddOrder(ResolutionOrder order, ResolutionDataPosition position) => pointViews[position.PointPosition].AddOrder(order);

		public void RemoveOrder(ResolutionDataPosition position) => pointViews[position.PointPosition].RemoveOrder(position.OrderPosition);

		public void UpdateMember(ResolutionDataPosition position, MemberModel member) => pointViews[position.PointPosition].UpdateMember(position.OrderPosition, member);

		public void RemoveMember(ResolutionDataPosition position, string identifier) => pointViews[position.PointPosition].RemoveMember(position.OrderPosition, identifier);

		public void RemoveMember(ResolutionDataPosition position, MemberModel member) => pointViews[position.PointPosition].RemoveMember(position.OrderPosition, member);

		public void SetOgQuestion(ResolutionDataPosition position, OgQuestion ogQuestion) => pointViews[position.PointPosition].SetOgQuestion(position.OrderPosition, ogQuestion);

		public ForwardResolutionMemberFragment.CheckUserReplacement GetCheckUserReplacementDelegate(ResolutionDataPosition position) => pointViews[position.PointPosition].GetCheckUserReplacementDelegate(position.OrderPosition);

		public ForwardResolutionMemberFragment.CanSetAction GetCanSetActionDelegate(ResolutionDataPosition position) => pointViews[position.PointPosition].GetCanSetActionDelegate(position.OrderPosition);

		public bool IsAdditionToOrder(ResolutionDataPosition position) => pointViews[position.PointPosition].IsAdditionToOrder(position.OrderPosition);

		public bool IsReferenceSelected(ResolutionDataPosition position) => pointViews[position.PointPosition].IsReferenceSelected(position.OrderPosition);

		public void AddTextToOrderComment(ResolutionDataPosition position, string text) => pointViews[position.PointPosition].AddTextToOrderComment(position.OrderPosition, text);

		public Rect GetOrderCommentViewRect(ResolutionDataPosition position) => pointViews[position.PointPosition].GetOrderCommentViewRect(position.OrderPosition);

		public void SetCurator(ResolutionDataPosition position, IUser user) => pointViews[position.PointPosition].SetCurator(position.OrderPosition, user);

		public void SetOrderReference(ResolutionDataPosition position, ResolutionOrderReference orderReference) => pointViews[position.PointPosition].SetOrderReference(position.OrderPosition, orderReference);

		public int GetOrderCount(ResolutionDataPosition position) => pointViews[position.PointPosition].GetOrderCount();

		/// <summary>
		/// Also the index a newly added point would take, which AddPointBtn_Click relies on.
		/// </summary>
		public int GetPointCount() => pointViews.Count;

		public bool HasOrdersInPoint(ResolutionDataPosition position) => pointViews[position.PointPosition].HasOrdersInPoint();

		public bool HasOrderExecutors(ResolutionDataPosition position) => pointViews[position.PointPosition].HasOrderExecutors(position.OrderPosition);

		public bool CheckRespExecutorIfNeeded(ResolutionDataPosition position) => pointViews[position.PointPosition].CheckRespExecutorIfNeeded(position.OrderPosition);

		private void SetButtonEnable(Button button, bool enabled)
		{
			button.Alpha = enabled ? 1f : 0.5f;
			button.Clickable = enabled;
		}

		#endregion

		#region Resolution Point

		/// <summary>
		/// The rectangle is in this view's coordinates, taken from the point view's last layout.
		/// </summary>
		public Rect GetPointRect(ResolutionDataPosition position)
		{
			var pointView = pointViews[position.PointPosition];
			return new Rect
			{
				Left = pointView.Left,
				Top = pointView.Top,
				Right = pointView.Right,
				Bottom = pointView.Bottom
			};
		}

		/// <summary>
		/// The point view reports the order rectangle relative to itself, so both edges are shifted
		/// by the point's Left and Top. Example: point at Left 0, Top 300 and order rect (16, 20,
		/// 500, 120) gives (16, 320, 500, 420).
		/// </summary>
		public Rect GetOrderRect(ResolutionDataPosition position)
		{
			var pointView = pointViews[position.PointPosition];
			var pointRect = GetPointRect(position);
			var orderRect = pointView.GetOrderRect(position.OrderPosition);

			return new Rect
			{
				Left = pointRect.Left + orderRect.Left,
				Top = pointRect.Top + orderRect.Top,
				Right = pointRect.Left + orderRect.Right,
				Bottom = pointRect.Top + orderRect.Bottom
			};
		}

		/// <summary>
		/// Subscribes before adding, and appends to pointViews and to the children together so list
		/// index and stacking order stay in step.
		/// </summary>
		private PointView CreatePointView()
		{
			var pointView = new PointView(Context);
			SubscribePointViewToEvents(pointView);
			pointViews.Add(pointView);
			AddView(pointView);
			return pointView;
		}

		/// <summary>
		/// Undoes CreatePointView: drops it from the list so later indices shift down by one,
		/// detaches this view's handlers, removes the child and then disposes it last, as nothing
		/// touches it afterwards.
		/// </summary>
		private void RemovePointView(PointView pointView)
		{
			pointViews.Remove(pointView);
			UnsubscribePointViewToEvents(pointView);
			RemoveView(pointView);
			pointView.Dispose();
		}

		private void SubscribePointViewToEvents(PointView pointView)
		{
			pointView.AddOrderClicked += PointView_AddOrderClicked;
			pointView.ExecutorRemoved += PointView_ExecutorRemoved;
			pointView.SelectTextTemplate += PointView_SelectTextTemplate;
			pointView.AddExecutorToOrder += PointView_AddExecutorToOrder;
			pointView.EditCurator += PointView_EditCurator;
			pointView.EditOgQuestion += PointView_EditOgQuestion;
			pointView.EditMember += PointView_EditMember;
			pointView.EditOrderReference += PointView_EditOrderReference;
			pointView.OrderReferenceCleared += PointView_OrderReferenceCleared;
			pointView.OptionsClicked += PointView_OptionsClicked;
		}

		/// <summary>
		/// Must mirror SubscribePointViewToEvents handler for handler; an event subscribed there
		/// but not removed here would keep a removed point view wired to this view.
		/// </summary>
		private void UnsubscribePointViewToEvents(PointView pointView)
		{
			pointView.AddOrderClicked -= PointView_AddOrderClicked;
			pointView.ExecutorRemoved -= PointView_ExecutorRemoved;
			pointView.SelectTextTemplate -= PointView_SelectTextTemplate;
			pointView.AddExecutorToOrder -= PointView_AddExecutorToOrder;
			pointView.EditCurator -= PointView_EditCurator;
			pointView.EditOgQuestion -= PointView_EditOgQuestion;
			pointView.EditMember -= PointView_EditMember;
			pointView.EditOrderReference -= PointView_EditOrderReference;
			pointView.OrderReferenceCleared -= PointView_OrderReferenceCleared;
			pointView.OptionsClicked -= PointView_OptionsClicked;
		}

		/// <summary>
		/// Copies point-level flags into one point view. HidePrivateCommentCB takes the type
		/// selected at the time of the call, so a later type change reaches point views only when
		/// this runs again.
		/// </summary>
		private void SetPermissionsToPointView(PointView pointView)
		{
			pointView.HasNumberFieldInOrder = HasOrderNumberField;
			pointView.HasOgQuestionFieldInOrder = HasOgQuestionField;
			pointView.HidePrivateCommentCB = ResolutionType != ResolutionType.FORWARD;
			pointView.HideExecDateBlockInOrder = HideExecDateBlock;
			pointView.HasCuratorFieldInOrder = HasCuratorField;
			pointView.HasReferenceFieldInOrder = HasReferenceField;
			pointView.HasAdditionSwitchInOrder = HasAdditionSwitch;
		}

		/// <summary>
		/// Brings the number of point views to the number of points, reusing existing views by
		/// index and creating or removing only the difference. Example: 3 points and 5 views gives
		/// diffList -2, so the last two views are removed and the remaining three get new data.
		/// </summary>
		public void SetPoints(List<ResolutionOrderGroup> points)
		{
			// The add-point button is shown when at least one point has IsGroupFieldsVisible set;
			// an empty list hides it and removes every point view.
			var hasPointFieldVisible = points.Any(x => x.IsGroupFieldsVisible);
			addPointBtn.SetVisibility(hasPointFieldVisible);
			var diffList = points.Count - pointViews.Count;

			if (diffList > 0)
			{
				for (var i = 0; i < diffList; i++)
				{
					CreatePointView();
				}
			}
			else if (diffList < 0)
			{
				for (var i = 0; i < -diffList; i++)
				{
					// Removing from the end keeps indices of the surviving views, which the loop
					// below pairs with points by position.
					RemovePointView(pointViews.Last());
				}
			}

			for (var i = 0; i < pointViews.Count; i++)
			{
				// After the count adjustment pointViews.Count equals points.Count, so ElementAt(i)
				// stays in range.
				var point = points.ElementAt(i);
				var pointView = pointViews[i];
				SetPermissionsToPointView(pointView);
				pointView.CanEditOgQuestionField = CanEditOgQuestionField && false;
				pointView.SetOptionsButtonVisibility(false);
				pointView.SetData(point);
			}
		}

		/// <summary>
		/// Unlike SetPoints, a point added here has its flags applied at once, then receives its
		/// data; it is appended, so its PointPosition is the previous point count.
		/// </summary>
		public void AddPoint(ResolutionOrderGroup point)
		{
			var pointView = CreatePointView();
			SetPermissionsToPointView(pointView);
			pointView.ApplyPermissions();
			pointView.SetData(point);
		}

		/// <summary>
		/// Removes by index; later points move down one place, so positions held by callers for
		/// them shift too.
		/// </summary>
		public void RemovePoint(ResolutionDataPosition position)
		{
			var pointView = pointViews[position.PointPosition];
			RemovePointView(pointView);
		}

		#endregion

		#region Events handling

		private void PointView_AddOrderClicked(object sender, EventArgs e)
		{
			// The sender's index in pointViews becomes the point position; a sender not in the
			// list gives -1.
			var pointView = sender as PointView;
			var orderPosition = pointViews.IndexOf(pointView);

			AddOrderClicked?.Invoke(this, ResolutionDataPosition.FromPointPosition(orderPosition));
		}

		/// <summary>
		/// Carries no position: listeners only learn that some executor in some point was removed.
		/// </summary>
		private void PointView_ExecutorRemoved(object sender, EventArgs e)
		{
			ExecutorRemoved?.Invoke(this, EventArgs.Empty);
		}

		private void PointView_SelectTextTemplate(object sender, int orderPosition)
		{
			var pointView = sender as PointView;

			// PointPosition comes from the sender's place in pointViews and OrderPosition from the
			// point view, making a position valid for the delegating methods above.
			var position = new ResolutionDataPosition
			{
				PointPosition = pointViews.IndexOf(pointView),
				OrderPosition = orderPosition
			};
			SelectTextTemplate?.Invoke(this, position);
		}

		private void PointView_AddExecutorToOrder(object sender, int orderPosition)
		{
			var pointView = sender as PointView;

			var position = new ResolutionDataPosition
			{
				PointPosition = pointViews.IndexOf(pointView),
				OrderPosition = orderPosition
			};
			AddExecutorToOrder?.Invoke(this, position);
		}

		private void PointView_EditCurator(object sender, int orderPosition)
		{
			var pointView = sender as PointView;

			var position = new ResolutionDataPosition
			{
				PointPosition = pointViews.IndexOf(pointView),
				OrderPosition = orderPosition
			};
			EditCurator?.Invoke(this, position);
		}

		/// <summary>
		/// The tuple from the point view is unpacked so its order index can be combined with the
		/// point index before re-raising with the question text.
		/// </summary>
		private void PointView_EditOgQuestion(object sender, (int OrderPosition, string OgQuestion) e)
		{
			var (orderPosition, ogQuestion) = e;
			var pointView = sender as PointView;
			var position = new ResolutionDataPosition
			{
				PointPosition = pointViews.IndexOf(pointView),
				OrderPosition = orderPosition
			};
			EditOgQuestion?.Invoke(this, (position, ogQuestion));
		}

		private void PointView_EditMember(object sender, (int OrderPosition, MemberModel Member) e)
		{
			var (orderPosition, member) = e;
			var pointView = sender as PointView;
			var position = new ResolutionDataPosition
			{
				PointPosition = pointViews.IndexOf(pointView),
				OrderPosition = orderPosition
			};
			EditMember?.Invoke(this, (position, member));
		}

		private void PointView_EditOrderReference(object sender, (int OrderPosition, string OrderReferenceText) e)
		{
			var (orderPosition, orderReference) = e;
			var pointView = sender as PointView;
			var position = new ResolutionDataPosition
			{
				PointPosition = pointViews.IndexOf(pointView),
				OrderPosition = orderPosition
			};
			EditOrderReference?.Invoke(this, (position, orderReference));
		}

		/// <summary>
		/// Like ExecutorRemoved, re-raised without a position.
		/// </summary>
		private void PointView_OrderReferenceCleared(object sender, EventArgs e)
		{
			OrderReferenceCleared?.Invoke(this, EventArgs.Empty);
		}

		private void PointView_OptionsClicked(object sender, int orderPosition)
		{
			var pointView = sender as PointView;
			var position = new ResolutionDataPosition
			{
				PointPosition = pointViews.IndexOf(pointView),
				OrderPosition = orderPosition
			};
			OptionsClicked?.Invoke(this, position);
		}

		private void AddPointBtn_Click(object sender, EventArgs e)
		{
			// The position points one past the last existing point, e.g. with two points it is
			// PointPosition 2; no point view is created here, only the click is reported.
			var position = ResolutionDataPosition.FromPointPosition(GetPointCount());
			AddPointClicked?.Invoke(this, position);
		}

		#endregion
	}
}
