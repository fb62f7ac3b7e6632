/*
 * A two-option panel lets the user pick approve or redirect, and converts between the adapter's
 * selected index and a ResolutionType in both directions. It overrides hooks of
 * QuickSelectionPanel to add vertical padding and supply its two items. A selection raises
 * DocumentTypeChanged with no payload, so listeners read the choice through
 * GetSelectedDocumentType. The order of items in GetInitialItems must match the indices used in
 * both switch statements.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class DocumentTypeSelectionView : QuickSelectionPanel<DocumentTypeSelectionView.Item>
    {
        public DocumentTypeSelectionView(Context context) : base(context)
        {

        }

        public DocumentTypeSelectionView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            
        }

        public DocumentTypeSelectionView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs
           , defStyleAttr)
        {
            
        }

        public DocumentTypeSelectionView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
           base(context, attrs, defStyleAttr, defStyleRes)
        {
            
        }

        /// <summary>
        /// Constructor used by the Xamarin.Android runtime when it wraps an existing Java instance.
        /// </summary>
        protected DocumentTypeSelectionView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference
            , transfer)
        {
        }

        public event EventHandler DocumentTypeChanged;

        protected override void Initialize()
        {
            base.Initialize();

            ViewUtil.SetPaddingVertical(this, GetDimensionInt(Resource.Dimension.indent_quartile));
        }

        protected override IEnumerable<Item> GetInitialItems()
        {
            // Position 0 maps to APPROVED and position 1 to FORWARD, so reordering these lines
            // changes which type each index means.
            yield return new Item(Context.GetText(Resource.String.title_fragment_document_action_approve));
            yield return new Item(Context.GetText(Resource.String.title_fragment_document_action_redirect));
        }

        protected override void OnItemSelected(Item item)
        {
            // Handlers get EventArgs.Empty and must query the panel for the new value.
            DocumentTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        public ResolutionType GetSelectedDocumentType()
        {
            switch (Adapter.SelectedPosition)
            {
                case 0:
                    return ResolutionType.APPROVED;
                case 1:
                    return ResolutionType.FORWARD;
                // Any index other than 0 or 1 is logged and the method falls through to return
                // UNKNOWN.
                default:
                    LogManager.LogError("DocumentTypeSelectionView", $"Wrong selected position ({Adapter.SelectedPosition})");
                    break;
            }

            return ResolutionType.UNKNOWN;
        }

        public void SetResolutionType(ResolutionType type)
        {
            // Any type other than APPROVED or FORWARD, such as UNKNOWN, leaves the current
            // selection unchanged.
            switch (type)
            {
                case ResolutionType.APPROVED:
                    Adapter.SetSelectedPosition(0);
                    break;
                case ResolutionType.FORWARD:
                    Adapter.SetSelectedPosition(1);
                    break;
            }
        }

        public class Item : QuickSelectionPanel<Item>.IItem
        {
            public Item(string title) : base()
            {
                Title = title;
            }

            public string Title { get; }
        }
    }
}
