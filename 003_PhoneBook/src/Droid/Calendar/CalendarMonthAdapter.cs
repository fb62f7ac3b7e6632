/*
 * Feeds a ViewPager with month pages over a bounded range of page indices, and each page is a new
 * CalendarMonthView built on demand. Configure sets the range, the index treated as the current
 * month, and whether day numbers show. A page's index minus MiddleItem gives the month offset
 * passed to its view. Instantiated pages are tracked by index so NotifyItemChanged can refresh one
 * in place, and DestroyItem detaches the data source and drops the page's entry.
 */
using AndroidX.Core.View;
using Android.Content;
using Android.Util;
using Android.Views;
using System;
using System.Collections.Generic;
using PhoneBook.Droid.Calendar;

namespace PhoneBook.Droid.Calendar
{
    public class CalendarMonthAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        /// <summary>
        /// Used when Configure gets null bounds, giving a very wide range of pages in both
        /// directions.
        /// </summary>
        private const int minPositionDefault = -100000;
        private const int maxPositionDefault = 100000;

        private readonly ICalendarMonthDataSource dataSource;
        /// <summary>
        /// Holds only the pages the pager currently has instantiated, keyed by page index.
        /// </summary>
        private readonly Dictionary<int, CalendarMonthView> visibleViewDict;

        private int minPosition = minPositionDefault;
        private int maxPosition = maxPositionDefault;
        private int paddingLeft;
        private int paddingTop;
        private int paddingRight;
        private int paddingBottom;
        private int middlePosition;

        public CalendarMonthAdapter(ICalendarMonthDataSource dataSource)
        {
            this.dataSource = dataSource;
            visibleViewDict = new Dictionary<int, CalendarMonthView>();
        }

        public int MinItem { get { return 0; } }
        /// <summary>
        /// Page index of month offset zero, never negative. For example, middlePosition 0 with the
        /// default minimum gives 100000.
        /// </summary>
        public int MiddleItem { get { return Math.Max(0, middlePosition - minPosition); } }
        public int MaxItem { get { return Count - 1; } }
        public bool WithNumbers { get; private set; }

        /// <summary>
        /// Size of the inclusive range: 200001 pages with the defaults, and a single page when
        /// maxPosition is below minPosition.
        /// </summary>
        public override int Count => Math.Max(0, maxPosition - minPosition) + 1;

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        /// <summary>
        /// PositionNone makes the pager discard and recreate every page after NotifyDataSetChanged,
        /// which is how Configure and SetItemPadding reach pages already built.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object @object) => PositionNone;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // Offset relative to MiddleItem: page 100003 with MiddleItem 100000 becomes month
            // offset 3.
            int monthPosition = position - this.MiddleItem;
            var view = new CalendarMonthView(container.Context);
            view.SetDataSource(dataSource);
            view.Configure(monthPosition, WithNumbers);
            view.SetPadding(paddingLeft, paddingTop, paddingRight, paddingBottom);
            container.AddView(view);
            visibleViewDict[position] = view;
            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var monthView = @object as CalendarMonthView;
            // A removed page keeps no link to the data source.
            monthView?.SetDataSource(null);
            var viewObject = @object as View;
            if (viewObject != null)
                container.RemoveView(viewObject);
            visibleViewDict.Remove(position);
        }

        /// <summary>
        /// Null bounds fall back to the defaults. The range and the middle are not checked against
        /// each other.
        /// </summary>
        public void Configure(int? minPosition, int middlePosition, int? maxPosition, bool withNumbers)
        {
            this.minPosition = minPosition ?? minPositionDefault;
            this.middlePosition = middlePosition;
            this.maxPosition = maxPosition ?? maxPositionDefault;
            WithNumbers = withNumbers;
            NotifyDataSetChanged();
        }

        public void SetItemPadding(int left, int top, int right, int bottom)
        {
            paddingLeft = left;
            paddingTop = top;
            paddingRight = right;
            paddingBottom = bottom;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// The month view's minimum width plus this adapter's horizontal item padding.
        /// </summary>
        public int GetItemMinWidth()
        {
            return CalendarMonthView.GetMinWidth(WithNumbers) + paddingLeft + paddingRight;
        }

        public int GetItemMinHeight()
        {
            return CalendarMonthView.GetMinHeight(WithNumbers) + paddingTop + paddingBottom;
        }

        /// <summary>
        /// Pages not currently instantiated are ignored; they read fresh data when they are next
        /// created.
        /// </summary>
        public void NotifyItemChanged(int position)
        {
            if (visibleViewDict.TryGetValue(position, out var view))
                view.Update();
        }
    }
}
