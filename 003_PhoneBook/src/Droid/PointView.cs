/*
 * Edits one point of a resolution as a vertical stack: a point-number field with an options
 * button, a separator line, one child OrderView per order, an add-order button and a bottom
 * separator. SetData stores the incoming group and resizes and refills the order views.
 * GetResolutionPoint builds a group back from a copy of that group and the current view contents.
 * Events from each order view are raised again from this view with the order's index, and the host
 * answers through the index-taking methods, which all index into the same list. The permission
 * flags are copied into the order views only when SetData, AddOrder or ApplyPermissions runs.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Helpers;
using Utility;
using Utility.Logger;
using static Android.Views.ViewGroup;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
    public class PointView : BaseViewGroup, IOrdersSource
    {
        ImageButton optionsBtn;
        NumberField numberField;
        ImageView separator;
        Button addOrderBtn;
        View bottomSeparator;

        public event EventHandler AddOrderClicked;
        public event EventHandler<int> OptionsClicked;
        public event EventHandler<int> AddExecutorToOrder;
        public event EventHandler<(int orderPosition, MemberModel member)> EditMember;
        public event EventHandler<(int orderPosition, string ogQuestionId)> EditOgQuestion;
        public event EventHandler<int> SelectTextTemplate;
        public event EventHandler<int> EditCurator;
        public event EventHandler<(int orderPosition, string orderReferenceId)> EditOrderReference;
        public event EventHandler OrderReferenceCleared;
        public event EventHandler ExecutorRemoved;

        /// <summary>
        /// Holds the child order views in display order. Every orderPosition argument and every
        /// index raised in an event is a position in this list, so the list and the children must
        /// change together.
        /// </summary>
        readonly List<OrderView> orderViews = new List<OrderView>();

        /// <summary>
        /// The group last passed to SetData. It stays null until then, and GetResolutionPoint
        /// copies it so that fields this view does not edit carry over.
        /// </summary>
        ResolutionOrderGroup pointInitial;
        /// <summary>
        /// Counts as visible when no group has been set yet.
        /// </summary>
        bool IsPointFieldsVisible => pointInitial?.IsGroupFieldsVisible ?? true;

        string LogTag => nameof(PointView);

        public bool HasNumberFieldInOrder { get; set; }
        public bool HasOgQuestionFieldInOrder { get; set; }
        public bool HidePrivateCommentCB { get; set; }
        public bool CanEditOgQuestionField { get; set; }
        public bool HideExecDateBlockInOrder { get; set; }
        public bool HasCuratorFieldInOrder { get; set; }
        public bool HasReferenceFieldInOrder { get; set; }
        public bool HasAdditionSwitchInOrder { get; set; }

        public PointView(Context context) : base(context)
        {
        }

        public PointView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PointView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public PointView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected PointView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Makes the number of order views match the number of orders, then refills every view from
        /// the order at the same position. New views are appended and surplus ones are taken from
        /// the end. For example, three views and five orders creates two, while five views and two
        /// orders removes the last three. The remaining views are then reused for data in list
        /// order.
        /// </summary>
        private void SetOrders(IEnumerable<ResolutionOrder> resolutionOrders)
        {
            // add/remove views
            var delta = resolutionOrders.Count() - orderViews.Count;
            if (delta > 0)
            {
                for (var i = 0; i < delta; i++)
                {
                    CreateOrderView();
                }
            }
            else if (delta < 0)
            {
                for (var i = 0; i < -delta; i++)
                {
                    RemoveOrderView(orderViews.Last());
                }
            }

            // assign data
            for (int i = 0; i < orderViews.Count; i++)
            {
                var resolutionOrder = resolutionOrders.ElementAt(i);
                var orderView = orderViews[i];

                // Permissions are reapplied on each refill because reused views may hold flags
                // from an earlier call.
                SetPermissionsToOrderView(orderView);
                var showOptions = false;
                orderView.CanEditOgQuestionField = CanEditOgQuestionField && showOptions;
                orderView.SetOptionsButtonVisibility(showOptions);

                orderView.SetData(resolutionOrder);
            }
        }

        /// <summary>
        /// Creates the children once. The order views are added later by CreateOrderView, so they
        /// come after these in the child list.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            numberField = new NumberField(Context)
            {
                Hint = "Пункт №..."
            };
            numberField.EditingDidBegin += NumberField_EditingDidBegin;
            AddView(numberField);

            // Resolves the theme's selectable-item background so the options button shows the
            // standard touch feedback without a box of its own.
            TypedValue outValue = new TypedValue();
            Context.Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, outValue, true);

            optionsBtn = new ImageButton(Context);
            optionsBtn.SetMinimumWidth(0);
            optionsBtn.SetMinimumHeight(0);
            optionsBtn.SetImageResource(Resource.Drawable.ic_more);
            optionsBtn.SetBackgroundResource(outValue.ResourceId);
            optionsBtn.SetPadding(0, 0, 0, 0);
            optionsBtn.Click += OptionsBtn_Click;
            AddView(optionsBtn);
            
            separator = new ImageView(Context);
            separator.SetImageResource(Resource.Drawable.line);
            AddView(separator);

            var contourIconForButtonText = ViewUtil.GetColoredDrawable(Resource.Drawable.plus, GetColor(Resource.Color.blue));
            // Builds the button caption as the localized "add order" text with a blue plus icon,
            // separated by a space.
            var password_text = ViewUtil.GetTextFormattedWithIcon(Context.GetText(Resource.String.add_order), contourIconForButtonText, true, " ");
            addOrderBtn = new Button(Context)
            {
                TextFormatted = password_text,
                Elevation = 0,
                StateListAnimator = null
            };
            // Both the TextView and the View minimum sizes are zeroed, so the button is as small
            // as its text and icon.
            addOrderBtn.SetMinWidth(0);
            addOrderBtn.SetMinimumWidth(0);
            addOrderBtn.SetMinHeight(0);
            addOrderBtn.SetMinimumHeight(0);
            addOrderBtn.SetIncludeFontPadding(false);
            addOrderBtn.SetAllCaps(false);
            addOrderBtn.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            addOrderBtn.SetTextSize(ComplexUnitType.Sp, 15);
            addOrderBtn.SetTextColor(GetColor(Resource.Color.blue));
            addOrderBtn.SetBackgroundResource(Android.Resource.Color.Transparent);
            addOrderBtn.Click += AddOrderBtn_Click;
            AddView(addOrderBtn);

            bottomSeparator = new View(Context);
            bottomSeparator.SetBackgroundResource(Resource.Color.bottom_sheet_material_drawer_top_section);
            AddView(bottomSeparator);
        }

        /// <summary>
        /// Runs as two passes over the same vertical walk. With needLayout false it measures the
        /// children, and with true it places them using the sizes measured before, so a layout pass
        /// must follow a measure pass with the same width. y accumulates the height and is returned
        /// as the total height.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var width = size.Width;
            var y = 0;
            var contentWidth = width - InnerOffsetHorizontal * 2;

            // numberField & optionsBtn & separator
            if (numberField.IsVisible() || optionsBtn.IsVisible())
            {
              
                y += DpToPxInt(16);

                // The number field gets what the options button and a 10 dp gap leave. For
                // example, contentWidth 1000 px, a 96 px button and 30 px for 10 dp leave 874 px.
                if (!needLayout)
                {
                    var availableWidth = contentWidth;
                    if (optionsBtn.IsVisible())
                    {
                        optionsBtn.Measure();
                        availableWidth -= DpToPxInt(10) + optionsBtn.MeasuredWidth;
                    }
                    if (numberField.IsVisible())
                    {
                        numberField.SetMaxWidth(availableWidth);
                        numberField.Measure();
                    }
                }

                // The header row is as tall as its taller child, and the other child is centered
                // in it by half the difference.
                var maxHeight = Math.Max(numberField.MeasuredHeight, optionsBtn.MeasuredHeight);

                if (needLayout)
                {
                    if (numberField.IsVisible())
                    {
                        numberField.Layout(InnerOffsetHorizontal, y + (maxHeight - numberField.MeasuredHeight) / 2);
                    }
                    if (optionsBtn.IsVisible())
                    {
                        optionsBtn.Layout(width - optionsBtn.MeasuredWidth - InnerOffsetHorizontal, y + (maxHeight - optionsBtn.MeasuredHeight) / 2);
                    }
                }

                y += maxHeight + DpToPxInt(16);
            }

            if (separator.IsVisible())
            {
                if (needLayout)
                {
                    // Placed so its bottom sits on the current y, in the 16 dp gap below the
                    // header row rather than adding height.
                    separator.Layout(InnerOffsetHorizontal, y - separator.MeasuredHeight);
                }
                else
                {
                    separator.Measure(contentWidth);
                }
            }

            // orders
            for (int i = 0; i < orderViews.Count; i++)
            {
                OrderView orderView = orderViews[i];
                orderView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                // The last order shows its separator only when the point fields are hidden,
                // because the bottom separator ends the block otherwise. With three orders and
                // visible fields, orders 0 and 1 get a separator and order 2 does not.
                var hasAnotherOrder = i + 1 < orderViews.Count;
                orderView.SetSeparatorVisibility(!IsPointFieldsVisible | hasAnotherOrder);
                if (needLayout)
                {
                    orderView.Layout(0, y);
                }
                else
                {
                    orderView.Measure(width);
                }
                y += orderView.MeasuredHeight;
            }

            // add
            y += (int)ViewUtil.DpToPx(16);
            if (needLayout)
            {
                // Right-aligned using the view's actual Width.
                addOrderBtn.Layout(Width - addOrderBtn.MeasuredWidth - InnerOffsetHorizontal, y);
            }
            else
            {
                addOrderBtn.Measure();
            }
            y += addOrderBtn.MeasuredHeight;

            // bottomSeparator
            if (bottomSeparator.IsVisible())
            {
                y += DpToPxInt(16);
                if (needLayout)
                {
                    bottomSeparator.Layout(0, y);
                }
                else
                {
                    // Measured directly to full width and 2 dp tall.
                    bottomSeparator.SetMeasuredSize(width, DpToPxInt(2));
                }
                y += bottomSeparator.MeasuredHeight;
            }

            return new Size(width, y);
        }

        /// <summary>
        /// pointInitial is assigned first because IsPointFieldsVisible, and through it
        /// SetPermissionsToOrderView inside SetOrders, reads it.
        /// </summary>
        public void SetData(ResolutionOrderGroup point)
        {
            this.pointInitial = point;
            numberField.Number = point.Number;
            numberField.SetVisibility(IsPointFieldsVisible);
            separator.SetVisibility(IsPointFieldsVisible);

            SetOrders(point.Orders);

            bottomSeparator.SetVisibility(IsPointFieldsVisible);
        }

        /// <summary>
        /// Pushes the current flag values into every existing order view and redraws each one. Call
        /// it after changing the flags when no SetData follows.
        /// </summary>
        public void ApplyPermissions()
        {
            foreach (var orderView in orderViews)
            {
                SetPermissionsToOrderView(orderView);
                orderView.UpdateUI();
            }
        }

        /// <summary>
        /// This method and those below pass orderPosition straight to the list indexer, so an index
        /// outside 0..count-1 throws.
        /// </summary>
        public bool TryAddExecutor(int orderPosition, IUser user, out string error)
        {
            return orderViews[orderPosition].TryAddExecutor(user, out error);
        }

        public List<IUser> GetUsers(int orderPosition)
        {
            return orderViews[orderPosition].GetUsers();
        }

        public PhoneBook.Core.BusinessLayer.Model.Documents.ResolutionOrder GetResolutionOrder(int orderPosition)
        {
            return orderViews[orderPosition].GetResolutionOrder();
        }

        /// <summary>
        /// Lazily yields each order view's order in display order. Each enumeration reads the views
        /// afresh.
        /// </summary>
        public IEnumerable<PhoneBook.Core.BusinessLayer.Model.Documents.ResolutionOrder> GetResolutionOrders()
        {
            foreach (var orderView in orderViews)
            {
                yield return orderView.GetResolutionOrder();
            }
        }

        /// <summary>
        /// Checks every order view without stopping at the first failure, so each one gets to run
        /// its own validation. A point with no orders counts as valid only when its group fields
        /// are visible.
        /// </summary>
        public bool ValidateFields()
        {
            var valid = true;
            if (orderViews.Count > 0)
            {
                foreach (var orderView in orderViews)
                {
                    if (!orderView.ValidateFields())
                    {
                        valid = false;
                    }
                }
            }
            else
            {
              
                valid = pointInitial.IsGroupFieldsVisible;
                
            }

            return valid;
        }

        /// <summary>
        /// Starts from a deep copy of the stored group, or a new group, and overwrites the number
        /// and the order list with what the views currently hold.
        /// </summary>
        public ResolutionOrderGroup GetResolutionPoint()
        {
            var point = pointInitial?.DeepCopy() ?? new ResolutionOrderGroup();
            point.Number = numberField.Number;
            point.Orders = GetResolutionOrders().ToList();

            return point;
        }

        public void SetOptionsButtonVisibility(bool visible)
        {
            optionsBtn.SetVisibility(visible);
        }

        private void NumberField_EditingDidBegin(object sender, EventArgs e)
        {
            var message = $"Ред. резолюций: правка поля \"Номер пункта\"";
            LogManager.LogTrace(LogTag, message);
            YandexMetrica.Implementation.ReportEvent(message);
        }

        private void AddOrderBtn_Click(object sender, EventArgs e)
        {
            AddOrderClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Position -1 marks the point-level options button, as opposed to an order's own options.
        /// </summary>
        private void OptionsBtn_Click(object sender, EventArgs e)
        {
            var orderPosition = -1; // from this
            OptionsClicked?.Invoke(this, orderPosition);
        }

        /// <summary>
        /// These handlers turn the sending order view into its current index and raise the matching
        /// event of this view. The index is looked up at event time, so it stays right after orders
        /// are added or removed.
        /// </summary>
        private void OrderView_ShowOptions(object sender, EventArgs e)
        {
            var orderView = sender as OrderView;
            var i = orderViews.IndexOf(orderView);
            OptionsClicked?.Invoke(this, i);
        }

        private void OrderView_ExecutorRemoved(object sender, EventArgs e)
        {
            ExecutorRemoved?.Invoke(this, EventArgs.Empty);
        }

        private void OrderView_OrderReferenceCleared(object sender, EventArgs e)
        {
            OrderReferenceCleared?.Invoke(this, EventArgs.Empty);
        }

        private void OrderView_EditOrderReference(object sender, string orderReferenceId)
        {
            var orderView = sender as OrderView;
            var i = orderViews.IndexOf(orderView);
            EditOrderReference?.Invoke(this, (i, orderReferenceId));
        }
        
        private void OrderView_SelectCurator(object sender, EventArgs e)
        {
            var orderView = sender as OrderView;
            var i = orderViews.IndexOf(orderView);
            EditCurator?.Invoke(this, i);
        }

        private void OrderView_SelectTextTemplate(object sender, EventArgs e)
        {
            var orderView = sender as OrderView;
            var i = orderViews.IndexOf(orderView);
            SelectTextTemplate?.Invoke(this, i);
        }

        private void OrderView_SelectOgQuestion(object sender, string ogQuestionId)
        {
            var orderView = sender as OrderView;
            var i = orderViews.IndexOf(orderView);
            EditOgQuestion?.Invoke(this, (i, ogQuestionId));
        }

        private void OrderView_EditMember(object sender, MemberModel member)
        {
            var orderView = sender as OrderView;
            var i = orderViews.IndexOf(orderView);
            EditMember?.Invoke(this, (i, member));
        }

        private void OrderView_AddExecutor(object sender, EventArgs e)
        {
            var orderView = sender as OrderView;
            var i = orderViews.IndexOf(orderView);
            AddExecutorToOrder?.Invoke(this, i);
        }

        /// <summary>
        /// Wires every order event to the forwarding handlers, appends the view to the list and
        /// adds it as the last child.
        /// </summary>
        private OrderView CreateOrderView()
        {
            var orderView = new OrderView(Context);
            orderView.SetSource(this);
            orderView.ExecutorRemoved += OrderView_ExecutorRemoved;
            orderView.SelectTextTemplate += OrderView_SelectTextTemplate;
            orderView.AddExecutor += OrderView_AddExecutor;
            orderView.SelectCurator += OrderView_SelectCurator;
            orderView.SelectOgQuestion += OrderView_SelectOgQuestion;
            orderView.EditMember += OrderView_EditMember;
            orderView.EditOrderReference += OrderView_EditOrderReference;
            orderView.OrderReferenceCleared += OrderView_OrderReferenceCleared;
            orderView.ShowOptions += OrderView_ShowOptions;
            orderViews.Add(orderView);
            AddView(orderView);
            return orderView;
        }

        /// <summary>
        /// Removes the view from both the list and the child views, then disposes it, so it must
        /// not be used afterwards.
        /// </summary>
        private void RemoveOrderView(OrderView orderView)
        {
            ClearOrderViewWithRemovedExecutor();
            orderViews.Remove(orderView);
            RemoveView(orderView);
            orderView.Dispose();
        }

        /// <summary>
        /// Copies this view's flags into the order view. IsLineSeparator is the inverse of
        /// point-field visibility.
        /// </summary>
        private void SetPermissionsToOrderView(OrderView orderView)
        {
            orderView.HasNumberField = HasNumberFieldInOrder;
            orderView.HasOgQuestionField = HasOgQuestionFieldInOrder;
            orderView.HidePrivateCB = HidePrivateCommentCB;
            orderView.HideExecDateBlock = HideExecDateBlockInOrder;
            orderView.CanEditOgQuestionField = CanEditOgQuestionField;
            orderView.HasCuratorField = HasCuratorFieldInOrder;
            orderView.HasReferenceField = HasReferenceFieldInOrder;
            orderView.HasAdditionSwitch = HasAdditionSwitchInOrder;
            orderView.IsLineSeparator = !IsPointFieldsVisible;
        }

        private void TryRevertRemovedOrderExecutor()
        {
        }

        private void ClearOrderViewWithRemovedExecutor()
        {
        }

        #region — Add / remove / modify children —
        /// <summary>
        /// Appends a view for the order at the end, so its position equals the previous order
        /// count.
        /// </summary>
        public void AddOrder(ResolutionOrder order)
        {
            var orderView = CreateOrderView();
            SetPermissionsToOrderView(orderView);
            orderView.SetData(order);
        }

        public void RemoveOrder(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            RemoveOrderView(orderView);
        }

        public void UpdateMember(int orderPosition, MemberModel member)
        {
            var orderView = orderViews[orderPosition];
            orderView.OnMemberUpdated(member);
        }

        public void RemoveMember(int orderPosition, string identifier)
        {
            var orderView = orderViews[orderPosition];
            orderView.RemoveMember(identifier);
        }

        public void RemoveMember(int orderPosition, MemberModel member)
        {
            var orderView = orderViews[orderPosition];
            orderView.RemoveMember(member);
        }

        public void SetOgQuestion(int orderPosition, OgQuestion ogQuestion)
        {
            var orderView = orderViews[orderPosition];
            orderView.SetOgQuestion(ogQuestion);
        }

        public ForwardResolutionMemberFragment.CheckUserReplacement GetCheckUserReplacementDelegate(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            return new ForwardResolutionMemberFragment.CheckUserReplacement(orderView.CheckUserReplacement);
        }

        public ForwardResolutionMemberFragment.CanSetAction GetCanSetActionDelegate(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            return new ForwardResolutionMemberFragment.CanSetAction(orderView.CanSetAction);
        }

        public bool IsAdditionToOrder(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            return orderView.IsAdditionToOrder();
        }

        public bool IsReferenceSelected(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            return orderView.IsReferenceSelected();
        }

        public void AddTextToOrderComment(int orderPosition, string text)
        {
            var orderView = orderViews[orderPosition];
            orderView.AddTextToComment(text);
        }

        /// <summary>
        /// Turns the comment area's rectangle from order-view coordinates into this view's
        /// coordinates by adding the order view's offset. For example, a comment top of 40 in an
        /// order whose Top is 200 gives 240.
        /// </summary>
        public Rect GetOrderCommentViewRect(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            var rect = orderView.GetCommentViewRect();
            rect.Left += orderView.Left;
            rect.Right += orderView.Left;
            rect.Top += orderView.Top;
            rect.Bottom += orderView.Top;
            return rect;
        }

        public void SetCurator(int orderPosition, IUser user)
        {
            var orderView = orderViews[orderPosition];
            orderView.SetCurator(user);
        }

        public void SetOrderReference(int orderPosition, ResolutionOrderReference orderReference)
        {
            var orderView = orderViews[orderPosition];
            orderView.SetOrderReference(orderReference);
        }
        #endregion

        #region — Props —
        public int GetOrderCount()
        {
            return orderViews.Count;
        }

        public bool HasOrdersInPoint()
        {
            return orderViews.Count > 0;
        }

        public bool HasOrderExecutors(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            return orderView.HasExecutors;
        }

        public bool CheckRespExecutorIfNeeded(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            return orderView.CheckRespExecutorIfNeeded();
        }

        /// <summary>
        /// The order view's bounds in this view's coordinates.
        /// </summary>
        public Rect GetOrderRect(int orderPosition)
        {
            var orderView = orderViews[orderPosition];
            return new Rect
            {
                Left = orderView.Left,
                Top = orderView.Top,
                Right = orderView.Right,
                Bottom = orderView.Bottom
            };
        }
        #endregion

        /// <summary>
        /// Reports whether any other order view already holds the reference ID. The sender is
        /// skipped, so an order never conflicts with its own reference, and order views without a
        /// reference are ignored.
        /// </summary>
        bool IOrdersSource.OrderReferenceAlreadyInUse(OrderView sender, string orderReferenceId)
        {
            foreach (var orderView in orderViews)
            {
                if (orderView != sender && orderView.TryGetOrderReferenceId(out var id))
                {
                    if (id == orderReferenceId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
