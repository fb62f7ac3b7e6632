/*
 * Shows one resolution project as a card: a project type label with a control at the top right, an
 * optional '№' ordinal beside the document number, author and on-behalf rows, and one
 * ResolutionOrderView per order. SetData fills texts and visibilities, rebuilds the order views,
 * then applies a ViewType that decides which control appears. Card taps toggle between Checked and
 * Unchecked, the select button moves to Checked, and the options button raises OptionsClicked. The
 * selection paths do nothing while IsEnabled is false. MeasureAndLayout measures with needLayout
 * false and positions with true, stacking rows along a running y.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using View = Android.Views.View;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Вид элемента списка проектов резолюций и поручений.
    /// </summary>
    public class ResolutionProjectItemView : BaseViewGroup, View.IOnClickListener
    {
        /// <summary>
        /// Raised with the current Resolution when the item becomes Checked, either by a card tap
        /// in the Unchecked state or by the select button.
        /// </summary>
        public event EventHandler<Resolution> ItemSelected;
        /// <summary>
        /// Raised when a Checked item is tapped and CanUncheck allows leaving that state.
        /// </summary>
        public event EventHandler<Resolution> ItemUnselected;
        /// <summary>
        /// Raised by the options button; this path does not check IsEnabled.
        /// </summary>
        public event EventHandler<Resolution> OptionsClicked;

        /// <summary>
        /// Set by SetData and passed with each event; it is null until the first SetData.
        /// </summary>
        public Resolution Resolution { get; private set; }

        private const int UncheckedIconResId = Resource.Drawable.mtrl_ic_checkbox_unchecked;
        private const int CheckedIconResId = Resource.Drawable.mtrl_ic_checkbox_checked;

        /// <summary>
        /// Chooses the top-right control: None shows nothing, Checked and Unchecked show the
        /// checkbox icon, WithSelectButton shows the 'Выбрать' button and Options shows the
        /// overflow button. Only Checked and Unchecked react to card taps.
        /// </summary>
        public enum ViewType
        {
            None,
            Checked,
            Unchecked,
            WithSelectButton,
            Options
        }

        /// <summary>
        /// Full opacity when enabled; DisabledAlpha dims the whole card when IsEnabled is false.
        /// </summary>
        const float DefaultAlpha = 1f;
        const float DisabledAlpha = 0.5f;

        private TextView projectTypeView;
        private TextView ordiView;
        private TextView numberView;
        private ImageView checkView;
        private ImageButton optionsButton;
        private Button selectButton;
        private TextView authorTitleView;
        private TextView authorNameView;
        private TextView behalfTitleView;
        private TextView behalfNameView;
        /// <summary>
        /// Last value given to SetViewType, read by OnClick to decide what a tap does.
        /// </summary>
        private ViewType viewType;

        /// <summary>
        /// One view per order of the current Resolution, reused between SetData calls.
        /// </summary>
        private readonly List<ResolutionOrderView> orderViews = new List<ResolutionOrderView>();

        private bool isEnabled = true;
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Returns early when the value is unchanged, so Alpha and the button are not
                // touched again.
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                Alpha = isEnabled ? DefaultAlpha : DisabledAlpha;
                // The select button's colour state lists follow its enabled state, and its click
                // handler also checks IsEnabled.
                selectButton.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// Возможно ли снять выбор с данного элемента. Используется для выбора проекта ОРД.
        /// </summary>
        public bool CanUncheck { get; set; }

        public ResolutionProjectItemView(Context context) : base(context) { }
        public ResolutionProjectItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ResolutionProjectItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ResolutionProjectItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ResolutionProjectItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();
            Alpha = DefaultAlpha;
            // Rounded grey card background built by the colour overload of GetDrawable.
            Background = GetDrawable(GetColor(Resource.Color.backgroundGrey), GetDimension(Resource.Dimension.imageCropSecondaryCornerRadius));
            Elevation = GetDimension(Resource.Dimension.cardElevation);
            // Taps on the card itself are handled by OnClick.
            SetOnClickListener(this);

            projectTypeView = new TextView(Context);
            projectTypeView.SetTextSize(ComplexUnitType.Sp, 15);
            projectTypeView.SetTextColor(GetColor(Resource.Color.projectTypeTextColor));
            AddView(projectTypeView);

            ordiView = new TextView(Context);
            ordiView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            ordiView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.numberSize));
            ordiView.SetTextColor(GetColor(Resource.Color.mainTextColor));
            AddView(ordiView);

            int numberHorizontalPadding = GetDimensionInt(Resource.Dimension.numberHorizontalPadding);
            int numberVerticalPadding = GetDimensionInt(Resource.Dimension.numberVerticalPadding);
            numberView = new TextView(Context);
            numberView.SetIncludeFontPadding(false);
            numberView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            numberView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.numberDiscreteSize));
            numberView.SetTextColor(GetColor(Resource.Color.colorPrimary, 0.8f));
            numberView.SetSingleLine();
            // Keeps long numbers on a single line, replacing the middle with an ellipsis.
            numberView.Ellipsize = TextUtils.TruncateAt.Middle;
            // Rounded chip in the primary colour at 8% opacity behind the number, whose text uses
            // the same colour at 80%.
            numberView.Background = GetDrawable(GetColor(Resource.Color.colorPrimary, 0.08f), GetDimension(Resource.Dimension.numberCornerRadius));
            numberView.SetPadding(numberHorizontalPadding, numberVerticalPadding, numberHorizontalPadding, numberVerticalPadding);
            AddView(numberView);

            checkView = new ImageView(Context);
            checkView.SetImageResource(UncheckedIconResId);
            ViewUtil.SetVisibility(checkView, false);
            AddView(checkView);

            int optionsPadding = GetDimensionInt(Resource.Dimension.standardPadding);
            var outValue = new TypedValue();
            // Resolves the theme's selectable item background so the options button gets standard
            // press feedback.
            Context.Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, outValue, true);
            optionsButton = new ImageButton(Context);
            optionsButton.SetImageResource(Resource.Drawable.ic_more);
            optionsButton.SetBackgroundResource(outValue.ResourceId);
            optionsButton.SetPadding(optionsPadding, optionsPadding, optionsPadding, optionsPadding);
            optionsButton.Click += (_, _) => OptionsClicked?.Invoke(this, Resolution);
            AddView(optionsButton);

            int selectButtonHorizontalPadding = GetDimensionInt(Resource.Dimension.resolutionProjectSelectButtonHorizontalPadding);
            int selectButtonVerticalPadding = GetDimensionInt(Resource.Dimension.resolutionProjectSelectButtonVerticalPadding);
            selectButton = new Button(Context);
            selectButton.Text = "Выбрать";
            // Clears both the TextView and the View minimums so the button sizes to its text and
            // padding rather than a style minimum.
            selectButton.SetMinWidth(0);
            selectButton.SetMinimumWidth(0);
            selectButton.SetMinHeight(0);
            selectButton.SetMinimumHeight(0);
            selectButton.SetIncludeFontPadding(false);
            selectButton.SetAllCaps(false);
            selectButton.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            selectButton.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.resolutionProjectSelectButtonSize));
            selectButton.SetTextColor(GetColorStateList(Resource.Drawable.selectFieldValueColor));
            selectButton.SetPadding(selectButtonHorizontalPadding, selectButtonVerticalPadding, selectButtonHorizontalPadding, selectButtonVerticalPadding);
            selectButton.Background = GetDrawable(GetColorStateList(Resource.Drawable.borderOrange), GetDimension(Resource.Dimension.buttonBorderCornerRadius));
            selectButton.Click += (_, _) =>
            {
                // Ignores presses while disabled; otherwise switches to Checked before raising
                // ItemSelected, so handlers already see the check icon.
                if (!IsEnabled) return;

                SetViewType(ViewType.Checked);
                ItemSelected?.Invoke(this, Resolution);
            };
            AddView(selectButton);

            // Title and name views are added after the buttons; each local helper adds its view to
            // this group.
            authorTitleView = createTitleView("Автор:");
            authorNameView = createNameView();

            behalfTitleView = createTitleView("От имени:");
            behalfNameView = createNameView();

            // Builds a label in the primary colour at 64% opacity.
            TextView createTitleView(string title)
            {
                var textView = new TextView(Context);
                textView.Text = title;
                textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                textView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.authorTitleSize));
                textView.SetTextColor(GetColor(Resource.Color.colorPrimary, 0.64f));
                AddView(textView);
                return textView;
            }

            TextView createNameView()
            {
                var textView = new TextView(Context);
                textView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
                textView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.authorNameSize));
                textView.SetTextColor(GetColor(Resource.Color.mainTextColor));
                AddView(textView);
                return textView;
            }
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            // topPadding is used both above the first row and below the last.
            int topPadding = GetDimensionInt(Resource.Dimension.margin);
            int leftRightPadding = GetDimensionInt(Resource.Dimension.extraSmallPadding);
            // Used as the horizontal gap between a title and its name.
            int authorVerticalPadding = GetDimensionInt(Resource.Dimension.authorInViewPadding);

            var width = size.Width;
            var contentWidth = width - InnerOffsetHorizontal * 2;
            var posY = topPadding;

            var ordiVisible = ViewUtil.IsVisible(ordiView);
            var selectButtonVisible = ViewUtil.IsVisible(selectButton);
            var checkVisible = ViewUtil.IsVisible(checkView);
            var optionsVisible = ViewUtil.IsVisible(optionsButton);

            if (needLayout)
            {
                // Both passes check the three controls in the same priority, and SetViewType shows
                // at most one of them. The control sits at the right edge, centred on the type
                // label: a 40 px label and a 56 px button give y = posY - 8, so the button reaches
                // above the label's top.
                if (checkVisible)
                {
                    ViewUtil.Layout(checkView, width - InnerOffsetHorizontal - checkView.MeasuredWidth, posY + (projectTypeView.MeasuredHeight - checkView.MeasuredHeight) / 2);
                }
                else if (selectButtonVisible)
                {
                    ViewUtil.Layout(selectButton, width - InnerOffsetHorizontal - selectButton.MeasuredWidth, posY + (projectTypeView.MeasuredHeight - selectButton.MeasuredHeight) / 2);
                }
                else if (optionsVisible)
                {
                    ViewUtil.Layout(optionsButton, width - InnerOffsetHorizontal - optionsButton.MeasuredWidth, posY + (projectTypeView.MeasuredHeight - optionsButton.MeasuredHeight) / 2);
                }

                ViewUtil.Layout(projectTypeView, InnerOffsetHorizontal, posY);
            }
            else
            {
                // The label's available width shrinks by the control's width plus a gap.
                var projectTypeViewLeftPadding = 0;
                if (checkVisible)
                {
                    ViewUtil.Measure(checkView);
                    projectTypeViewLeftPadding = checkView.MeasuredWidth + leftRightPadding;
                }
                else if (selectButtonVisible)
                {
                    ViewUtil.Measure(selectButton);
                    projectTypeViewLeftPadding = selectButton.MeasuredWidth + leftRightPadding;
                }
                else if (optionsVisible)
                {
                    ViewUtil.Measure(optionsButton);
                    projectTypeViewLeftPadding = optionsButton.MeasuredWidth + leftRightPadding;
                }

                // Measured at natural width first, then re-measured at the narrower width only
                // when it does not fit, so a short label keeps its own width.
                ViewUtil.Measure(projectTypeView);
                var projectTypeViewContentWidth = contentWidth - projectTypeViewLeftPadding;
                if (projectTypeView.MeasuredWidth > projectTypeViewContentWidth)
                {
                    ViewUtil.Measure(projectTypeView, projectTypeViewContentWidth);
                }
            }

            // Adds a 4 dp gap between the label row and the number row.
            posY += projectTypeView.MeasuredHeight + DpToPxInt(4f);

            if (needLayout)
            {
                var posX = InnerOffsetHorizontal;
                if (ordiVisible)
                {
                    // Centres the ordinal vertically on the number chip.
                    ViewUtil.Layout(ordiView, posX, posY + (numberView.MeasuredHeight - ordiView.MeasuredHeight) / 2);
                    posX += ordiView.MeasuredWidth + leftRightPadding;
                }
                ViewUtil.Layout(numberView, posX, posY);
                posX += numberView.MeasuredWidth + leftRightPadding;
            }
            else
            {
                var numberViewContentWidth = contentWidth;
                if (ordiVisible)
                {
                    ViewUtil.Measure(ordiView);
                    numberViewContentWidth -= ordiView.MeasuredWidth + leftRightPadding;
                }
                // Same fit-then-shrink approach as the label; because the view is single-line, a
                // long number is ellipsized in the middle.
                ViewUtil.Measure(numberView);
                if (numberView.MeasuredWidth > numberViewContentWidth)
                {
                    ViewUtil.Measure(numberView, numberViewContentWidth);
                }
            }

            posY += numberView.MeasuredHeight;

            if (ViewUtil.IsVisible(authorNameView))
            {
                if (needLayout)
                {
                    var posX = InnerOffsetHorizontal;
                    ViewUtil.Layout(authorTitleView, posX, posY);
                    posX += authorTitleView.MeasuredWidth + authorVerticalPadding;
                    ViewUtil.Layout(authorNameView, posX, posY);
                    posX += authorNameView.MeasuredWidth;
                }
                else
                {
                    ViewUtil.Measure(authorTitleView);
                    // The name gets the rest of the row and may grow in height; the row height is
                    // the taller of title and name.
                    ViewUtil.Measure(authorNameView, contentWidth - authorVerticalPadding - authorTitleView.MeasuredWidth, int.MaxValue, true);
                }

                posY += Math.Max(authorTitleView.MeasuredHeight, authorNameView.MeasuredHeight);
            }

            if (ViewUtil.IsVisible(behalfNameView))
            {
                if (needLayout)
                {
                    var posX = InnerOffsetHorizontal;
                    ViewUtil.Layout(behalfTitleView, posX, posY);
                    posX += behalfTitleView.MeasuredWidth + authorVerticalPadding;
                    ViewUtil.Layout(behalfNameView, posX, posY);
                    posX += behalfNameView.MeasuredWidth;
                }
                else
                {
                    ViewUtil.Measure(behalfTitleView);
                    ViewUtil.Measure(behalfNameView, contentWidth - authorVerticalPadding - behalfTitleView.MeasuredWidth, int.MaxValue, true);
                }

                posY += Math.Max(behalfTitleView.MeasuredHeight, behalfNameView.MeasuredHeight);
            }

            for (int i = 0; i < orderViews.Count; i++)
            {
                // A large gap comes before the first order view and an extra-small one before each
                // later view: with three orders the gaps are large, extra-small, extra-small.
                posY += i == 0 ? GetDimensionInt(Resource.Dimension.marginVerticalLarge) : GetDimensionInt(Resource.Dimension.marginVerticalExtraSmall);
                var orderView = orderViews[i];
                // Order views span the full width from x 0 and apply the card's horizontal offset
                // inside themselves.
                orderView.InnerOffsetHorizontal = InnerOffsetHorizontal;

                if (needLayout)
                {
                    ViewUtil.Layout(orderView, 0, posY);
                }
                else
                {
                    ViewUtil.Measure(orderView, width, int.MaxValue, true);
                }

                posY += orderView.MeasuredHeight;
            }

            // Bottom padding equal to the top one.
            posY += topPadding;

            return new Size(width, posY);
        }

        /// <summary>
        /// Заполнение данными элемента.
        /// </summary>
        /// <param name="resolution">Резолюция или поручение, который построено это представление.</param>
        public void SetData(Resolution resolution, int? ordi, ViewType viewType)
        {
            // Every row is filled from resolution, which must be non-null. An empty string hides
            // its row, and each title view copies its name view's visibility.
            Resolution = resolution;
            // Only SP_PROJECT is labelled as a summary-order project; every other type shows the
            // resolution project label.
            projectTypeView.Text = resolution.Type == ResolutionType.SP_PROJECT ? "Проект сводного поручения" : "Проект резолюции";
            // An ordi of 3 shows '№3'; null hides the view.
            ordiView.Text = ordi.HasValue ? $"№{ordi}" : null;
            ViewUtil.SetVisibility(ordiView, !string.IsNullOrEmpty(ordiView.Text));
            numberView.Text = resolution.Number;
            ViewUtil.SetVisibility(numberView, !string.IsNullOrEmpty(numberView.Text));
            authorNameView.Text = resolution.Author?.ShortName ?? string.Empty;
            ViewUtil.SetVisibility(authorNameView, !string.IsNullOrEmpty(authorNameView.Text));
            authorTitleView.Visibility = authorNameView.Visibility;
            var behalf = resolution.BehalfUser?.ShortName ?? string.Empty;
            behalfNameView.Text = behalf;
            ViewUtil.SetVisibility(behalfNameView, !string.IsNullOrEmpty(behalf));
            behalfTitleView.Visibility = behalfNameView.Visibility;

            var orders = resolution.Orders;
            // A null Orders list counts as zero and removes all order views.
            var ordersCount = orders?.Count ?? 0;
            UpdateOrderViews(ordersCount);
            for (int i = 0; i < ordersCount; i++)
            {
                // No description is passed here, so for execution types each order's text panel
                // stays hidden.
                orderViews[i].SetData(resolution.Type, orders[i]);
            }

            // Applied last so the control matches viewType whatever a reused view showed before.
            SetViewType(viewType);
        }

        public void SetViewType(ViewType viewType)
        {
            // Stores the type for OnClick and shows the matching control; any other value leaves
            // visibilities as they were.
            this.viewType = viewType;
            switch (viewType)
            {
                case ViewType.None:
                    ViewUtil.SetVisibility(selectButton, false);
                    ViewUtil.SetVisibility(checkView, false);
                    ViewUtil.SetVisibility(optionsButton, false);
                    break;
                case ViewType.Checked:
                    ViewUtil.SetVisibility(selectButton, false);
                    ViewUtil.SetVisibility(checkView, true);
                    // Swaps the icon in place, since both states share one checkbox view.
                    checkView.SetImageResource(CheckedIconResId);
                    ViewUtil.SetVisibility(optionsButton, false);
                    break;
                case ViewType.Unchecked:
                    ViewUtil.SetVisibility(selectButton, false);
                    ViewUtil.SetVisibility(checkView, true);
                    checkView.SetImageResource(UncheckedIconResId);
                    ViewUtil.SetVisibility(optionsButton, false);
                    break;
                case ViewType.WithSelectButton:
                    ViewUtil.SetVisibility(selectButton, true);
                    ViewUtil.SetVisibility(checkView, false);
                    ViewUtil.SetVisibility(optionsButton, false);
                    break;
                case ViewType.Options:
                    ViewUtil.SetVisibility(selectButton, false);
                    ViewUtil.SetVisibility(checkView, false);
                    ViewUtil.SetVisibility(optionsButton, true);
                    break;
                default:
                    break;
            }
        }

        public void SetNumberViewVisibility(bool isVisible)
        {
            // Overrides the visibility that SetData chose; the next SetData resets it from the
            // number text, so call this afterwards.
            ViewUtil.SetVisibility(numberView, isVisible);
        }

        private Drawable GetDrawable(Color backgroundColor, float cornerRadius)
        {
            // Rounded rectangle filled with a single colour.
            var shape = new GradientDrawable();
            shape.SetColor(backgroundColor);
            shape.SetCornerRadius(cornerRadius);
            return shape;
        }
        private Drawable GetDrawable(Android.Content.Res.ColorStateList backgroundColor, float cornerRadius)
        {
            // The same shape filled with a colour state list, so the fill follows the view's
            // state, such as enabled or pressed.
            var shape = new GradientDrawable();
            shape.SetColor(backgroundColor);
            shape.SetCornerRadius(cornerRadius);
            return shape;
        }

        private void UpdateOrderViews(int count)
        {
            // Resizes orderViews to count while keeping existing views; each new one gets
            // SetStyle(true) before it is added.
            var oldCount = orderViews.Count;
            if (oldCount == count) return;

            if (oldCount < count)
            {
                // Add new order views.
                for (int i = 0; i < count - oldCount; i++)
                {
                    var orderView = new ResolutionOrderView(Context);
                    orderView.SetStyle(true);
                    AddView(orderView);
                    orderViews.Add(orderView);
                }
            }
            else
            {
                // Remove unnecessary order views.
                for (int i = oldCount - 1; i >= count; i--)
                {
                    // Removes from the end backwards: going from 4 to 1 drops indices 3, 2 and 1.
                    var orderView = orderViews[i];
                    RemoveView(orderView);
                    orderViews.Remove(orderView);
                }
            }
        }

        public void OnClick(View v)
        {
            // Card taps are ignored while disabled. Checked turns Unchecked only when CanUncheck
            // is set, Unchecked always turns Checked, and other types do nothing. The icon changes
            // before the event is raised.
            if (!IsEnabled) return;

            switch (viewType)
            {
                case ViewType.Checked:
                    if (CanUncheck)
                    {
                        SetViewType(ViewType.Unchecked);
                        ItemUnselected?.Invoke(this, Resolution);
                    }
                    break;
                case ViewType.Unchecked:
                    {
                        SetViewType(ViewType.Checked);
                        ItemSelected?.Invoke(this, Resolution);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
