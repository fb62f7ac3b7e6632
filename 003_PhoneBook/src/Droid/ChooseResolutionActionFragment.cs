/*
 * Lists the actions for a linked order by name only, hiding each row's text line and showing its
 * own message when there are no actions.
 */
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	public class ChooseResolutionActionFragment : BaseChooseItemFragment<ResolutionActionReference>
	{
		public override string HeaderText => "Действие в связанном поручении";

		protected override string EmptyText => "Нет действий для выбора";

		protected override void SetData(ChooseItemView view, ResolutionActionReference item)
		{
			view.SetTitle(item.Name);
			view.SetTextVisibility(false);
		}
	}
}
