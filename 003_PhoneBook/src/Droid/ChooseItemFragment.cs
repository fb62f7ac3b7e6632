using System;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The choice of one of a list of items, each shown by its name: an enum value by its
	/// description, a reference by its name.
	/// </summary>
	public class ChooseItemFragment<ModelT> : BaseChooseItemFragment<ModelT>
	{
		private readonly string headerText;
		private readonly string emptyText;

		public ChooseItemFragment(string headerText, string emptyText = null)
		{
			this.headerText = headerText;
			this.emptyText = emptyText;
		}

		public override string HeaderText => headerText;

		protected override string EmptyText => emptyText;

		protected override void SetData(ChooseItemView view, ModelT item)
		{
			view.SetTitle(item switch
			{
				Enum value => value.DescriptionAttr(),
				Reference reference => reference.Name,
				_ => item?.ToString()
			});
			view.SetTextVisibility(false);
		}
	}
}
