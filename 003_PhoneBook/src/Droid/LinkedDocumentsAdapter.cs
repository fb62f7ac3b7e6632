/*
 * RecyclerView adapter listing a title row and then one row per linked document. SetData supplies
 * the title and the list and refreshes the view. SetDocServerId gives the parent document's id,
 * which the bind step uses to check access and earlier openings. Clicks on document rows are
 * passed on through DocumentClicked.
 */
using System;
using System.Collections.Generic;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using PhoneBook.Core.Utility;
using Android.App;
using Android.Util;
using Android.OS;

namespace PhoneBook.Droid
{
	public class LinkedDocumentsAdapter : RecyclerView.Adapter
	{
		private enum ItemViewType
		{
			Title,
			LinkedDocument
		}

		/// <summary>
		/// The single title row takes position 0, so the document at list index i is shown at
		/// position i + 1.
		/// </summary>
		private const int TitleCount = 1;

		private string title;
		private string docServerId;
		private List<LinkedDocument> linkedDocuments;

		public event EventHandler<LinkedDocument> DocumentClicked;

		public LinkedDocumentsAdapter()
		{
		}

		/// <summary>
		/// Example: three linked documents give an ItemCount of 4, made up of the title and three
		/// document rows.
		/// </summary>
		public override int ItemCount => TitleCount + linkedDocuments.Count;

		public override int GetItemViewType(int position)
		{
			if (position >= TitleCount)
				return (int)ItemViewType.LinkedDocument;
			else
				return (int)ItemViewType.Title;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var context = parent.Context;

			switch ((ItemViewType)viewType)
			{
				case ItemViewType.Title:
					var view = LayoutInflater.From(context).Inflate(Resource.Layout.layout_linked_document_title_item, parent, false);
					// The dimensions are read as whole pixel values and the text size is applied
					// in Px units, so no further scaling takes place.
					ViewUtil.SetPaddingVertical(view, GetDimension(Resource.Dimension.linked_doc_item_title_padding_vertical));
					var titleViewHolder = new TitleViewHolder(
						view,
						title,
						GetDimension(Resource.Dimension.font_18),
						ComplexUnitType.Px
					);
					titleViewHolder.SetTextColor(ViewUtil.GetColor(Resource.Color.account_paragraph_title_color));
					return titleViewHolder;
				case ItemViewType.LinkedDocument:
					var linkedDocumentView = new LinkedDocumentView(context);
					// The relay is attached once, when the view is created. A recycled view keeps
					// that single subscription and gets new data only in OnBindViewHolder.
					linkedDocumentView.Clicked += (sender, linkedDocument) => DocumentClicked?.Invoke(sender, linkedDocument);

					return new BaseViewHolder<LinkedDocumentView>(linkedDocumentView);
			}

			// GetItemViewType returns only the two enum values, so this is reached only if some
			// other view type is passed in.
			return null;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var viewType = (ItemViewType)GetItemViewType(position);

			switch (viewType)
			{
				case ItemViewType.Title:
					var titleHolder = holder as TitleViewHolder;
					// The title is set again on bind because the holder may have been created
					// while a different title was in place.
					titleHolder.SetTitle(title);
					break;
				case ItemViewType.LinkedDocument:
					// The 1 subtracted here equals TitleCount.
					var document = linkedDocuments[position - 1];
					var linkedDocView = (holder as BaseViewHolder<LinkedDocumentView>).ItemView;
					linkedDocView.SetData(document);
					linkedDocView.LinkedDocumentTypeName = title;
					// A document with no ServerId is always shown without access. Otherwise access
					// is denied when the helper lists the document as not accessible for the
					// parent docServerId. Because of this, SetDocServerId should be called before
					// the rows are bound.
					linkedDocView.HasAccess = document.ServerId != null && !LinkedDocumentsListHelper.HasDocOnNoAccessList(document.Context, docServerId, document.ServerId);
					linkedDocView.OpenedEarlier = LinkedDocumentsListHelper.HasDocumentOpened(document.Context, docServerId, document.ServerId);
					break;
			}
		}

		public void SetDocServerId(string docServerId)
		{
			this.docServerId = docServerId;
		}

		public void SetData(string title, List<LinkedDocument> linkedDocuments)
		{
			this.title = title;
			this.linkedDocuments = linkedDocuments;
			NotifyDataSetChanged();
		}

		private int GetDimension(int id)
		{
			return Application.Context.Resources.GetDimensionInt(id);
		}
	}
}
