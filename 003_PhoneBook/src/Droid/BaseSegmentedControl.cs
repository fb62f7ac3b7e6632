/*
 * Draws a two-option switch from a rounded background frame, a hover view that marks the chosen
 * side, and two buttons that a subclass supplies through GetSegment. The single flag
 * isLeftSelected drives the rest: UpdateStatic recolors and re-elevates the buttons from it,
 * OnLayout places the hover view under the chosen button, and Update slides the hover view across
 * when the flag changes. Construction runs Initialize and then UpdateStatic, so the buttons exist
 * before they are styled. Button clicks go through SetSelectedSegment and raise ValueChanged,
 * while the public overload changes the selection silently.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Android.Views.Animations;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Java.Lang;
using System;
using Exception = System.Exception;
using Math = System.Math;
using View = Android.Views.View;

namespace PhoneBook.Droid
{
    public abstract class BaseSegmentedControl : ViewGroup
    {
        /// <summary>
        /// Elevations stack the layers in order: the unselected button (0.01) sits under the hover
        /// view (0.03), which sits under the selected button (0.04), so the chosen button is drawn
        /// above the highlight.
        /// </summary>
        protected const float UnselectedSegmentElevation = 0.01f;
        protected const float HoverElevation = 0.03f;
        protected const float SelectedSegmentElevation = 0.04f;

        /// <summary>
        /// Starts true, so a freshly built control shows the left segment as chosen; index 0 maps
        /// to true and any other index maps to false.
        /// </summary>
        bool isLeftSelected = true;
        string leftTitle;
        string rightTitle;
        Drawable leftIcon;
        Drawable rightIcon;

        public event EventHandler<int> ValueChanged;

        #region Constructors

        public BaseSegmentedControl(Context context)
            : base(context)
        {
            Init();
        }

        public BaseSegmentedControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        public BaseSegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public BaseSegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        public BaseSegmentedControl(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Init();
        }

        /// <summary>
        /// Every constructor ends here. Initialize must run first because UpdateStatic reads
        /// LeftSegment and RightSegment. Both calls run from the base constructor, so subclass
        /// overrides of Initialize, GetSegment and the resource properties execute before the
        /// subclass's own constructor body.
        /// </summary>
        void Init()
        {
            Initialize();
            UpdateStatic();
        }

        #endregion

        #region Protected properties

        protected FrameLayout BackgroundLayout { get; private set; }

        protected Button LeftSegment { get; private set; }
        protected Button RightSegment { get; private set; }
        protected View HoverView { get; private set; }

        /// <summary>
        /// Background drawables for the outer frame and for the hover view; they are read once, in
        /// Initialize.
        /// </summary>
        protected abstract int BackgroundResId { get; }
        protected abstract int HoverBackgroundResId { get; }

        /// <summary>
        /// Called twice by Initialize, once per side, and must return a new Button each time
        /// because each result is added as a separate child.
        /// </summary>
        protected abstract Button GetSegment();

        /// <summary>
        /// Spacing hooks in pixels: TopOffset is empty space above the frame, HorizontalPadding is
        /// space on each side of it, and SegmentOffset is the inset of the buttons inside the
        /// frame.
        /// </summary>
        protected virtual int TopOffset => 0;
        protected virtual int HorizontalPadding => 0;
        protected virtual int SegmentOffset => 0;

        /// <summary>
        /// When set, the width fixes the control's total width and the height fixes both buttons;
        /// when null, the width comes from the measure spec and the height from the taller button.
        /// </summary>
        protected virtual int? SegmentCustomWidth => null;
        protected virtual int? SegmentCustomHeight => null;

        #endregion

        #region Overriden

        /// <summary>
        /// Example with SegmentCustomWidth 100, SegmentOffset 4 and HorizontalPadding 8:
        /// desiredWidth = 200 + 8 + 16 = 224, containerWidth = 224 - 16 = 208, segmentWidth = 104 -
        /// 4 = 100. Height is TopOffset + SegmentOffset + segmentHeight + SegmentOffset.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Without a custom width, GetDefaultSize with 0 returns the spec size for exact or
            // at-most specs and 0 for an unspecified one.
            var desiredWidth = SegmentCustomWidth.HasValue
                ? SegmentCustomWidth.Value * 2 + SegmentOffset * 2 + HorizontalPadding * 2
                : GetDefaultSize(0, widthMeasureSpec);

            var desiredHeight = 0;

            desiredHeight += TopOffset;

            var containerWidth = desiredWidth - HorizontalPadding * 2;
            // Each button gets half the container minus one SegmentOffset, so the two buttons
            // together leave SegmentOffset free on each outer side of the frame.
            var segmentWidth = containerWidth / 2 - SegmentOffset;

            desiredHeight += SegmentOffset;

            int segmentHeight;
            if (SegmentCustomHeight.HasValue)
            {
                segmentHeight = SegmentCustomHeight.Value;

                ViewUtil.Measure(LeftSegment, segmentWidth, segmentHeight);
                ViewUtil.Measure(RightSegment, segmentWidth, segmentHeight);
            }
            else
            {
                ViewUtil.Measure(LeftSegment, segmentWidth);
                ViewUtil.Measure(RightSegment, segmentWidth);

                // Both buttons are first measured at free height; the shorter one is then measured
                // again at the taller height, so both end up the same size.
                segmentHeight = Math.Max(LeftSegment.MeasuredHeight, RightSegment.MeasuredHeight);

                if (LeftSegment.MeasuredHeight != segmentHeight)
                {
                    ViewUtil.Measure(LeftSegment, segmentWidth, segmentHeight);
                }

                if (RightSegment.MeasuredHeight != segmentHeight)
                {
                    ViewUtil.Measure(RightSegment, segmentWidth, segmentHeight);
                }
            }

            desiredHeight += segmentHeight;

            desiredHeight += SegmentOffset;

            // The frame covers everything except TopOffset, so its height is segmentHeight plus
            // SegmentOffset above and below.
            ViewUtil.Measure(BackgroundLayout, containerWidth, desiredHeight - TopOffset);

            // The hover view gets exactly one button's size so it can sit behind either of them.
            ViewUtil.Measure(HoverView, segmentWidth, segmentHeight);

            SetMeasuredDimension(desiredWidth, desiredHeight);
        }

        /// <summary>
        /// No gap is left between the buttons: the right one starts where the left one's measured
        /// width ends.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            ViewUtil.Layout(BackgroundLayout, HorizontalPadding, TopOffset);

            // Sits under the left button when it is selected; otherwise it is shifted right by the
            // left button's width, which lines it up with the right button.
            ViewUtil.Layout(HoverView,
                HorizontalPadding + SegmentOffset + (isLeftSelected ? 0 : LeftSegment.MeasuredWidth),
                TopOffset + SegmentOffset);

            ViewUtil.Layout(LeftSegment,
                HorizontalPadding + SegmentOffset,
                TopOffset + SegmentOffset);

            ViewUtil.Layout(RightSegment,
                HorizontalPadding + SegmentOffset + LeftSegment.MeasuredWidth,
                TopOffset + SegmentOffset);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Stores the titles and icons and restyles both buttons at once; no new layout pass is
        /// requested here.
        /// </summary>
        public void SetAttrs(string leftTitle, string rightTitle, Drawable leftIcon, Drawable rightIcon)
        {
            this.leftTitle = leftTitle;
            this.rightTitle = rightTitle;
            this.leftIcon = leftIcon;
            this.rightIcon = rightIcon;

            this.UpdateStatic();
        }

        /// <summary>
        /// 0 for the left segment, 1 for the right.
        /// </summary>
        public int SelectedSegment
        {
            get
            {
                return isLeftSelected ? 0 : 1;
            }
        }

        public View SelectedSegmentView
        {
            get
            {
                return isLeftSelected ? LeftSegment : RightSegment;
            }
        }

        /// <summary>
        /// Changes the selection without raising ValueChanged; only button clicks pass withEvent as
        /// true.
        /// </summary>
        public void SetSelectedSegment(int selectedSegmentIndex, bool animate)
        {
            SetSelectedSegment(selectedSegmentIndex, animate, false);
        }

        #endregion

        #region Virtual methods

        /// <summary>
        /// Children are added as frame, hover view, left button, right button, but the elevations
        /// decide what draws on top.
        /// </summary>
        protected virtual void Initialize()
        {
            BackgroundLayout = new FrameLayout(Context);
            BackgroundLayout.SetBackgroundResource(this.BackgroundResId);
            AddView(BackgroundLayout);

            HoverView = new View(Context)
            {
                Elevation = HoverElevation,
            };
            HoverView.SetBackgroundResource(this.HoverBackgroundResId);
            AddView(HoverView);

            LeftSegment = GetSegment();
            // Clicks take the animated, event-raising path.
            LeftSegment.Click += (a, b) =>
            {
                this.SetSelectedSegment(0, true, true);
            };
            AddView(LeftSegment);

            RightSegment = GetSegment();
            RightSegment.Click += (a, b) =>
            {
                this.SetSelectedSegment(1, true, true);
            };
            AddView(RightSegment);
        }

        protected virtual void UpdateStatic()
        {
            // Mutate gives the drawable its own state before the color filter is applied, so other
            // drawables from the same resource keep their color. A null icon is passed through
            // untouched.
            Drawable SetTintColor(Drawable icon, int colorId)
            {
                if (icon is not null) icon.Mutate()?.SetColorFilter(GetColor(colorId), PorterDuff.Mode.SrcIn);

                return icon;
            }

            var iconOffset = GetDimensionInt(Resource.Dimension.icon_offset);

            // Each call picks the chosen button and the other one afresh from isLeftSelected, so
            // after a switch the same icons are recolored: white on the chosen side and dark on
            // the other.
            var selectedSegment = isLeftSelected ? LeftSegment : RightSegment;
            var segmentIconDrawable = isLeftSelected ? leftIcon : rightIcon;
            var segmentTitle = isLeftSelected ? leftTitle : rightTitle;

            var otherSegment = isLeftSelected ? RightSegment : LeftSegment;
            var otherSegmentIconDrawable = isLeftSelected ? rightIcon : leftIcon;
            var otherSegmentTitle = isLeftSelected ? rightTitle : leftTitle;

            SetTintColor(segmentIconDrawable, Resource.Color.colorWhite);
            SetTintColor(otherSegmentIconDrawable, Resource.Color.colorDark);

            selectedSegment.SetTextColor(GetColor(Resource.Color.colorWhite));
            selectedSegment.SetIconAndText(segmentIconDrawable, segmentTitle, iconOffset);
            selectedSegment.Elevation = SelectedSegmentElevation;

            otherSegment.SetTextColor(GetColor(Resource.Color.colorDark));
            otherSegment.SetIconAndText(otherSegmentIconDrawable, otherSegmentTitle, iconOffset);
            otherSegment.Elevation = UnselectedSegmentElevation;
        }

        /// <summary>
        /// Any index other than 0 selects the right segment.
        /// </summary>
        protected void SetSelectedSegment(int selectedSegmentIndex, bool animate, bool withEvent)
        {
            var newIsLeftSelected = selectedSegmentIndex == 0;

            // Reselecting the current side does nothing: no restyle, no animation and no
            // ValueChanged.
            if (isLeftSelected == newIsLeftSelected)
            {
                return;
            }

            isLeftSelected = newIsLeftSelected;
            Update(animate);

            if (withEvent)
            {
                // Raised after the restyle and after the hover animation has been started, and it
                // carries the requested index.
                ValueChanged?.Invoke(this, selectedSegmentIndex);
            }
        }

        #endregion

        #region Private methods

        protected Android.Graphics.Color GetColor(int colorId)
        {
            return new Android.Graphics.Color(ContextCompat.GetColor(Context, colorId));
        }

        protected float GetDimension(int id)
        {
            return Context.Resources.GetDimension(id);
        }

        protected int GetDimensionInt(int id)
        {
            return Context.Resources.GetDimensionInt(id);
        }

        /// <summary>
        /// Restyles first, so the colors follow the new selection even when the hover view cannot
        /// be moved yet.
        /// </summary>
        void Update(bool animate)
        {
            this.UpdateStatic();

            // A zero width means no layout pass has run yet; the next OnLayout places the hover
            // view from isLeftSelected, so nothing is lost by returning.
            if (Right - Left <= 0)
            {
                // View is not yet visible
                return;
            }

            var hoverTopOffset = TopOffset + SegmentOffset;

            // The start is the side that was just left, because isLeftSelected already holds the
            // new value. With HorizontalPadding 8, SegmentOffset 4 and a left width of 100, moving
            // to the left runs from 112 to 12.
            var startHoverLeftOffset = HorizontalPadding + SegmentOffset + (!isLeftSelected ? 0 : LeftSegment.MeasuredWidth);
            var endHoverLeftOffset = HorizontalPadding + SegmentOffset + (isLeftSelected ? 0 : LeftSegment.MeasuredWidth);

            if (animate)
            {
                var segmentAnimation = new TranslateXAnimation(HoverView, startHoverLeftOffset, endHoverLeftOffset)
                {
                    Duration = 200,
                };

                // The animation moves the view with SetX, which changes TranslationX. At the end
                // the translation is cleared and the view is laid out at the end position, so its
                // real bounds match what was drawn.
                segmentAnimation.AnimationEnd += (a, b) =>
                {
                    HoverView.TranslationX = 0;
                    ViewUtil.Layout(HoverView, endHoverLeftOffset, hoverTopOffset);
                };

                HoverView.StartAnimation(segmentAnimation);
            }
            else
            {
                ViewUtil.Layout(HoverView, endHoverLeftOffset, hoverTopOffset);
            }
        }

        /// <summary>
        /// Moves a view horizontally by setting its X on every frame, linearly between two
        /// positions given in parent coordinates.
        /// </summary>
        class TranslateXAnimation : Animation
        {
            private readonly View viewToTransform;
            private readonly int startPosition;
            private readonly int endPosition;

            public TranslateXAnimation(View viewToTransform, int startPosition, int endPosition)
            {
                this.viewToTransform = viewToTransform;
                this.startPosition = startPosition;
                this.endPosition = endPosition;
            }
            protected override void ApplyTransformation(float interpolatedTime, Transformation t)
            {

                int getCurrentDimension(int oldDimen, int newDimen, float a)
                {
                    // Example: going from 112 to 12 at interpolatedTime 0.5 gives 112 + (-100 ×
                    // 0.5) = 62; the cast truncates toward zero.
                    return (int)(oldDimen + ((newDimen - oldDimen) * a));
                }

                viewToTransform.SetX(getCurrentDimension(startPosition, endPosition, interpolatedTime));
            }
        }

        #endregion
    }
}
