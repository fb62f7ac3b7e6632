/*
 * Row holder that places one CheckBoxUIField into the base class's vertical content layout and
 * exposes it for binding.
 */
using Android.Content;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public class CheckBoxViewHolder : BaseViewHolder
	{
		public CheckBoxUIField CheckBoxField { get; private set; }

		public CheckBoxViewHolder(Context context) : base(context)
		{
			CheckBoxField = new CheckBoxUIField(Context);
			ContentLayout.AddView(CheckBoxField);
		}
	}
}
