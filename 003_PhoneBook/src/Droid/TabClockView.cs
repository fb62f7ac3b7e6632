/*
 * Extends the tab with four text lines for its orders: an overall number set by SetNumber and
 * in-work, overdue and completed counts set together by SetCounters; until called, each line stays
 * empty.
 */
using Android.Content;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A tab that also tells how its orders stand: their overall number and how many of them are
    /// in work, overdue and completed.
    /// </summary>
    public class TabClockView : TabView
    {
        private readonly TextView numberView;
        private readonly TextView inWorkView;
        private readonly TextView expiredView;
        private readonly TextView completedView;

        public TabClockView(Context context) : base(context)
        {
            // Added after the base constructor's title row, so the vertical tab stacks them below
            // it in this order: number, in work, overdue, completed.
            numberView = new TextView(context);
            AddView(numberView);
            inWorkView = new TextView(context);
            AddView(inWorkView);
            expiredView = new TextView(context);
            AddView(expiredView);
            completedView = new TextView(context);
            AddView(completedView);
        }

        public void SetNumber(int number)
        {
            numberView.Text = number.ToString();
        }

        public void SetCounters(int inWork, int expired, int completed)
        {
            // Each line reads "label: count", e.g. inWork 3 gives the in-work label, then ": 3".
            inWorkView.Text = $"{Context.GetText(Resource.String.Statistics_InWork)}: {inWork}";
            expiredView.Text = $"{Context.GetText(Resource.String.order_tab_expired)}: {expired}";
            completedView.Text = $"{Context.GetText(Resource.String.order_tab_completed)}: {completed}";
        }
    }
}
