/*
 * Row holder that creates one AddPersonView in the base class's content layout and exposes it for
 * binding.
 */
using Android.Content;
using Utility.Scalable;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
    public class AddPersonViewHolder: BaseViewHolder
    {
        public AddPersonView AddPersonView { get; }

        public AddPersonViewHolder(Context context): base (context)
        {
            AddPersonView = new AddPersonView(Context);
            ContentLayout.AddView(AddPersonView);
        }
    }
}
