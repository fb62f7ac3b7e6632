/*
 * Row holder that places one LinkedDocsUIField into the base class's vertical content layout and
 * exposes it for binding.
 */
using Android.Content;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public class ListOfDocumentViewHolder : BaseViewHolder
	{
		public LinkedDocsUIField LinkedDocsField { get; private set; }

		public ListOfDocumentViewHolder(Context context): base(context)
		{
			LinkedDocsField = new LinkedDocsUIField(Context);
			ContentLayout.AddView(LinkedDocsField);
		}
	}
}
