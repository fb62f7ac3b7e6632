/*
 * Drives a RecyclerView with two collapsible sections of controlled documents, incoming and
 * outgoing. Each section is a header row followed by its documents, one error row or one
 * empty-section row. ItemCount lays out the flat row list and records where the two headers fall.
 * GetItemViewType, OnBindViewHolder, the Add methods and the header toggle handler all read those
 * recorded positions, so ItemCount must run after any state change before they are used. Callers
 * fill sections through the Set, Add and ShowError methods and page further by listening for the
 * LastIncoming and LastOutgoing events, while header taps come back through
 * HeaderView_StateChanged.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using System;
using System.Linq;
using System.Collections.Generic;
using Utility.Logger;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
	public class OrganizerControlListAdapter : RecyclerView.Adapter, IItemMarginAdapter
	{
		/// <summary>
		/// The header titles also identify which header raised a toggle, since
		/// HeaderView_StateChanged compares the view's Title with IncomingDocumentsHeader; document
		/// clicks reuse them as the section name in the logged message.
		/// </summary>
		const string IncomingDocumentsHeader = "Я на контроле";
		const string OutgoingDocumentsHeader = "У меня на контроле";

		enum ItemViewType
		{
			Header,
			NoDataInSection,
			Error,
			Document,
			NoData
		}

		/// <summary>
		/// An error flag makes its section show a single Error row in place of documents; the flags
		/// are cleared by the Set methods and ClearData.
		/// </summary>
		bool isErrorInIncomingDocuments = false;
		bool isErrorInOutgoingDocuments = false;
		/// <summary>
		/// When true, ItemCount is 0 and nothing is shown, whatever data is loaded.
		/// </summary>
		bool allContentHidden = false;

		readonly List<Document> incomingDocuments = new List<Document>();
		readonly List<Document> outgoingDocuments = new List<Document>();

		/// <summary>
		/// Row indices of the two headers, -1 until the first ItemCount call and rewritten on every
		/// later call except when content is hidden or NoData holds. The outgoing value is set even
		/// when the outgoing section is not listed.
		/// </summary>
		int incomingDocumentsHeaderPosition = -1;
		int outgoingDocumentsHeaderPosition = -1;

		bool isIncomingDocumentsExpanded = true;
		bool isOutgoingDocumentsExpanded = true;

		string LogTag => nameof(OrganizerControlListAdapter);

		/// <summary>
		/// While true and the incoming section is expanded, ItemCount leaves out the whole outgoing
		/// section, so outgoing rows appear only once incoming paging is finished or incoming is
		/// collapsed.
		/// </summary>
		public bool CanLoadNextIncomingDocuments { get; set; }
		/// <summary>
		/// True only when both lists are empty and neither section has an error; the list is then a
		/// single full-height NoData row.
		/// </summary>
		bool NoData => incomingDocuments.Count == 0 && !isErrorInIncomingDocuments && outgoingDocuments.Count == 0 && !isErrorInOutgoingDocuments;

		/// <summary>
		/// Rows under the incoming header: 0 when collapsed, one per document when there are
		/// documents and no error, otherwise 1 for the Error or NoDataInSection row.
		/// </summary>
		int IncomingDocumentHeaderChildCount
		{
			get
			{
				if (!isIncomingDocumentsExpanded)
				{
					return 0;
				}

				if (!isErrorInIncomingDocuments && incomingDocuments.Any())
				{
					return incomingDocuments.Count;
				}

				return 1;
			}
		}

		/// <summary>
		/// Same rule as IncomingDocumentHeaderChildCount, applied to the outgoing section.
		/// </summary>
		int OutgoingDocumentHeaderChildCount
		{
			get
			{
				if (!isOutgoingDocumentsExpanded)
				{
					return 0;
				}

				if (!isErrorInOutgoingDocuments && outgoingDocuments.Any())
				{
					return outgoingDocuments.Count;
				}

				return 1;
			}
		}

		public event EventHandler<Document> DocumentClicked;
		public event EventHandler LastIncomingDocumentReached;
		public event EventHandler LastOutgoingDocumentReached;

		/// <summary>
		/// Computes the row count and, as a side effect, the two header positions. Example: 3
		/// incoming and 2 outgoing documents, both expanded, CanLoadNextIncomingDocuments false,
		/// give incoming header 0, documents 1 to 3, outgoing header 4, documents 5 and 6, count 7;
		/// with CanLoadNextIncomingDocuments true the count stops at 4.
		/// </summary>
		public override int ItemCount
		{
			get
			{
				var position = 0;

				if (allContentHidden)
				{
					return position;
				}

				if (NoData)
				{
					return 1;
				}

				incomingDocumentsHeaderPosition = position;

				position++;//incoming documents title
				position += IncomingDocumentHeaderChildCount;

				// Recorded before the check below, so the section tests in GetItemViewType and
				// OnBindViewHolder can compare against it even when the outgoing rows are left
				// out.
				outgoingDocumentsHeaderPosition = position;

				if (!CanLoadNextIncomingDocuments || !isIncomingDocumentsExpanded)
				{
					position++;//outgoing documents title
					position += OutgoingDocumentHeaderChildCount;
				}

				return position;
			}
		}

		/// <summary>
		/// Classifies a row against the header positions recorded by ItemCount: rows before the
		/// outgoing header belong to the incoming section, rows after it to the outgoing one. Error
		/// is checked before NoDataInSection, and either one is then the only child row of its
		/// section.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			if (NoData)
			{
				return (int)ItemViewType.NoData;
			}

			if (position == incomingDocumentsHeaderPosition
				|| position == outgoingDocumentsHeaderPosition)
			{
				return (int)ItemViewType.Header;
			}

			if ((isErrorInIncomingDocuments && position < outgoingDocumentsHeaderPosition)
				|| (isErrorInOutgoingDocuments && position > outgoingDocumentsHeaderPosition))
			{
				return (int)ItemViewType.Error;
			}

			if ((position < outgoingDocumentsHeaderPosition && !incomingDocuments.Any())
				|| (position > outgoingDocumentsHeaderPosition && !outgoingDocuments.Any()))
			{
				return (int)ItemViewType.NoDataInSection;
			}

			return (int)ItemViewType.Document;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var context = parent.Context;

			switch ((ItemViewType)viewType)
			{
				case ItemViewType.Header:
					var headerView = new OrganizerControlHeaderView(context);
					// Each created header view routes its expand and collapse toggles to
					// HeaderView_StateChanged; binding later only sets its title and state.
					headerView.StateChanged += HeaderView_StateChanged;
					return new BaseViewHolder<OrganizerControlHeaderView>(headerView);
				case ItemViewType.NoDataInSection:
					var noDocumentView = new TextView(context)
					{
						Text = "Документов на контроле нет",
						TextAlignment = TextAlignment.Center,
						LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
					};
					noDocumentView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
					noDocumentView.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
					noDocumentView.SetTextColor(ViewUtil.GetColor(Resource.Color.text_light));
					return new BaseViewHolder(noDocumentView);
				case ItemViewType.Error:
					// The error row wraps its height because it sits inside a section, unlike the
					// NoData row below, which fills the list.
					var noDataView = LayoutInflater.From(context).Inflate(Resource.Layout.NoDataView, parent, false);
					noDataView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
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
				case ItemViewType.Document:
					// The click callback decides the section by membership in outgoingDocuments,
					// treating anything else as incoming. It logs the opening, reports it to
					// YandexMetrica and then raises DocumentClicked.
					var documentView = DocumentItemViewHolder.Create(context, (document) =>
					{
						var type = IncomingDocumentsHeader;

						if (outgoingDocuments.Contains(document))
						{
							type = OutgoingDocumentsHeader;
						}

						var message = $@"Открытие документа с контролем из блока Контроль ""{type}""";
						LogManager.LogTrace(LogTag, $"{message} №{document.Number} ({document.ServerId})");
						YandexMetrica.Implementation.ReportEvent(message);
						DocumentClicked?.Invoke(this, document);
					});
					documentView.CanSwipeToPin = false;
					return documentView;
				case ItemViewType.NoData:
					var noDocumentsView = LayoutInflater.From(context).Inflate(Resource.Layout.NoDataView, parent, false);
					noDocumentsView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
					ViewUtil.SetVisibility(noDocumentsView, true);

					var icNoDocumentView = noDocumentsView.FindViewById<ImageView>(Resource.Id.icNoData);
					icNoDocumentView.SetImageResource(Resource.Drawable.no_data);

					var titleView = noDocumentsView.FindViewById<TextView>(Resource.Id.txtNoDataTitle);
					titleView.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
					titleView.SetTextColor(ViewUtil.GetColor(Resource.Color.text_medium));
					titleView.SetTypeface(Font.Medium, TypefaceStyle.Normal);

					titleView.Text = "Документов\nна контроле нет";
					return new BaseViewHolder(noDocumentsView);
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Only Header and Document rows need binding; the other row types are fully set up when
		/// created. Headers get their section's title and expansion state, and document rows map
		/// the row index back to a list index.
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var viewType = (ItemViewType)GetItemViewType(position);
			switch (viewType)
			{
				case ItemViewType.Header:
					var headerView = (holder as BaseViewHolder<OrganizerControlHeaderView>).ItemView;
					if (position == incomingDocumentsHeaderPosition)
					{
						headerView.Title = IncomingDocumentsHeader;
						headerView.SetState(isIncomingDocumentsExpanded);
					}
					else
					{
						headerView.Title = OutgoingDocumentsHeader;
						headerView.SetState(isOutgoingDocumentsExpanded);
					}
					break;
				case ItemViewType.Document:
					Document document = null;
					var isLast = false;

					if (position < outgoingDocumentsHeaderPosition)
					{
						// Incoming documents start right after the header at row 0, so row 1 is
						// index 0.
						var incomingDocumentPosition = position - 1;
						isLast = incomingDocumentPosition == incomingDocuments.Count - 1;
						document = incomingDocuments[incomingDocumentPosition];
					}
					else
					{
						// Outgoing documents start after the incoming header, its children and the
						// outgoing header. Example: with 3 expanded incoming documents, row 5
						// gives 5 - 2 - 3 = 0.
						var documentPosition = position - 2 - IncomingDocumentHeaderChildCount;
						isLast = documentPosition == outgoingDocuments.Count - 1;
						document = outgoingDocuments[documentPosition];
					}

					(holder as DocumentItemViewHolder).CanShowOrganizerControl = true;
					(holder as DocumentItemViewHolder).SetData(document, false, true, true);

					// Binding the last document of a section raises that section's reached event
					// through AndroidUtilities.RunOnUIThread, which callers use to load the next
					// page. The section is chosen again inside the callback from the outgoing
					// header position current at that moment.
					if (isLast)
					{
						AndroidUtilities.RunOnUIThread(() =>
						{
							if (position < outgoingDocumentsHeaderPosition)
							{
								LastIncomingDocumentReached?.Invoke(this, EventArgs.Empty);
							}
							else
							{
								LastOutgoingDocumentReached?.Invoke(this, EventArgs.Empty);
							}
						});
					}
					break;
			}
		}

		/// <summary>
		/// Replaces the incoming documents, clears the incoming error and refreshes the whole list,
		/// since the row count and header positions can all change.
		/// </summary>
		public void SetIncomingDocuments(IEnumerable<Document> documents)
		{
			isErrorInIncomingDocuments = false;
			incomingDocuments.Clear();
			incomingDocuments.AddRange(documents);
			NotifyDataSetChanged();
		}

		public void AddIncomingDocuments(IEnumerable<Document> documents)
		{
			var wasEmpty = !incomingDocuments.Any();
			// Computed before adding, this is the row right after the current last incoming row.
			// Example: 3 expanded incoming documents give 1 + 3 = 4.
			var insertPosition = 1 + IncomingDocumentHeaderChildCount;
			incomingDocuments.AddRange(documents);
			// A full refresh is used when the section showed a placeholder row (empty or error)
			// that is replaced rather than extended, or when it is collapsed and no rows are
			// inserted.
			if (wasEmpty || !isIncomingDocumentsExpanded || isErrorInIncomingDocuments)
			{
				NotifyDataSetChanged();
				return;
			}
			NotifyItemRangeInserted(insertPosition, documents.Count());
			// The former last incoming row is notified with bool.FalseString as payload so it is
			// rebound.
			NotifyItemChanged(insertPosition - 1, bool.FalseString);
		}

		public void SetOutgoingDocuments(IEnumerable<Document> documents)
		{
			isErrorInOutgoingDocuments = false;
			outgoingDocuments.Clear();
			outgoingDocuments.AddRange(documents);
			NotifyDataSetChanged();
		}

		public void AddOutgoingDocuments(IEnumerable<Document> documents)
		{
			var wasEmpty = !outgoingDocuments.Any();
			// Insertion point after the current last outgoing row, based on the header position
			// from the last ItemCount call.
			var insertPosition = 1 + outgoingDocumentsHeaderPosition + OutgoingDocumentHeaderChildCount;
			outgoingDocuments.AddRange(documents);
			// Besides the incoming-style cases, a full refresh is also used when the outgoing
			// section is not listed at all because incoming paging is still under way, matching
			// ItemCount's condition.
			if (wasEmpty || !isOutgoingDocumentsExpanded || isErrorInOutgoingDocuments
				|| (CanLoadNextIncomingDocuments && isIncomingDocumentsExpanded))
			{
				NotifyDataSetChanged();
				return;
			}
			NotifyItemRangeInserted(insertPosition, documents.Count());
			NotifyItemChanged(insertPosition - 1, bool.FalseString);
		}

		/// <summary>
		/// Empties both sections and their errors; the hidden state and the expansion flags are
		/// kept.
		/// </summary>
		public void ClearData()
		{
			isErrorInIncomingDocuments = false;
			isErrorInOutgoingDocuments = false;
			incomingDocuments.Clear();
			outgoingDocuments.Clear();
			NotifyDataSetChanged();
		}

		public void ShowErrorInIncomingDocuments()
		{
			isErrorInIncomingDocuments = true;
			NotifyDataSetChanged();
		}

		public void ShowErrorInOutgoingDocuments()
		{
			isErrorInOutgoingDocuments = true;
			NotifyDataSetChanged();
		}

		public void ShowContent()
		{
			allContentHidden = false;
			NotifyDataSetChanged();
		}

		public void HideContent()
		{
			allContentHidden = true;
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Only sets the flags and sends no notification, so the list shows the change on its next
		/// refresh, such as a Set or ShowContent call.
		/// </summary>
		public void ExpandHeaders()
		{
			isIncomingDocumentsExpanded = true;
			isOutgoingDocumentsExpanded = true;
		}

		/// <summary>
		/// Handles a header toggle: logs and reports it, stores the new expansion flag and tells
		/// the RecyclerView which rows appeared or vanished below that header.
		/// </summary>
		void HeaderView_StateChanged(object sender, EventArgs e)
		{
			var targetView = sender as OrganizerControlHeaderView;

			var action = targetView.Expanded ? "Развернули" : "Cвернули";
			var message = $@"{action} ""{targetView.Title}""";
			LogManager.LogTrace(LogTag, message);
			YandexMetrica.Implementation.ReportEvent(message);

			var firstInsertedPosition = 0;
			// Read before the flag changes so it reflects the old layout; this call also refreshes
			// the header positions used just below.
			var previousItemCount = ItemCount;

			if (targetView.Title == OrganizerControlListAdapter.IncomingDocumentsHeader)
			{
				firstInsertedPosition = incomingDocumentsHeaderPosition + 1;
				isIncomingDocumentsExpanded = targetView.Expanded;
			}
			else
			{
				firstInsertedPosition = outgoingDocumentsHeaderPosition + 1;
				isOutgoingDocumentsExpanded = targetView.Expanded;
			}

			// When incoming is toggled while more incoming pages can load, the outgoing section
			// appears or disappears together with the incoming rows, so every row after the header
			// is removed and the new tail inserted.
			if (targetView.Title == OrganizerControlListAdapter.IncomingDocumentsHeader && CanLoadNextIncomingDocuments)
			{
				NotifyItemRangeRemoved(firstInsertedPosition, previousItemCount - firstInsertedPosition);
				NotifyItemRangeInserted(firstInsertedPosition, ItemCount - firstInsertedPosition);
				return;
			}

			// Otherwise only this section's children change. Example: collapsing an outgoing
			// section with 2 documents turns a count of 7 into 5, a difference of -2, so rows 5
			// and 6 are removed.
			var countDiff = ItemCount - previousItemCount;
			if (countDiff > 0)
			{
				NotifyItemRangeInserted(firstInsertedPosition, countDiff);
			}
			else if (countDiff < 0)
			{
				NotifyItemRangeRemoved(firstInsertedPosition, Math.Abs(countDiff));
			}
			else
			{
				// With equal counts, every row from the header's first child to the end is
				// rebound.
				NotifyItemRangeChanged(firstInsertedPosition, ItemCount - firstInsertedPosition);
			}
		}

		/// <summary>
		/// Supplies spacing for the item decoration: empty-section rows get 12dp sides, headers
		/// 12dp on left, top and right, and documents 8dp on top with 32dp below the very last row.
		/// Document holders then have each side reduced by their shadow offsets, so values can go
		/// negative.
		/// </summary>
		public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
		{
			var margins = new Rect();
			var position = viewHolder.AbsoluteAdapterPosition;
			var viewType = (ItemViewType)GetItemViewType(position);

			switch (viewType)
			{
				case ItemViewType.NoDataInSection:
					margins.Left = margins.Right = ViewUtil.DpToPxInt(12);
					margins.Top = 20;
					margins.Bottom = 32;
					break;
				case ItemViewType.Document:
					margins.Top = ViewUtil.DpToPxInt(8);
					if (position == ItemCount - 1)
					{
						margins.Bottom = ViewUtil.DpToPxInt(32);
					}

					if (viewHolder is DocumentItemViewHolder shadowedViewHolder)
					{
						var shadowOffsets = shadowedViewHolder.GetShadowOffsets();
						margins.Left -= shadowOffsets.Left;
						margins.Top -= shadowOffsets.Top;
						margins.Right -= shadowOffsets.Right;
						margins.Bottom -= shadowOffsets.Bottom;
					}
					break;
				case ItemViewType.Header:
					margins.Left = margins.Top = margins.Right = ViewUtil.DpToPxInt(12);
					break;
			}

			return margins;
		}
	}
}
