/*
 * Lists the documents linked to one source document and opens a tapped one in a content-only
 * document view. The source document's id and number and the list title come from Arguments set by
 * NewInstance, while the list itself arrives through SetData. Opened and inaccessible documents
 * are recorded per source document through LinkedDocumentsListHelper, and the adapter is redrawn
 * after each change. A tap on a document with no id or already on the no-access list shows a
 * dialog instead of opening it, and a document that reports no access after opening is recorded
 * and, when still on top, popped and replaced by that dialog.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class LinkedDocumentsFragment : CustomizableFragment
    {
        private LinkedDocumentsAdapter adapter;

        public const string TitleArgKey = "TitleArg";

        public const string DocumentServerIdArgKey = "DocumentServerIdArg";

        public const string DocumentNumberArgKey = "DocumentNumberArg";

        /// <summary>
        /// openedFromDocument must not be null, since its ServerId and Number are read at once.
        /// </summary>
        public static LinkedDocumentsFragment NewInstance(FullDocument openedFromDocument, string title)
        {
            var fragment = new LinkedDocumentsFragment();

            Bundle args = new Bundle();
            args.PutString(TitleArgKey, title);
            args.PutString(DocumentServerIdArgKey, openedFromDocument.ServerId);
            args.PutString(DocumentNumberArgKey, openedFromDocument.Number);

            fragment.Arguments = args;

            return fragment;
        }

        /// <summary>
        /// The list is not stored in Arguments, so a fragment recreated by the system starts with
        /// an empty list.
        /// </summary>
        private List<LinkedDocument> linkedDocuments = new List<LinkedDocument>();

        public LinkedDocumentsFragment() { }

        private string LogTag => $"LinkedDocumentsFragment";

        private string LinkedDocumentsName => Arguments?.GetString(TitleArgKey) ?? string.Empty;

        private string OpenedFromDocumentNumber => Arguments?.GetString(DocumentNumberArgKey) ?? string.Empty;

        private string OpenedFromDocumentServerId => Arguments?.GetString(DocumentServerIdArgKey) ?? string.Empty;

        private MainActivity MainActivity => Activity as MainActivity;

        public override int IconResId => Resource.Drawable.ic_blank_doc_24_24dp;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.documentsAppBarColor;

        /// <summary>
        /// Shows the source document's number after the "№" sign; an empty number gives just the
        /// sign.
        /// </summary>
        public override string Title => "№" + OpenedFromDocumentNumber;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            adapter = new LinkedDocumentsAdapter();

            // The adapter receives the list held at this moment, so SetData has to be called
            // before OnCreate for the rows to appear; a later call only replaces the field.
            adapter.SetData(LinkedDocumentsName, linkedDocuments);
            adapter.SetDocServerId(OpenedFromDocumentServerId);

            adapter.DocumentClicked += HandleDocumentClicked;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // An already built view is returned as is, keeping its recycler view and adapter.
            if (view != null)
                return view;

            view = inflater.Inflate(Resource.Layout.linkedDocuments, container, false);

            RecyclerView recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.SetAdapter(adapter);

            return view;
        }

        public void SetData(List<LinkedDocument> linkedDocuments)
        {
            this.linkedDocuments = linkedDocuments;
        }

        private void ShowNoAccessDialogFragment(LinkedDocument document)
        {
            LogManager.LogTrace(LogTag, $"Show no access to linked document(id = {document.ServerId}) view");

            var dialog = new NoAccessDialogFragment();
            // The registration date is formatted as day.month.year; a missing date passes null.
            dialog.SetDocumentInfo(document.Number, document.RegDate?.ToString("dd.MM.yyyy"));
            MainActivity.ShowDialogFragment(dialog, "NoAccessDialogFragment");
        }

        private void HandleDocumentClicked(object sender, LinkedDocument linkedDocument)
        {
            LinkedDocumentView linkedDocumentView = sender as LinkedDocumentView;

            string documentServerId = linkedDocument.ServerId;

            LogManager.LogTrace(LogTag, $"Linked document(id = {documentServerId}) clicked");

            // A document with no id, or one already recorded as inaccessible from this source
            // document, is not opened; the dialog is shown straight away.
            if (documentServerId == null || LinkedDocumentsListHelper.HasDocOnNoAccessList(linkedDocument.Context, OpenedFromDocumentServerId, documentServerId))
            {
                ShowNoAccessDialogFragment(linkedDocument);
                return;
            }

            // The document is recorded as opened and the whole list redrawn so the adapter can
            // reflect it.
            LinkedDocumentsListHelper.AddOpenedDocumentIfNeeded(linkedDocument.Context, OpenedFromDocumentServerId, documentServerId);
            adapter.NotifyDataSetChanged();

            DocumentItemFragment documentItemFragment = DocumentItemFragment.Builder.Create()
                .SetDocument(documentServerId)
                .SetDocumentContext(linkedDocument.Context)
                .SetIsContentOnlyMode(true)
                .SetSubtitle(linkedDocumentView.LinkedDocumentTypeName)
                .Build();

            documentItemFragment.NoAccessToDocument += (s, e) =>
            {
                LogManager.LogTrace(LogTag, $"No access to linked document(id = {documentServerId})");

                // Recording the document makes later taps on it show the dialog without opening it
                // again.
                LinkedDocumentsListHelper.AddDocumentToNoAccessListIfNeeded(linkedDocument.Context, OpenedFromDocumentServerId, documentServerId);
                adapter.NotifyDataSetChanged();

                // The fragment is popped only while it is still on top; otherwise only the list is
                // updated.
                if (documentItemFragment == MainActivity.GetCurrentFragment())
                {
                    MainActivity.PopFragment(documentItemFragment);
                    ShowNoAccessDialogFragment(linkedDocument);
                }
            };

            MainActivity.AddFragment(documentItemFragment);
        }
    }
}
