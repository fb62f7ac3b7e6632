/*
 * Draws one calendar day cell: a background view sized to a fixed title size, with the
 * day-of-month text centered over it. SetData stores the date and the selection flag, sets the
 * text and calls Update, which picks the text color and background drawable from those two values.
 * The static GetPreferredSize lets a parent size cells before any instance exists.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Droid.Calendar;
using System;
using Font = PhoneBook.Droid.Font;

namespace PhoneBook.Droid.Calendar
{
    public class CalendarDayView : BaseViewGroup
    {
        /// <summary>
        /// Set only through SetData; in Update a selected day outranks both weekend coloring and
        /// the today background.
        /// </summary>
        private bool selected;
        private View titleBgView;
        private TextView titleView;

        public CalendarDayView(Context context) : base(context)
        {
        }

        public DateTime Date { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            // Added before the title, so it is drawn underneath the text.
            titleBgView = new View(Context);
            AddView(titleBgView);

            titleView = new TextView(Context) { TextAlignment = Android.Views.TextAlignment.Center };
            titleView.SetTypeface(Font.Regular, Android.Graphics.TypefaceStyle.Normal);
            // The unit is Px, so the value from GetDimension is taken as raw pixels.
            titleView.SetTextSize(Android.Util.ComplexUnitType.Px, GetDimension(Resource.Dimension._10ssp));
            titleView.SetIncludeFontPadding(false);
            AddView(titleView);
        }

        /// <summary>
        /// Called with needLayout false to measure children, then with true to place them. The
        /// returned size never drops below GetTitleSize, so a request smaller than 44dp by 30dp
        /// returns the title size.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            int height = size.Height;

            Size titleSize = CalendarDayView.GetTitleSize();
            if (width < titleSize.Width)
                width = titleSize.Width;

            if (height < titleSize.Height)
                height = titleSize.Height;

            if (needLayout)
            {
                // The background keeps the title size set while measuring and is pinned at the
                // top-left, so it does not stretch in a wider cell.
                ViewUtil.Layout(titleBgView, x: 0, y: 0);
                // Centering uses MeasuredWidth and MeasuredHeight from the measure pass, so that
                // pass must run first.
                ViewUtil.Layout(titleView,
                                x: (width - titleView.MeasuredWidth) / 2,
                                y: (height - titleView.MeasuredHeight) / 2);
            }
            else
            {
                ViewUtil.SetMeasuredSize(titleBgView, titleSize.Width, titleSize.Height);
                ViewUtil.Measure(titleView);
            }

            return new Size(width, height);
        }

        public void SetData(DateTime date, bool selected)
        {
            Date = date;
            this.selected = selected;
            titleView.Text = date.Day.ToString();
            Update();
        }

        public static Size GetPreferredSize()
        {
            return GetTitleSize();
        }

        /// <summary>
        /// Text color: a selected day gets shamrock_green, otherwise Saturday and Sunday get claret
        /// and other days get black_87. Background: the selected drawable, else the today drawable
        /// when the date part equals DateTime.Today, else transparent.
        /// </summary>
        private void Update()
        {
            Android.Graphics.Color titleColor;
            if (selected)
                titleColor = GetColor(Resource.Color.shamrock_green);
            else
            {
                switch (Date.DayOfWeek)
                {
                    case DayOfWeek.Saturday:
                    case DayOfWeek.Sunday:
                        titleColor = GetColor(Resource.Color.claret);
                        break;

                    default:
                        titleColor = GetColor(Resource.Color.black_87);
                        break;
                }
            }
            titleView.SetTextColor(titleColor);

            int titleBgViewRes;
            if (selected)
                titleBgViewRes = Resource.Drawable.bg_calendar_day_selected;
            else if (Date.Date == DateTime.Today)
                titleBgViewRes = Resource.Drawable.bg_calendar_day_today;
            else
                titleBgViewRes = Android.Resource.Color.Transparent;
            titleBgView.SetBackgroundResource(titleBgViewRes);
        }

        /// <summary>
        /// Static and read through the application context, so it works without an instance. The
        /// values are re-read on every call.
        /// </summary>
        private static Size GetTitleSize()
        {
            int w = Application.Context.Resources.GetDimensionInt(Resource.Dimension._44dp);
            int h = Application.Context.Resources.GetDimensionInt(Resource.Dimension._30dp);
            return new Size(w, h);
        }
    }
}
