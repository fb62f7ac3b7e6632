/*
 * Row holder that places one TagsUIField into the base class's vertical content layout and exposes
 * it for binding.
 */
using Android.Content;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public class ListOfDocumentTagViewHolder : BaseViewHolder
	{
		public TagsUIField TagsField { get; private set; }

		public ListOfDocumentTagViewHolder(Context context) : base(context)
		{
			TagsField = new TagsUIField(Context);
			ContentLayout.AddView(TagsField);
		}
	}
}
