/*
 * Row holder that places one DateUIField into the shared vertical content layout and exposes it.
 */
using Android.Content;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public class DateViewHolder : BaseViewHolder
	{
		public DateUIField DateField { get; private set; }

		public DateViewHolder(Context context): base(context)
		{
			DateField = new DateUIField(Context);
			ContentLayout.AddView(DateField);
		}
	}
}
