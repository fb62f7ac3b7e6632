/*
 * A tab switcher whose tabs are clock-style views filled from order statistics. The left tab shows
 * the WhenExecutor figures and the right tab the WhenAuthor figures, each as in-work, expired and
 * completed counters plus an overall number.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class TabClockSwitcher : TabSwitcher
    {
        public TabClockSwitcher(Context context) : base(context)
        {
        }

        public TabClockSwitcher(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TabClockSwitcher(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public TabClockSwitcher(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public TabClockSwitcher(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override TabView CreateTabView()
        {
            // SetStats casts LeftTab and RightTab to TabClockView, so it relies on the tabs
            // created here being that type.
            return new TabClockView(Context);
        }

        /// <summary>
        /// A null stats or a null WhenExecutor leaves both tabs unchanged; a null WhenAuthor leaves
        /// the right tab unchanged.
        /// </summary>
        public void SetStats(Stats stats)
        {
            if (stats is null)
            {
                return;
            }

            var stat = stats.WhenExecutor;

            if (stat is null)
            {
                return;
            }

            var left = LeftTab as TabClockView;
            var right = RightTab as TabClockView;

            // The left tab is updated before WhenAuthor is checked, so a null WhenAuthor still
            // leaves the left tab with fresh values.
            left.SetCounters(stat.InWork, stat.Expired, stat.Completed);
            left.SetNumber(stat.Overall);

            stat = stats.WhenAuthor;

            if (stat is null)
            {
                return;
            }

            right.SetCounters(stat.InWork, stat.Expired, stat.Completed);
            right.SetNumber(stat.Overall);
        }
    }
}
