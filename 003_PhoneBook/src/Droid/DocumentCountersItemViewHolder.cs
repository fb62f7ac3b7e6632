/*
 * Shows two counters, all documents and new documents, as text views. Each counter reads as its
 * title followed by the number. The number is styled with a medium font and is coloured by whether
 * it is zero. Click subscriptions on the two events go straight to the matching text views.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
	public class DocumentCountersItemViewHolder : BaseViewHolder
	{
		private readonly TextView allDocumentsTextView;
		private readonly TextView newDocumentsTextView;
		private readonly string allDocumentsTitle;
		private readonly string newDocumentsTitle;

		/// <summary>
		/// The titles are loaded once here and reused by every SetCounters call. The view starts
		/// out showing zero for both counters.
		/// </summary>
		public DocumentCountersItemViewHolder(View itemView) : base(itemView)
		{
			allDocumentsTextView = itemView.FindViewById<TextView>(Resource.Id.all_documents_text_view);
			newDocumentsTextView = itemView.FindViewById<TextView>(Resource.Id.new_documents_text_view);

			allDocumentsTitle = Context.GetString(Resource.String.counters_all_documents);
			newDocumentsTitle = Context.GetString(Resource.String.counters_new_documents);

			SetCounters(0, 0);
		}

		public void SetCounters(int allDocuments, int newDocuments)
		{
			// Example: title "T" and count 12 give "T 12", with countTitleStart 2 and
			// countTitleEnd 4. Both spans cover only the "12".
			SpannableString getCounterTextFormatted(string title, int count)
			{
				var countString = count.ToString();
				var fully = title + " " + countString;
				var countTitleStart = fully.Length - countString.Length;
				var countTitleEnd = fully.Length;

				// A zero count uses the disabled colour. Any other value, including a negative
				// one, uses the active colour.
				var numberColor = count == 0 ? Resource.Color.counter_number_disable_color : Resource.Color.counter_number_active_color;
				var spannable = new SpannableString(fully);

				spannable.SetSpan(new ForegroundColorSpan(GetColor(numberColor)), countTitleStart, countTitleEnd, SpanTypes.ExclusiveExclusive);
				spannable.SetSpan(new CustomTypefaceSpan(Font.Medium), countTitleStart, countTitleEnd, SpanTypes.ExclusiveExclusive);

				return spannable;
			}

			allDocumentsTextView.TextFormatted = getCounterTextFormatted(allDocumentsTitle, allDocuments);
			newDocumentsTextView.TextFormatted = getCounterTextFormatted(newDocumentsTitle, newDocuments);
		}

		/// <summary>
		/// The add and remove accessors forward to the text view's Click event, so handlers are
		/// stored on the view itself and not in this class.
		/// </summary>
		public event System.EventHandler AllDocumentsClicked
		{
			add { allDocumentsTextView.Click += value; }
			remove { allDocumentsTextView.Click -= value; }
		}

		public event System.EventHandler NewDocumentsClicked
		{
			add { newDocumentsTextView.Click += value; }
			remove { newDocumentsTextView.Click -= value; }
		}
	}
}
