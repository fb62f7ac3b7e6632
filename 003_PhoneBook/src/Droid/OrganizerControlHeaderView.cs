/*
 * Draws a collapsible section header: a rounded background with a title on the left and an arrow
 * button on the right. While collapsed, two fainter rounded bars show below it like stacked cards.
 * Initialize builds the child views and applies the starting state. MeasureAndLayout sizes them
 * when needLayout is false and places them from those measured sizes when it is true. Expanded is
 * the only state: a button click flips it and raises StateChanged, while SetState sets it without
 * raising the event, and both go through UpdateState to swap the arrow, the background colour and
 * the bar visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class OrganizerControlHeaderView : BaseViewGroup
    {
        private const int BarCount = 2;

        private View backgroundView;
        private TextView titleView;
        private ImageButton button;

        /// <summary>
        /// Bars ordered front to back: index 0 is the widest and most opaque bar, index 1 is
        /// narrower, fainter and reaches lower.
        /// </summary>
        private readonly List<View> barViews = new List<View>();

        /// <summary>
        /// Reads and writes the TextView created in Initialize, so it works only after Initialize
        /// has run.
        /// </summary>
        public string Title
        {
            get { return titleView.Text; }
            set { titleView.Text = value; }
        }

        public bool Expanded { get; private set; }

        public event EventHandler StateChanged;

        public OrganizerControlHeaderView(Context context)
            : base(context)
        {
        }

        public OrganizerControlHeaderView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public OrganizerControlHeaderView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public OrganizerControlHeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Counting down while inserting at the front adds the narrow bar (i = 1, alpha 0.5 -
            // 0.2 = 0.3) first and the wide bar (i = 0, alpha 0.5) second, so the wide bar draws
            // over the narrow one and barViews is still indexed 0, 1.
            for (int i = BarCount - 1; i >= 0; i--)
            {
                GradientDrawable shape = new GradientDrawable();
                shape.SetColor((int)Color.White);
                shape.SetCornerRadius(ViewUtil.DpToPx(12));

                View view = new View(Context)
                {
                    Alpha = 0.5f - i * 0.2f,
                    Background = shape
                };

                AddView(view);
                barViews.Insert(0, view);
            }

            // Added after the bars so the background draws over them and only their lower edges
            // show.
            backgroundView = new View(Context);
            AddView(backgroundView);

            titleView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.End
            };
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 20);
            titleView.SetTextColor(GetColor(Resource.Color.phone_text, null));
            titleView.SetSingleLine();
            AddView(titleView);

            button = new ImageButton(Context)
            {
                Clickable = false,
                Elevation = GetDimension(Resource.Dimension.actionBar_elevation)
            };
            button.SetBackgroundResource(Resource.Drawable.bg_list_item_elev);
            button.Click += Button_Click;
            AddView(button);

            // Must come after button and backgroundView exist, since it sets the arrow image and
            // replaces the background drawable.
            UpdateState();
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int barHorMargin = DpToPxInt(16);
            int horMargin = DpToPxInt(20);
            int itemsVertMargin = DpToPxInt(12);

            // Height is 24 dp of padding plus the taller of title and button, e.g. a 27 dp title
            // beside a 40 dp button gives 64 dp; it reads measured heights, so the measuring pass
            // recomputes it after the title is measured.
            int GetBackgroundViewHeight() => itemsVertMargin * 2 + new int[] { titleView.MeasuredHeight, button.MeasuredHeight }.Max();

            int barWidthStep = DpToPxInt(12);
            int barHeightStep = DpToPxInt(6);
            int bottomMargin = DpToPxInt(8);

            int width = size.Width;

            int viewY = 0;
            int viewX = width;
            int height = GetBackgroundViewHeight();
            int viewBottomAdd = 0;

            if (!needLayout)
            {
                // Картинка
                int buttonSize = GetDimensionInt(Resource.Dimension.positioningButtonSize);
                ViewUtil.SetMeasuredSize(button, buttonSize, buttonSize);

                // Заголовок
                ViewUtil.Measure(titleView);
                // Keeps the title clear of the button area: it is remeasured only when its natural
                // width exceeds width minus the button size and 44 dp.
                int titleMaxWidth = viewX - barHorMargin - bottomMargin - horMargin - buttonSize;
                if (titleView.MeasuredWidth > titleMaxWidth)
                {
                    ViewUtil.Measure(titleView, titleMaxWidth);
                }

                height = GetBackgroundViewHeight();

                // Главный белый вид
                ViewUtil.SetMeasuredSize(backgroundView, viewX, height);

                // Полосы
                int barHeight = height - DpToPxInt(14);
                // Bars are 14 dp shorter than the background and 24 dp narrower per step: on a 360
                // dp header bar 0 is 336 dp wide and bar 1 is 312 dp. The overhang is 6 dp times
                // (index + 1) of the last visible bar, so it is 12 dp with both bars and 0 when
                // expanded hides them.
                for (int i = 0; i < BarCount; i++)
                {
                    View barView = barViews[i];
                    if (ViewUtil.IsVisible(barView))
                    {
                        int barWidth = viewX - (i + 1) * (barWidthStep * 2);
                        ViewUtil.SetMeasuredSize(barView, barWidth, barHeight);
                        viewBottomAdd = (i + 1) * barHeightStep;
                    }
                }
            }

            // Places children using the measured sizes; this pass leaves viewBottomAdd at 0, so
            // the height it returns covers only the background.
            if (needLayout)
            {
                int x = 0;

                // Главный белый вид
                ViewUtil.Layout(backgroundView, x, viewY);

                // Заголовок
                ViewUtil.Layout(titleView, x + barHorMargin, (height - titleView.MeasuredHeight) / 2);

                // Картинка
                ViewUtil.Layout(button, x + viewX - button.MeasuredWidth - horMargin, (height - button.MeasuredHeight) / 2);

                // Полосы
                for (int i = 0; i < BarCount; i++)
                {
                    View barView = barViews[i];
                    if (ViewUtil.IsVisible(barView))
                    {
                        // Centres the bar under the background and lets its bottom sit 6 dp per
                        // step below the background's bottom edge: 6 dp for bar 0 and 12 dp for
                        // bar 1.
                        int barX = x + (backgroundView.MeasuredWidth - barView.MeasuredWidth) / 2;
                        int barY = backgroundView.Bottom - barView.MeasuredHeight + (i + 1) * barHeightStep;
                        ViewUtil.Layout(barView, barX, barY);
                    }
                }
            }

            viewY += height + viewBottomAdd;

            return new Size(width, viewY);
        }

        /// <summary>
        /// Sets the state from outside without raising StateChanged.
        /// </summary>
        public void SetState(bool expanded)
        {
            Expanded = expanded;
            UpdateState();
        }

        private void UpdateState()
        {
            int resId = Expanded ? Resource.Drawable.ic_arrow_up : Resource.Drawable.ic_arrow_down;
            button.SetImageResource(resId);

            UpdateBackground();
        }

        private void UpdateBackground()
        {
            // Builds a new drawable each time: the light organizer colour while expanded and white
            // while collapsed, with the same 12 dp corners as the bars.
            GradientDrawable shape = new GradientDrawable();
            shape.SetColor((int)(Expanded ? GetColor(Resource.Color.organizer_color_light, null) : Color.White));
            shape.SetCornerRadius(ViewUtil.DpToPx(12));
            backgroundView.Background = shape;

            barViews.ForEach(x => ViewUtil.SetVisibility(x, !Expanded));
        }

        /// <summary>
        /// Toggles first and raises StateChanged after, so handlers see the new Expanded value.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            Expanded = !Expanded;
            UpdateState();

            StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
