/*
 * Shows the details of one document in a vertical list inside a scalable container. The list holds
 * a title with the number and registration date, then authors and recipients, an expandable
 * short-content panel, an assignment line, an execution-date row with a control sticker, and the
 * execution tree. Initialize builds every child once. SetData then fills them and decides
 * visibility on each call, so the view can be reused for another document. The assignment line and
 * the date row appear only when the current user is the executor of the document's organizer
 * control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility.Scalable;
using AView = Android.Views.View;
using Organizer = PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;

namespace PhoneBook.Droid
{
	public class DocumentDetailsView : ScalableContainerLayout
	{
		private LinearLayout    contentView;
		private TextView        titleView;
		private AuthorsAndRecipientsView  usersView;
		private ExpandableTextPanel shortContentTextPanel;
		private TextView        assignedTextView;
		/// <summary>
		/// The date text and the sticker share this row, so a single visibility call hides or shows
		/// both.
		/// </summary>
		private LinearLayout    execDateLayout;
		private TextView        execDateTextView;
		private TextView        controlStickerView;
		private DocumentDetailedFateView fateView;

		public DocumentDetailsView(Context context) : base(context)
		{
		}

		public DocumentDetailsView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public DocumentDetailsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public DocumentDetailsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected DocumentDetailsView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		
		protected override void Initialize()
		{
			base.Initialize();

			contentView = new LinearLayout(Context)
			{
				Orientation = Orientation.Vertical,
			};
			// The vertical padding is set here; the horizontal padding is controlled through
			// InnerOffsetHorizontal.
			contentView.SetPaddingVertical(DpToPxInt(16));
			AddView(contentView);

			titleView = new TextView(Context);
			titleView.SetTextColor(ViewUtil.GetColor(Resource.Color.Gray));
			titleView.SetTextSize(ComplexUnitType.Dip, 17);
			titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
			contentView.AddView(titleView);

			usersView = new AuthorsAndRecipientsView(Context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
				{
					TopMargin = ViewUtil.DpToPxInt(8),
				}
			};
			contentView.AddView(usersView);

			shortContentTextPanel = new ExpandableTextPanel(Context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
				{
					TopMargin = ViewUtil.DpToPxInt(6),
				}
			};			
			shortContentTextPanel.SetTextColor(ViewUtil.GetColor(Resource.Color.DarkGray));
			contentView.AddView(shortContentTextPanel);

			assignedTextView = new TextView(Context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
				{
					TopMargin = ViewUtil.DpToPxInt(6),
				}
			};
			assignedTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.DarkGray));
			assignedTextView.SetTextSize(ComplexUnitType.Dip, 15);
			assignedTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			contentView.AddView(assignedTextView);

			execDateLayout = new LinearLayout(Context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent),
				Orientation = Orientation.Horizontal,
			};
			contentView.AddView(execDateLayout);

			execDateTextView = new TextView(Context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent),				
			};
			execDateTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.DarkGray));
			execDateTextView.SetTextSize(ComplexUnitType.Dip, 15);
			execDateTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			execDateLayout.AddView(execDateTextView);

			controlStickerView = new TextView(Context)
			{
				LayoutParameters = new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
				{
					LeftMargin = ViewUtil.DpToPxInt(4),
				}
			};
			// The sticker is styled by the helper, and its visibility is set per document in
			// SetData.
			StickerHelper.SetControlStickerStyle(controlStickerView, false);
			execDateLayout.AddView(controlStickerView);

			fateView = new DocumentDetailedFateView(Context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
				{
					TopMargin = ViewUtil.DpToPxInt(6),
				}
			};
			contentView.AddView(fateView);			
		}

		/// <summary>
		/// The getter reads only the left padding, while the setter applies the value to both
		/// sides, so the two stay in step only through this property.
		/// </summary>
		public int InnerOffsetHorizontal
		{
			get { return contentView.PaddingLeft; }
			set { contentView.SetPaddingHorizontal(value); }
		}
		
		public void SetData(FullDocument document)
		{
			SpannableStringBuilder titleText = new SpannableStringBuilder(document.Number);

			// The registration date is appended as day.month.four-digit-year. The spans cover only
			// that appended part, so the number keeps the title's bold gray style while the date
			// is lighter, regular and 14 dip.
			if (document.RegDate != null)
			{
				SpannableString regDateText = new SpannableString($" от {document.RegDate:dd.MM.yyyy}");
				SetSpans(regDateText, new List<Java.Lang.Object>
				{
					new ForegroundColorSpan(GetColor(Resource.Color.LightGray)),
					new CustomTypefaceSpan(Font.Regular),
					new AbsoluteSizeSpan(14, true),
				});
				titleText.Append(regDateText);
			}

			titleView.TextFormatted = titleText;

			// Missing author or recipient lists become empty lists. No matched keywords are
			// passed, so nothing is highlighted.
			usersView.SetData
			(
				document.AuthorList?.Select(x => x.User).ToList() ?? new List<DocumentUser>(),
				new List<MatchedKeyword>(),
				document.RecipientList?.Select(x => x.User).ToList() ?? new List<DocumentUser>(),
				new List<MatchedKeyword>()
			);

			string shortContent = document.ShortContent;
			shortContentTextPanel.SetText(shortContent);
			// The panel is hidden for a null or empty short content.
			shortContentTextPanel.SetVisibility(!string.IsNullOrEmpty(shortContent));

			// A missing control, a missing executor or an executor id that differs from the
			// current user's id all hide the assignment line and the date row.
			if ((document.OrganizerControl == null) || (document.OrganizerControl.Executor?.ServerId != DataManager.Instance.MyUserId))
			{
				assignedTextView.MakeGone();
				execDateLayout.MakeGone();
			}
			else
			{
				SpannableStringBuilder assignedText = new SpannableStringBuilder("Мне поручил:");
				var assignedNameText = new SpannableString(" " + document.OrganizerControl.Author?.ShortName);				
				SetSpans(assignedNameText, new List<Java.Lang.Object>
				{
					new ForegroundColorSpan(GetColor(Resource.Color.Gray)),
					new CustomTypefaceSpan(Font.Medium),
				});
				assignedText.Append(assignedNameText);
				assignedTextView.TextFormatted = assignedText;
				assignedTextView.MakeVisible();

				// The date row needs the control to be on and a date to be present; otherwise it
				// is hidden while the assignment line stays visible.
				if ((document.OrganizerControl.State == Organizer.ControlState.On) && (document.OrganizerControl.Date != null))
				{
					SpannableStringBuilder execDateText = new SpannableStringBuilder("Контрольный срок:");
					// Only a date strictly before today is shown in the danger colour. A date
					// equal to today stays gray.
					int colorResId = (document.OrganizerControl.Date < DateTime.Today) ? Resource.Color.AppDanger : Resource.Color.Gray;
					SpannableString execDateValueText = new SpannableString($" {document.OrganizerControl.Date:dd.MM.yyyy}");
					SetSpans(execDateValueText, new List<Java.Lang.Object>
					{
						new ForegroundColorSpan(GetColor(colorResId)),
						new CustomTypefaceSpan(Font.Medium),
					});
					execDateText.Append(execDateValueText);
					execDateTextView.TextFormatted = execDateText;

					// A null centralized-control flag is treated as false, which hides the
					// sticker.
					controlStickerView.SetVisibility(document.IsCentralizedControl ?? false);
					execDateLayout.MakeVisible();
				}
				else
				{
					execDateLayout.MakeGone();
				}
			}

			// The execution tree is passed through as-is on every call.
			fateView.SetData(document.OrganizerExecutionTree);
		}

		/// <summary>
		/// Each span covers the whole string with exclusive bounds, so text appended later at
		/// either end does not inherit the styling. The callers create new span objects for every
		/// call.
		/// </summary>
		private void SetSpans(SpannableString text, List<Java.Lang.Object> spans)
		{
			foreach (Java.Lang.Object span in spans)
			{
				text.SetSpan(span, 0, text.Length(), SpanTypes.ExclusiveExclusive);
			}
		}
	}
}
