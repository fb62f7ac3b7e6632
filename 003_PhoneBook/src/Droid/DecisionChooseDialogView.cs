/*
 * Builds a bottom-sheet style decision view for a document, with a header and a body of tappable
 * actions chosen from the set of allowed document actions. SetActions replaces that set and calls
 * Update. Update either shows only the take-to-work button and empties the body, or shows the drag
 * handle and title and rebuilds the body from GetMainBodyContent. The nested BodyView turns
 * BodySection and BodyItem data into separators and buttons, and each button raises one of the
 * public events. MeasureAndLayout's needLayout flag picks between measuring children and placing
 * them at the sizes already measured, and the layout branch publishes the header height through
 * HeaderHeightChanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Header content depends on whether TakeToWork is among the actions, while the body lists the
    /// remaining actions as buttons grouped into sections; body visibility is a separate flag.
    /// </summary>
    public class DecisionChooseDialogView : BaseViewGroup
    {
        View dragView;
        /// <summary>
        /// Header height in pixels, updated only in the layout branch of MeasureAndLayout;
        /// listeners learn of changes through HeaderHeightChanged.
        /// </summary>
        public int HeaderH { get; private set; }

        /// <summary>
        /// Top inset read once in Initialize; MeasureAndLayout starts its height count from it, so
        /// every child sits below it.
        /// </summary>
        public int ShadowOffset { get; private set; }

        /// <summary>
        /// Replaced as a whole by SetActions and never null, since a null argument just leaves it
        /// empty.
        /// </summary>
        readonly List<DocumentAction> actions = new List<DocumentAction>();
        public bool HasActions => actions.Any();
        /// <summary>
        /// When true the header shows only the take-to-work button and the body is emptied,
        /// whatever other actions the list holds.
        /// </summary>
        bool IsTakeToWork => actions.Contains(DocumentAction.TakeToWork);
        TextView titleView;
        Button takeToWorkButton;

        /// <summary>
        /// Defaults to false, so the body stays hidden until SetBodyVisibility(true) is called.
        /// </summary>
        bool isBodyVisible;
        BodyView mainBodyView;

        public DecisionChooseDialogView(Context context) : base(context)
        {
        }

        public DecisionChooseDialogView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DecisionChooseDialogView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DecisionChooseDialogView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DecisionChooseDialogView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Cached here because MeasureAndLayout adds it at the top on every pass.
            ShadowOffset = GetDimensionInt(Resource.Dimension.header_shadow_offset);

            dragView = new View(Context);
            dragView.SetBackgroundResource(Resource.Drawable.drag_view);
            AddView(dragView);

            titleView = new TextView(Context);
            titleView.SetIncludeFontPadding(false);
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 19);
            titleView.SetTextColor(GetColor(Resource.Color.text_black));
            titleView.Text = Context.GetText(Resource.String.file_signature);
            AddView(titleView);

            int buttonStyle = Resource.Style.FilledButtonStyle;
            takeToWorkButton = new Button(new ContextThemeWrapper(Context, buttonStyle), null, buttonStyle)
            {
                TextAlignment = TextAlignment.Center
            };
            ViewUtil.SetIconAndText(takeToWorkButton, Resource.Drawable.vector_smallpaint, Context.GetText(Resource.String.take_to_work), GetDimensionInt(Resource.Dimension.decision_dialog_padding));
            // SetOutlineSpotShadowColor exists only from API level 28, so the elevation and
            // accent-coloured shadow are applied only on those versions, and older devices get the
            // plain styled button.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
            {
                takeToWorkButton.Elevation = GetDimension(Resource.Dimension.header_shadow_elevation);
                takeToWorkButton.SetOutlineSpotShadowColor(GetColor(Resource.Color.colorAccent));
            }
            // Null-conditional invoke, so with no subscriber a tap does nothing.
            takeToWorkButton.Click += (a, b) => TakeToWorkClicked?.Invoke(this, EventArgs.Empty);
            AddView(takeToWorkButton);

            mainBodyView = new BodyView(Context);
            // Applied before the body is added, so it starts hidden while isBodyVisible is false.
            UpdateBodyVisibility();
            AddView(mainBodyView);
        }

        public event EventHandler HeaderHeightChanged;
        public event EventHandler TakeToWorkClicked;
        public event EventHandler ApproveCsdrClicked;
        public event EventHandler EditCsdrClicked;
        public event EventHandler AcceptClicked;
        public event EventHandler ExecuteClicked;
        public event EventHandler ForwardCsdrClicked;
        public event EventHandler ApproveResolutionClicked;
        public event EventHandler EditResolutionClicked;
        public event EventHandler ForwardResolutionClicked;
        public event EventHandler CreateOrderClicked;
        public event EventHandler ReturnToInitiatorClicked;
        public event EventHandler ForwardProjectsClicked;
        public event EventHandler EditDocumentClicked;

        /// <summary>
        /// Replaces rather than merges the action list and rebuilds header and body at once; null
        /// or an empty sequence gives the drag handle and title over an empty body.
        /// </summary>
        public void SetActions(IEnumerable<DocumentAction> actions)
        {
            this.actions.Clear();
            if (actions != null)
                this.actions.AddRange(actions);
            Update();
        }

        /// <summary>
        /// Returns early when the state is unchanged, so repeated calls leave the view untouched.
        /// </summary>
        public void SetBodyVisibility(bool isVisible)
        {
            if (isBodyVisible == isVisible)
                return;
            isBodyVisible = isVisible;
            UpdateBodyVisibility();
        }

        /// <summary>
        /// Header children are toggled by IsTakeToWork and the body is cleared or rebuilt from the
        /// list; the body's own visibility is not changed here, only through SetBodyVisibility.
        /// </summary>
        void Update()
        {
            ViewUtil.SetVisibility(dragView, !IsTakeToWork);
            ViewUtil.SetVisibility(titleView, !IsTakeToWork);
            ViewUtil.SetVisibility(takeToWorkButton, IsTakeToWork);
            if (IsTakeToWork)
            {
                // In take-to-work mode no decision buttons remain, even if the list also holds
                // other actions.
                mainBodyView.Clear();
            }
            else
            {
                List<BodySection> bodyContent = GetMainBodyContent();
                mainBodyView.SetContent(bodyContent);
            }
        }

        void UpdateBodyVisibility()
        {
            ViewUtil.SetVisibility(mainBodyView, isBodyVisible);
        }

        #region Bodies

        /// <summary>
        /// Builds up to three sections in fixed order: decisions, actions, then others. A section
        /// with no items is left out, so for actions {Agree, Forward} the result is one section
        /// with two buttons. Order inside a section follows these checks, not the order of the
        /// action list.
        /// </summary>
        List<BodySection> GetMainBodyContent()
        {
            List<BodySection> result = new List<BodySection>();

            List<BodyItem> decisionSection = new List<BodyItem>();
            // Одобрить
            int approveStringRes = Resource.String.approve;
            // Approve wins over ResolutionApprove: with both present only the item raising
            // ApproveCsdrClicked is added. Both cases use the same title.
            if (actions.Contains(DocumentAction.Approve))
            {
                string title = Context.GetText(approveStringRes);
                // Passing false hides the trailing arrow; approve items are the only ones that do
                // this.
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_approve, title, () => ApproveCsdrClicked?.Invoke(this, EventArgs.Empty), false);
                decisionSection.Add(item);
            }
            else if (actions.Contains(DocumentAction.ResolutionApprove))
            {
                string title = Context.GetText(approveStringRes);
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_approve, title, () => ApproveResolutionClicked?.Invoke(this, EventArgs.Empty), false);
                decisionSection.Add(item);
            }

            // На доработку
            int approveWithRevisionStringRes = Resource.String.approve_with_revision;
            // Same precedence rule: ApproveWithRevision hides ResolutionApproveWithRevision, and
            // the chosen one decides between EditCsdrClicked and EditResolutionClicked.
            if (actions.Contains(DocumentAction.ApproveWithRevision))
            {
                string title = Context.GetText(approveWithRevisionStringRes);
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_edit, title, () => EditCsdrClicked?.Invoke(this, EventArgs.Empty));
                decisionSection.Add(item);
            }
            else if (actions.Contains(DocumentAction.ResolutionApproveWithRevision))
            {
                string title = Context.GetText(approveWithRevisionStringRes);
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_edit, title, () => EditResolutionClicked?.Invoke(this, EventArgs.Empty));
                decisionSection.Add(item);
            }

            // This item raises ForwardProjectsClicked, while ResolutionCreate below raises
            // ForwardResolutionClicked.
            if (actions.Contains(DocumentAction.ResolutionForward))
            {
                string title = Context.GetText(Resource.String.forward_to_cm);
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_forward, title, () => ForwardProjectsClicked?.Invoke(this, EventArgs.Empty));
                decisionSection.Add(item);
            }

            if (decisionSection.Any())
            {
                BodySection section = new BodySection(decisionSection);
                result.Add(section);
            }

            // Each action below is checked on its own, so any combination can appear together.
            List<BodyItem> actionSection = new List<BodyItem>();

            // Выполнить
            if (actions.Contains(DocumentAction.ExecutionMarkCreate))
            {
                string title = Context.GetText(Resource.String.to_execute);
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_agree, title, () => ExecuteClicked?.Invoke(this, EventArgs.Empty));
                actionSection.Add(item);
            }

            // Согласовать
            if (actions.Contains(DocumentAction.Agree))
            {
                string title = Context.GetText(Resource.String.agree);
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_agree, title, () => AcceptClicked?.Invoke(this, EventArgs.Empty));
                actionSection.Add(item);
            }

            // Переадресовать
            if (actions.Contains(DocumentAction.Forward))
            {
                string title = Context.GetText(Resource.String.forward_to);
                BodyItem item = CreateBodyItem(Resource.Drawable.ic_forward, title, () => ForwardCsdrClicked?.Invoke(this, EventArgs.Empty));
                actionSection.Add(item);
            }

            // Создать поручение
            if (actions.Contains(DocumentAction.ResolutionCreate))
            {
                string title = Context.GetText(Resource.String.to_create_resolution);
                BodyItem item = CreateBodyItem(Resource.Drawable.vector_resolution, title, () => ForwardResolutionClicked?.Invoke(this, EventArgs.Empty));
                actionSection.Add(item);
            }

            // Вернуть инициатору
            if (actions.Contains(DocumentAction.Refuse))
            {
                string title = Context.GetText(Resource.String.returned_to_the_sender);
                BodyItem item = CreateBodyItem(Resource.Drawable.vector_return_to_initiator, title, () => ReturnToInitiatorClicked?.Invoke(this, EventArgs.Empty));
                actionSection.Add(item);
            }

            if (actionSection.Any())
            {
                BodySection section = new BodySection(actionSection);
                result.Add(section);
            }

            List<BodyItem> otherSection = [];

            // Редактировать проект
            if (actions.Contains(DocumentAction.EditDocument))
            {
                BodyItem item = CreateBodyItem(Resource.Drawable.vector_secondary_edit, "Редактировать", () => EditDocumentClicked?.Invoke(this, EventArgs.Empty));
                otherSection.Add(item);
            }

            // Сформировать приказ
            if (actions.Contains(DocumentAction.CreateOrder))
            {
                string title = Context.GetText(Resource.String.generate_an_order);
                BodyItem item = CreateBodyItem(Resource.Drawable.order, title, () => CreateOrderClicked?.Invoke(this, EventArgs.Empty));
                otherSection.Add(item);
            }

            if (otherSection.Any())
            {
                BodySection section = new BodySection(otherSection);
                result.Add(section);
            }

            return result;
        }

        /// <summary>
        /// Every item shows the right arrow unless the caller passes false.
        /// </summary>
        BodyItem CreateBodyItem(int iconId, string title, Action clickHandler, bool displayArrow = true)
        {
            return new BodyItem
            {
                IconId = iconId,
                Title = title,
                DisplayArrow = displayArrow,
                ClickHandler = clickHandler
            };
        }

        /// <summary>
        /// Plain data handed to BodyView.SetContent; each section becomes one separator followed by
        /// its buttons.
        /// </summary>
        class BodySection
        {
            public BodySection(IEnumerable<BodyItem> items)
            {
                // Copies the items, so later additions to the caller's list do not change the
                // section.
                Items.AddRange(items);
            }

            public List<BodyItem> Items { get; } = new List<BodyItem>();
        }

        class BodyItem
        {
            public int IconId { get; set; }
            public string Title { get; set; }
            public bool DisplayArrow { get; set; }
            public Action ClickHandler { get; set; }
        }

        /// <summary>
        /// Stacks sections vertically at full width and remembers the views it created per section,
        /// so Clear can remove exactly those.
        /// </summary>
        class BodyView : BaseViewGroup
        {
            /// <summary>
            /// Each entry pairs a section's separator with its buttons in display order;
            /// MeasureAndLayout walks this list, not the child list.
            /// </summary>
            readonly List<(View, List<Button>)> buttonSections = new List<(View, List<Button>)>();

            public BodyView(Context context) : base(context)
            {
            }

            /// <summary>
            /// Measure and layout share one height walk, so positions match sizes. Each section
            /// adds padding, separator and padding, then its buttons with spacing only between
            /// them, and one trailing padding closes the body. With padding 8, spacing 4, a 1-pixel
            /// separator and two 40-pixel buttons, the buttons land at 17 and 61 and the height is
            /// 109. No sections gives 0.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                int sectionPadding = GetDimensionInt(Resource.Dimension.decision_dialog_padding_section);
                int sectionSpacing = GetDimensionInt(Resource.Dimension.decision_dialog_item_spacing);

                int w = size.Width;
                int h = 0;
                foreach ((View sectionSeparator, List<Button> buttons) in buttonSections)
                {
                    h += sectionPadding;
                    // The layout branch reads MeasuredHeight left by the measure branch, so a
                    // measure pass must come first for positions to be right; the separator is
                    // measured at full width and a height of 1.
                    if (needLayout)
                        ViewUtil.Layout(sectionSeparator, 0, h);
                    else
                        ViewUtil.Measure(sectionSeparator, w, 1, true, true);
                    h += sectionSeparator.MeasuredHeight + sectionPadding;
                    for (int i = 0; i < buttons.Count; i++)
                    {
                        if (i > 0)
                        {
                            h += sectionSpacing;
                        }
                        Button item = buttons[i];
                        if (needLayout)
                            ViewUtil.Layout(item, 0, h);
                        else
                            ViewUtil.Measure(item, w);
                        h += item.MeasuredHeight;
                    }
                }
                if (buttonSections.Any())
                {
                    h += sectionPadding;
                }
                return new Size(w, h);
            }

            /// <summary>
            /// Clears the previous buttons before building, so calls replace content. Views are
            /// added as they are created, each separator before its section's buttons.
            /// </summary>
            public void SetContent(List<BodySection> sections)
            {
                Clear();
                foreach (BodySection section in sections)
                {
                    View separator = CreateSeparator();
                    List<Button> buttons = new List<Button>();
                    foreach (BodyItem item in section.Items)
                    {
                        buttons.Add(CreateButton(item));
                    }
                    buttonSections.Add((separator, buttons));
                }
            }

            /// <summary>
            /// Removes only the views this body created and listed, then empties the list so the
            /// next MeasureAndLayout sees no sections.
            /// </summary>
            public void Clear()
            {
                foreach ((View sectionSeparator, List<Button> buttons) in buttonSections)
                {
                    RemoveView(sectionSeparator);
                    foreach (Button item in buttons)
                    {
                        RemoveView(item);
                    }
                }
                buttonSections.Clear();
            }

            View CreateSeparator()
            {
                View separator = new View(Context);
                separator.SetBackgroundResource(Resource.Color.divider);
                AddView(separator);
                return separator;
            }

            /// <summary>
            /// Strips the default background, elevation, press animation and minimum sizes, so the
            /// button's size comes only from its text, drawables and padding.
            /// </summary>
            Button CreateButton(BodyItem item)
            {
                Drawable icon = Context.GetDrawable(item.IconId);
                Drawable arrow = item.DisplayArrow ? Context.GetDrawable(Resource.Drawable.arrow_right) : null;
                int verticalPadding = GetDimensionInt(Resource.Dimension.decision_dialog_vertical_padding);
                int arrowSpace = GetDimensionInt(Resource.Dimension.decision_dialog_padding);
                int iconPadding = GetDimensionInt(Resource.Dimension.decision_dialog_icon_padding);

                Button result = new Button(Context)
                {
                    Background = null,
                    Elevation = 0,
                    StateListAnimator = null,

                    Text = item.Title,
                    TextAlignment = TextAlignment.TextStart,
                    Ellipsize = Android.Text.TextUtils.TruncateAt.End,
                    CompoundDrawablePadding = GetDimensionInt(Resource.Dimension.decision_dialog_drawable_padding)
                };
                result.SetMinWidth(0);
                result.SetMinimumWidth(0);
                result.SetMinHeight(0);
                result.SetMinimumHeight(0);
                result.SetSingleLine(false);
                result.SetIncludeFontPadding(false);
                // The end side adds arrowSpace on top of the side padding, which leaves room past
                // the arrow; top and bottom use iconPadding.
                result.SetPadding(verticalPadding, iconPadding, verticalPadding + arrowSpace, iconPadding);
                result.SetAllCaps(false);
                result.SetTypeface(Font.Medium, TypefaceStyle.Normal);
                result.SetTextSize(ComplexUnitType.Dip, 17);
                result.SetTextColor(GetColor(Resource.Color.text_black));
                // Icon goes on the start side and the optional arrow on the end side; a null arrow
                // leaves that side empty.
                result.SetCompoundDrawablesWithIntrinsicBounds(icon, null, arrow, null);
                // Runs the item's handler, which raises the matching event on the outer view.
                result.Click += (a, b) => item.ClickHandler?.Invoke();
                AddView(result);
                return result;
            }
        }

        #endregion

        /// <summary>
        /// Height starts at ShadowOffset. In take-to-work mode the header is padding, button and
        /// padding, with the button inset on both sides; with ShadowOffset 4, padding 16 and a
        /// 48-pixel button, the button sits at 20 and the header is 84. Otherwise the header is the
        /// centred drag handle and title, each framed by its own margins, plus an edge padding that
        /// counts only toward HeaderH. The body follows at h, so in that mode HeaderH reaches edge
        /// padding past the body's top.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int w = size.Width;
            int h = ShadowOffset;

            int headerH;
            if (IsTakeToWork)
            {
                int padding = GetDimensionInt(Resource.Dimension.padding);
                h += padding;
                if (needLayout)
                    ViewUtil.Layout(takeToWorkButton, padding, h);
                else
                    ViewUtil.Measure(takeToWorkButton, w - padding * 2);
                h += takeToWorkButton.MeasuredHeight + padding;
                headerH = h;
            }
            else
            {
                int innerVerticalSpace = GetDimensionInt(Resource.Dimension.drag_view_vertical_margin);
                int titleSpace = GetDimensionInt(Resource.Dimension.drag_view_bottom_padding);

                h += innerVerticalSpace;
                if (needLayout)
                    ViewUtil.Layout(dragView, (w - dragView.MeasuredWidth) / 2, h);
                else
                    ViewUtil.Measure(dragView, GetDimensionInt(Resource.Dimension.drag_view_width), GetDimensionInt(Resource.Dimension.drag_view_height), needMinusBorderWidth: true, ignoreMode: true);
                h += dragView.MeasuredHeight + innerVerticalSpace;

                h += titleSpace;
                if (needLayout)
                    ViewUtil.Layout(titleView, (w - titleView.MeasuredWidth) / 2, h);
                else
                    ViewUtil.Measure(titleView);
                h += titleView.MeasuredHeight + titleSpace;

                headerH = h + GetDimensionInt(Resource.Dimension.decision_dialog_edge_padding);
            }

            if (needLayout)
                ViewUtil.Layout(mainBodyView, (int)mainBodyView.GetX(), h);
            else
                ViewUtil.Measure(mainBodyView, w);
            h += mainBodyView.MeasuredHeight;

            // Fires only in the layout branch and only on change, so repeated passes with the same
            // header height raise no event.
            if (needLayout && HeaderH != headerH)
            {
                HeaderH = headerH;
                HeaderHeightChanged?.Invoke(this, EventArgs.Empty);
            }

            return new Size(w, h);
        }
    }
}
