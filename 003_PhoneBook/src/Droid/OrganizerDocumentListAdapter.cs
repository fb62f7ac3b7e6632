/*
 * Backs a RecyclerView that shows one title row followed by a pageable list of documents. After a
 * failed load it shows a single full-height connection-error row in place of everything. Rows map
 * to list indices by subtracting the title row. Binding the last row raises LastDocumentReached so
 * the caller can append the next page through AddDocuments. SetDocuments replaces the content, and
 * ClearAndShowLoadingError switches to the error state until the next SetDocuments.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid
{
	public class OrganizerDocumentListAdapter : RecyclerView.Adapter, IItemMarginAdapter
	{
		enum ViewType
		{
			Title,
			Document,
			Error
		}

		/// <summary>
		/// Rows before the first document; OnBindViewHolder subtracts this to get a list index.
		/// </summary>
		const int itemsCountBeforeDocuments = 1; //title;

		/// <summary>
		/// While true the list is a single Error row and documents is empty.
		/// </summary>
		bool hasError = false;

		readonly List<Document> documents = new List<Document>();

		public override int ItemCount
		{
			get
			{
				if (hasError)
				{
					return 1;
				}

				return itemsCountBeforeDocuments + documents.Count; //add 1 for title
			}
		}

		public event EventHandler<Document> DocumentClicked;
		public event EventHandler LastDocumentReached;

		/// <summary>
		/// The error check comes first, so in that state position 0 is the Error row rather than
		/// the title.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			if (hasError)
			{
				return (int)ViewType.Error;
			}

			if (position == 0)
			{
				return (int)ViewType.Title;
			}

			return (int)ViewType.Document;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var context = parent.Context;

			switch ((ViewType)viewType)
			{
				case ViewType.Title:
					var titleView = new TextView(context)
					{
						Text = "зарегистрированы 30 дней назад",
						TextAlignment = TextAlignment.Center,
						LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
					};
					titleView.SetTextColor(ViewUtil.GetColor(Resource.Color.text_medium));
					ViewUtil.SetPaddingVertical(titleView, 4);

					return new BaseViewHolder(titleView);
				case ViewType.Document:
					var documentView = DocumentItemViewHolder.Create(context, (document) => DocumentClicked?.Invoke(this, document));
					documentView.CanSwipeToPin = false;
					return documentView;
				case ViewType.Error:
					var noDataView = LayoutInflater.From(context).Inflate(Resource.Layout.NoDataView, parent, false);
					noDataView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
					ViewUtil.SetVisibility(noDataView, true);

					var icView = noDataView.FindViewById<ImageView>(Resource.Id.icNoData);
					icView.SetImageResource(Resource.Drawable.no_connection);

					var noConnectionTitleView = noDataView.FindViewById<TextView>(Resource.Id.txtNoDataTitle);
					noConnectionTitleView.Text = context.GetText(Resource.String.some_connection_problem_title);
					TextViewCompat.SetTextAppearance(noConnectionTitleView, Resource.Style.TextAppearance_Medium_16);

					var noConnectionDescView = noDataView.FindViewById<TextView>(Resource.Id.txtNoDataDesc);
					noConnectionDescView.Text = context.GetText(Resource.String.may_be_no_connection_desc);
					ViewUtil.SetVisibility(noConnectionDescView, true);

					return new BaseViewHolder(noDataView);
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Only document rows are bound; the title and error rows are complete when created.
		/// Example: row 3 shows documents[2].
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			if(GetItemViewType(position) == (int)ViewType.Document)
			{
				var index = position - itemsCountBeforeDocuments;
				var document = documents[index];

				(holder as DocumentItemViewHolder).CanShowOrganizerControl = true;
				(holder as DocumentItemViewHolder).SetData(document, false, true, true);

				// The last row raises LastDocumentReached through AndroidUtilities.RunOnUIThread.
				if (position == ItemCount - 1)
				{
					AndroidUtilities.RunOnUIThread(() => LastDocumentReached?.Invoke(this, EventArgs.Empty));
				}
			}
		}

		public void SetDocuments(List<Document> documents)
		{
			hasError = false;
			this.documents.Clear();
			this.documents.AddRange(documents);
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Appends a page; an empty page is ignored and sends no notification.
		/// </summary>
		public void AddDocuments(List<Document> newDocuments)
		{
			if (!newDocuments.Any())
			{
				return;
			}

			// wasEmpty is true when documents were present before adding. oldItemCount and
			// firstInsertedPosition both hold the pre-add count, so the rebind below runs whenever
			// there were documents. Example: 5 documents give 6 rows, so new rows start at 6 and
			// row 5, the old last one, is notified with the "False" payload.
			var wasEmpty = documents.Any();
			var oldItemCount = ItemCount;
			var firstInsertedPosition = ItemCount;
			var insertedSize = newDocuments.Count;

			documents.AddRange(newDocuments);

			NotifyItemRangeInserted(firstInsertedPosition, insertedSize);

			if (wasEmpty && oldItemCount == firstInsertedPosition)
			{
				NotifyItemChanged(firstInsertedPosition - 1, bool.FalseString);
			}
		}

		/// <summary>
		/// Drops all documents and shows only the error row; SetDocuments clears the flag.
		/// </summary>
		public void ClearAndShowLoadingError()
		{
			hasError = true;
			documents.Clear();
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Non-document rows (title, error) get 12dp side margins. The first row gets 12dp on top
		/// and others 8dp, and the last row gets 30dp at the bottom. Document holders then have
		/// each side reduced by their shadow offsets.
		/// </summary>
		public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
		{
			var margins = new Rect();

			if (!(viewHolder is DocumentItemViewHolder))
			{
				margins.Left = margins.Right = ViewUtil.DpToPxInt(12);
			}

			var position = viewHolder.AbsoluteAdapterPosition;
			var isTitleView = position == 0;

			margins.Top = ViewUtil.DpToPxInt(isTitleView ? 12 : 8);
			if (position == ItemCount - 1)
			{
				margins.Bottom = ViewUtil.DpToPxInt(30);
			}

			if (viewHolder is DocumentItemViewHolder shadowedViewHolder)
			{
				var shadowOffsets = shadowedViewHolder.GetShadowOffsets();
				margins.Left -= shadowOffsets.Left;
				margins.Top -= shadowOffsets.Top;
				margins.Right -= shadowOffsets.Right;
				margins.Bottom -= shadowOffsets.Bottom;
			}

			return margins;
		}
	}
}
