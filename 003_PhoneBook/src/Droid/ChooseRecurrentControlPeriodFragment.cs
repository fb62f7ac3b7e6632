/*
 * Lets the user pick a recurrent control period; each option shows only its description attribute
 * as the title, with the text line hidden and no empty-state text.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;

namespace PhoneBook.Droid
{
	public class ChooseRecurrentControlPeriodFragment : BaseChooseItemFragment<RecurrentControlPeriodType>
	{
		#region - Properties -

		public override string HeaderText => "Периодичность";

		protected override string EmptyText => null;

		# endregion

		#region - Methods -

		protected override void SetData(ChooseItemView view, RecurrentControlPeriodType item)
		{
			view.SetTitle(GetTitle(item));
			view.SetTextVisibility(false);
		}

		private string GetTitle(RecurrentControlPeriodType item)
		{
			return item.DescriptionAttr();
		}

		# endregion
	}
}
