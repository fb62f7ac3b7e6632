using System;

namespace PhoneBook.Droid
{
    public abstract partial class MakeDecisionFragment<ContentViewT, DecisionT>
    {
        /// <summary>
        /// The header's close button drops the decision: the dialog is dismissed without an action.
        /// </summary>
        private void HeaderView_CloseClicked(object sender, EventArgs e)
        {
            Dismiss();
        }
    }
}
