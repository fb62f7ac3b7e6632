using Android.OS;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    /// <summary>
    /// The orders given to one document, both tabs, loaded by the document's global id. New
    /// orders are not added here, so the add button is hidden.
    /// </summary>
    public class OrderControlForDocumentFragment : OrderControlFragment
    {
        private const string DocGlobalIdArgKey = "docGlobalIdArg";
        private const string DocNumberArgKey = "docNumberArg";

        public static OrderControlForDocumentFragment NewInstance(string docGlobalId, string docNumber, DocumentContext documentContext)
        {
            var fragment = new OrderControlForDocumentFragment
            {
                Arguments = new Bundle()
            };
            fragment.Arguments.PutString(DocGlobalIdArgKey, docGlobalId);
            fragment.Arguments.PutString(DocNumberArgKey, docNumber);
            fragment.DocumentContext = documentContext;

            return fragment;
        }

        public OrderControlForDocumentFragment()
        {
        }

        public override int IconResId => Resource.Drawable.back_arrow;

        public override bool IsTabBarVisible => false;

        protected override bool IsDocumentMode => true;

        protected override bool IsAddOrderButtonVisible => false;

        protected override string DocGlobalId => Arguments?.GetString(DocGlobalIdArgKey);

        protected override string DocNumber => Arguments?.GetString(DocNumberArgKey);
    }
}
