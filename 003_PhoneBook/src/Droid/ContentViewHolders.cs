/*
 * Binds three kinds of row views: a search panel, an order-status row and a plain title-with-icon
 * row. The search panel removes styling spans from typed text. It shows its clear button only
 * while there is text, and raises QueryChanged on each edit. StatusViewHolder builds on
 * TitleWithIconViewHolder and fills the shared title and icon views from an order status.
 */
using System;

using Android.Graphics.Drawables;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using PhoneBook.Core.Orders;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid
{
	public class SearchPanelViewHolder : BaseCustomViewHolder
	{
		private readonly TextView titleTextView;
		private readonly EditText editText;
		private readonly ImageButton clearButton;

		public SearchPanelViewHolder(View itemView) : base(itemView)
		{
			// Tapping anywhere on the row opens the keyboard for the edit field, not only a tap on
			// the field itself.
			itemView.Click += (a, b) => ShowKeyboard();

			titleTextView = itemView.FindViewById<TextView>(Resource.Id.titleTextView);
			editText = itemView.FindViewById<EditText>(Resource.Id.editText);

			// clearButton is assigned further down in this constructor, but this handler runs only
			// when the text changes, so the field is set by then.
			editText.TextChanged += (_, e) =>
			{
				var text = e.Text;
				clearButton.Visibility = string.IsNullOrEmpty(text.ToString()) ? ViewStates.Invisible : ViewStates.Visible;
				QueryChanged?.Invoke(this, text.ToString());
			};

			editText.AfterTextChanged += (_, e) =>
			{
				var spannable = e.Editable;

				// Removes size, typeface, colour, alignment, image and link spans so the query
				// stays plain text; spans of any other kind are kept.
				foreach (var o in spannable.GetSpans(0, spannable.Length(), Java.Lang.Class.FromType(typeof(Java.Lang.Object))))
				{
					if (o is Android.Text.Style.MetricAffectingSpan
					    || o is Android.Text.Style.ForegroundColorSpan
					    || o is Android.Text.Style.AlignmentSpanStandard
					    || o is Android.Text.Style.ImageSpan
					    || o is Android.Text.Style.URLSpan)
					{
						spannable.RemoveSpan(o);
					}
				}
			};

			editText.EditorAction += (s, e) =>
			{
				if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
				{
					KeyboardHelper.HideKeyboard(Context, itemView.WindowToken);
					editText.ClearFocus();
				}
				else
				{
					// Any other IME action is left unhandled so the default behaviour runs.
					e.Handled = false;
				}
			};

			clearButton = itemView.FindViewById<ImageButton>(Resource.Id.clearButton);
			clearButton.Click += (a, b) => editText.Text = string.Empty;
		}

		public string Title
		{
			get => titleTextView.Text;
			set
			{
				titleTextView.Text = value;
				// An empty or null title hides the title view.
				ViewUtil.SetVisibility(titleTextView, !string.IsNullOrEmpty(titleTextView.Text));
			}
		}

		public string Query
		{
			get => editText.Text;
			set
			{
				// Skipping an unchanged value avoids a TextChanged event and a QueryChanged echo
				// when the caller writes back the text it just received.
				if (editText.Text == value)
					return;
				editText.Text = value;
				// Puts the cursor at the end of the new text.
				editText.SetSelection(editText.Text.Length);
			}
		}

		public void ShowKeyboard() =>
			KeyboardHelper.ShowKeyboard(Context, editText);

		public event EventHandler<string> QueryChanged;
	}

	public class StatusViewHolder : TitleWithIconViewHolder
	{
		public StatusViewHolder(View itemView, int iconViewId, int titleViewId) : base(itemView, iconViewId, titleViewId)
		{
			// A new row shows the Work status until SetStatus is called.
			SetStatus(OrderStatus.Work);
		}

		public void SetStatus(OrderStatus status)
		{
			TitleView.Text = Order.GetStatusText(status);
			IconView.SetImageResource(status.GetStatusIconResId());
		}
	}

	public class TitleWithIconViewHolder : BaseCustomViewHolder
	{
		public TitleWithIconViewHolder(View itemView, int iconViewId, int titleViewId) : base(itemView)
		{
			// The views are looked up by the ids passed in, so the same holder serves any layout
			// that has both views.
			TitleView = itemView.FindViewById<TextView>(titleViewId);
			IconView = itemView.FindViewById<ImageView>(iconViewId);
		}

		public string Title
		{
			get => TitleView.Text;
			set =>
				TitleView.Text = value;
		}

		public TextView TitleView { get; private set; }

		public ImageView IconView { get; private set; }

		public bool IsVisible
		{
			get => ItemView.IsVisible();
			set => ItemView.SetVisibility(value);
		}
	}
}
