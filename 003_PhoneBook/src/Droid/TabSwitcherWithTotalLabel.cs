using Android.Content;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// The tab switcher of one document's orders: a label under the tabs gives the total number
    /// of orders of the selected tab.
    /// </summary>
    public class TabSwitcherWithTotalLabel : TabSwitcher
    {
        private readonly TextView totalLabel;
        private int leftTabTotal;
        private int rightTabTotal;

        public TabSwitcherWithTotalLabel(Context context) : base(context)
        {
            totalLabel = new TextView(context);
            AddView(totalLabel);
            UpdateTotalLabel();
        }

        public void SetTotal(int leftTabTotal, int rightTabTotal)
        {
            this.leftTabTotal = leftTabTotal;
            this.rightTabTotal = rightTabTotal;
            UpdateTotalLabel();
        }

        protected override void UpdateSelection()
        {
            base.UpdateSelection();
            UpdateTotalLabel();
        }

        private void UpdateTotalLabel()
        {
            var total = IsLeftTabSelected ? leftTabTotal : rightTabTotal;
            totalLabel.Text = $"{Context.GetText(Resource.String.Statistics_Total)}: {total}";
        }
    }
}
