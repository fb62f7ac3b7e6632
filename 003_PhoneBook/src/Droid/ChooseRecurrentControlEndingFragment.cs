/*
 * Lets the user pick how a recurrent control ends; each option shows only its description
 * attribute as the title, and the list has no empty-state text.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;

namespace PhoneBook.Droid
{
	public class ChooseRecurrentControlEndingFragment : BaseChooseItemFragment<RecurrentControlEndingType>
	{
		#region - Properties -

		public override string HeaderText => "Количество периодов";

		protected override string EmptyText => null;

		# endregion

		#region - Methods -

		protected override void SetData(ChooseItemView view, RecurrentControlEndingType item)
		{
			view.SetTitle(GetTitle(item));
			view.SetTextVisibility(false);
		}

		private string GetTitle(RecurrentControlEndingType item)
		{
			return item.DescriptionAttr();
		}

		# endregion

	}
}
