/*
 * Backs a list of documents the user can pick several of, for linking: it shows either a single
 * hint row or the loaded documents, never both. The host fills it with SetData, appends pages with
 * AddDocuments, and pages further when LastItemReached fires as the last row is bound. Selection
 * is kept in its own list and matched by ServerId, not by reference, so a document stays marked
 * after the list is reloaded with new instances. Tapping a row toggles it, updates that row
 * directly and raises MultiSelected or MultiDeselected. ShowTip, HideTip,
 * SetMultiSelectedDocuments and DeselectUser do not notify the RecyclerView, so the caller must
 * refresh it.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocCreation.Content.RKD;
using PhoneBook.Droid.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using static PhoneBook.Droid.Modules.DocCreation.Content.SelectLinkedDocsAdapter;
using String = System.String;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class SelectLinkedDocsAdapter : RecyclerView.Adapter
    {
        #region Constants, fields

        /// <summary>
        /// Selected documents, compared by ServerId; this list can hold documents that are not in
        /// the current page of data.
        /// </summary>
        private readonly List<Document> multiSelectedDocuments = new List<Document>();
        private readonly List<Document> data = new List<Document>();
        /// <summary>
        /// Starts true, so a new adapter shows only the hint row until HideTip is called.
        /// </summary>
        bool isTipVisible = true;

        #endregion

        #region Events

        public event EventHandler<Document> MultiSelected;
        public event EventHandler<Document> MultiDeselected;
        public event EventHandler LastItemReached;

        #endregion

        #region Constructor

        public SelectLinkedDocsAdapter()
        {
        }

        #endregion

        #region Properties

        public override int ItemCount
        {
            get
            {
                // While the hint is shown the list is exactly one row, whatever data holds.
                if (isTipVisible)
                    return 1;
                return data.Count;
            }
        }

        #endregion

        #region Private methods

        enum ItemViewType
        {
            Tip, Document
        }

        /// <summary>
        /// The type depends only on the hint flag, not on position, so every row in a given state
        /// has the same type.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (isTipVisible)
                return (int)ItemViewType.Tip;
            return (int)ItemViewType.Document;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = parent.Context;

            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Tip:
                    var textView = new TextView(context)
                    {
                        Text = "Поиск выполняется по всем доступным\nвам документам, зарегистрированным\nза последние 2 года",
                        TextAlignment = TextAlignment.Center,
                        LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                    };
                    textView.SetTypeface(Font.Regular, Android.Graphics.TypefaceStyle.Normal);
                    textView.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                    textView.SetTextColor(ViewUtil.GetColor(Resource.Color.textSecondaryColor));
                    textView.SetPaddingVertical(ViewUtil.DpToPxInt(30));
                    return new BaseViewHolder(textView);
                case ItemViewType.Document:
                    var itemView = new SelectableLinkedDocumentView(context);
                    itemView.Click += ItemView_Click;
                    var holder = new BaseViewHolder<SelectableLinkedDocumentView>(itemView);
                    return holder;
            }
            throw new NotSupportedException();
		}

        /// <summary>
        /// The hint row needs no binding because its text is fixed when it is created.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewType = GetItemViewType(position);

            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Document:
                    var document = data[position];
                    var viewHolder = holder as BaseViewHolder<SelectableLinkedDocumentView>;
                    var itemView = viewHolder.ItemView;
                    itemView.SetData(document);
                    // Matching by ServerId keeps a row marked even when the stored selected
                    // instance is a different object from the one in data.
                    var isMultiSelected = multiSelectedDocuments.Any(x => x.ServerId == document.ServerId);
                    itemView.SetMultiSelected(isMultiSelected);

                    // Check if last item is reached
                    if (position == ItemCount - 1)
                        LastItemReached?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// A null list clears the data and leaves an empty list.
        /// </summary>
        public void SetData(List<Document> documents)
        {
            this.data.Clear();
            if (documents != null)
                this.data.AddRange(documents);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// newDocuments must not be null, because its Count is read. Only the appended range is
        /// announced, starting at the previous count, so rows already shown are not rebound.
        /// </summary>
        public void AddDocuments(List<Document> newDocuments)
        {
            var oldCount = ItemCount;
            data.AddRange(newDocuments);
            NotifyItemRangeInserted(oldCount, newDocuments.Count);
        }

        public List<Document> GetMultiSelectedDocuments()
        {
            // Returns a copy, so callers cannot change the adapter's selection through it.
            return new List<Document>(multiSelectedDocuments);
        }

        public void SetMultiSelectedDocuments(List<Document> users)
        {
            multiSelectedDocuments.Clear();
            multiSelectedDocuments.AddRange(users);
        }

        public void DeselectUser(String identifier)
        {
            var document = multiSelectedDocuments.FirstOrDefault(x => x.ServerId == identifier);
            if (document != null)
                multiSelectedDocuments.Remove(document);
        }

        public void ShowTip()
        {
            isTipVisible = true;
        }
        
        public void HideTip()
        {
            isTipVisible = false;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Toggles the tapped document. On deselection the event carries the stored instance, which
        /// may differ from the row's own document object.
        /// </summary>
        void ItemView_Click(object sender, EventArgs e)
        {
            var itemView = sender as SelectableLinkedDocumentView;
            var document = itemView.Document;
            var selectedDocument = multiSelectedDocuments.FirstOrDefault(x => x.ServerId == document.ServerId);
            if (selectedDocument != null)
            {
                multiSelectedDocuments.Remove(selectedDocument);
                itemView.SetMultiSelected(false);
                MultiDeselected?.Invoke(this, selectedDocument);
            }
            else
            {
                multiSelectedDocuments.Add(document);
                itemView.SetMultiSelected(true);
                MultiSelected?.Invoke(this, document);
            }
        }

        #endregion
    }
}
