/*
 * A search field that holds a row of removable chips followed by a free-text EditText, wrapping
 * onto new lines as the width fills. multiViews keeps the chips in the order they were added, with
 * the EditText always last, and MeasureAndLayout places items by walking that list. A chip is
 * marked for deletion by touch or by Delete in an empty field. A second Delete raises
 * RemoveItemRequested, but the panel removes nothing itself; removal happens through
 * RemoveMultiItem. Edits raise QueryChanged, and the Done key hides the keyboard and raises
 * DoneKeyClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using PhoneBook.Core.Orders;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid.Views
{
	public class MultiSearchPanel : BaseViewGroup, View.IOnTouchListener
	{
		/// <summary>
		/// The chip currently marked for deletion, or null; at most one chip is marked at a time.
		/// </summary>
		private View viewToDelete;
		/// <summary>
		/// Every item MeasureAndLayout places: chips first, in the order they were added, then the
		/// EditText.
		/// </summary>
		private readonly List<View> multiViews = new List<View>();
		private EditText editText;

		public MultiSearchPanel(Context context) : base(context)
		{
		}

		public MultiSearchPanel(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public MultiSearchPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public MultiSearchPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public MultiSearchPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		public string Query
		{
			// Query and Placeholder work on editText, which exists only after Initialize has run.
			get => editText.Text;
			set
			{
				if (editText.Text == value)
					return;
				editText.Text = value;
				editText.SetSelection(editText.Text.Length);
			}
		}

		public string Placeholder
		{
			set => editText.Hint = value;
		}

		protected override void Initialize()
		{
			base.Initialize();

			editText = new EditText(Context)
			{
				InputType = InputTypes.TextFlagCapSentences | InputTypes.TextFlagNoSuggestions,
				ImeOptions = ImeAction.Done,
			};

			editText.SetPadding(0, 0, 0, 0);
			editText.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			editText.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
			editText.SetTextColor(GetColor(Resource.Color.dark_navy));
			editText.SetBackgroundResource(Android.Resource.Color.Transparent);
			editText.SetSingleLine(true);
			editText.KeyPress += (_, e) =>
			{
				// The key is never consumed here, so typing and deleting behave normally; the
				// branch below only adds the chip-marking step.
				e.Handled = false;

				// Only the key-down of Delete in an already empty field acts on chips, so the
				// matching key-up does not count as a second press.
				if (e.KeyCode == Keycode.Del && e.Event.Action == KeyEventActions.Down && editText.Text.Length == 0)
				{
					// When the list holds only the EditText, there is no chip to mark.
					if (multiViews.Count == 1)
						return;

					if (viewToDelete != null)
					{
						// A second Delete asks for the marked chip to be removed by its
						// identifier; the chip stays on screen until RemoveMultiItem is called.
						RemoveItemRequested?.Invoke(this, viewToDelete.Tag.ToString());
						viewToDelete = null;
					}
					else
					{
						// The first Delete marks the last chip, which is the item just before the
						// EditText.
						viewToDelete = multiViews.Take(multiViews.Count - 1).Last();
						StyleViewDeleting();
					}
				}
			};
			// This handler is named so that AddMultiItemInternal can detach it while it clears the
			// text.
			editText.TextChanged += EditText_TextChanged;
			editText.AfterTextChanged += (_, e) =>
			{
				var spannable = e.Editable;

				// The same span stripping as the search row: formatting that was pasted or typed
				// in is removed so the query stays plain.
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
					KeyboardHelper.HideKeyboard(Context, WindowToken);
					editText.ClearFocus();
					// Raised after focus is cleared, so handlers see the keyboard already being
					// hidden.
					DoneKeyClicked?.Invoke(this, EventArgs.Empty);
				}
				else
				{
					e.Handled = false;
				}
			};

			AddView(editText);
			multiViews.Add(editText);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var width = size.Width;
			// This value is used as the left and right inset; padding is the top offset and the
			// gap below the EditText.
			var height = DpToPxInt(14);
			var padding = DpToPxInt(12);
			var offsetX = height;
			var offsetY = padding;
			var hMargin = DpToPxInt(4);
			var vMargin = DpToPxInt(4);
			var currentLine = 0;
			// Only the first four wrapped lines count toward the height cap of the scroll view.
			var maximumLine = 4;
			var maximumLineOffsetY = 0;

			for (int idx = 0; idx < multiViews.Count; idx++)
			{
				var multiView = multiViews[idx];
				var isFirstOne = idx == 0;

				ViewUtil.Measure(multiView);
				ViewUtil.SetSize(multiView, multiView.MeasuredWidth, multiView.MeasuredHeight);

				// full width
				if (multiView == editText && multiViews.Count == 1)
				{
					// An EditText with no chips gets the full width minus both side insets.
					ViewUtil.SetWidth(multiView, width - height * 2);
				}

				// Space left on the current line, keeping a right inset equal to the left one.
				var expectedWidth = width - height - offsetX;
				var needToNextLine = multiView.Width > expectedWidth;
				if (multiView == editText)
					needToNextLine = multiView.Width * 0.3 > expectedWidth;

				// The first item never wraps, even when it is wider than the line.
				if (needToNextLine && !isFirstOne)
				{
					offsetX = height;
					offsetY += (multiView.Height + vMargin);
					ViewUtil.Move(multiView, offsetX, offsetY);
					offsetX += multiView.Width + hMargin;
					// Records the top of each wrapped line up to the fourth; later lines leave it
					// unchanged, so the cap stops growing.
					if (currentLine < maximumLine)
						maximumLineOffsetY = offsetY;
					currentLine++;
				}
				else
				{
					ViewUtil.Move(multiView, offsetX, offsetY);
					offsetX += multiView.Width + hMargin;
				}
			}

			var scrollView = Parent as ScrollView;

			// With fewer than four wraps, the scroll view grows to fit everything. Otherwise its
			// height is capped at the top of the fourth wrapped line while the panel still reports
			// its full height, so the rest scrolls.
			if (!needLayout || currentLine < maximumLine)
			{
				scrollView.LayoutParameters.Height = editText.Bottom + padding;
				return new Size(size.Width, editText.Bottom + padding);
			}
			else
			{
				scrollView.LayoutParameters.Height = maximumLineOffsetY;
				return new Size(size.Width, editText.Bottom + padding);
			}
		}

		private View AddMultiItemInternal(string title, string identifier)
		{
			// A duplicate identifier returns null, and nothing is added.
			if (multiViews.FirstOrDefault(x => x.Tag?.ToString() == identifier) != null)
				return null;

			// Adding a chip clears any pending delete mark.
			StyleViewNotDeletingIfNeeded();

			// Clears the typed query without raising QueryChanged.
			editText.TextChanged -= EditText_TextChanged;
			editText.Text = string.Empty;
			editText.TextChanged += EditText_TextChanged;

			var view = new TextView(Context);
			view.SetOnTouchListener(this);
			// The identifier is stored in Tag as a Java string; lookups compare Tag.ToString()
			// with it.
			view.Tag = new Java.Lang.String(identifier);
			view.Text = title;
			view.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			view.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
			view.SetTextColor(GetColor(Resource.Color.dark_navy));
			ViewUtil.SetPadding(view, DpToPxInt(4), DpToPxInt(2));

			var gradient = new GradientDrawable();
			gradient.SetShape(ShapeType.Rectangle);
			gradient.SetColor((int)GetColor(Resource.Color.light_gray));
			gradient.SetCornerRadius(DpToPxInt(4));
			view.Background = gradient;

			multiViews.Add(view);

			AddView(view);

			// Moves the EditText back to the end of the list so it follows the new chip.
			multiViews.Remove(editText);
			multiViews.Add(editText);

			return view;
		}

		private void StyleViewNotDeletingIfNeeded()
		{
			if (viewToDelete != null)
			{
				// Restores normal colours, using a plain light gray colour resource as the
				// background in place of the rounded gradient.
				viewToDelete.SetBackgroundResource(Resource.Color.light_gray);
				(viewToDelete as TextView).SetTextColor(GetColor(Resource.Color.dark_navy));

				viewToDelete = null;
			}
		}

		private void StyleViewDeleting()
		{
			var gradient = new GradientDrawable();
			gradient.SetShape(ShapeType.Rectangle);
			gradient.SetColor((int)GetColor(Resource.Color.mid_gray));
			gradient.SetCornerRadius(DpToPxInt(4));
			viewToDelete.Background = gradient;

			(viewToDelete as TextView).SetTextColor(GetColor(Resource.Color.medium_gray));
		}

		public void ShowKeyboard() => KeyboardHelper.ShowKeyboard(Context, editText);

		public bool AddMultiItem(string title, string identifier)
		{
			var added = AddMultiItemInternal(title, identifier);

			// A layout pass is requested only when a chip was actually added.
			if (added != null)
				RequestLayout();

			return true;
		}

		public void AddMultiItems((string title, string identifier)[] items)
		{
			bool added = false;

			// The flag stays set once any item is added, so a batch requests at most one layout.
			foreach (var (title, identifier) in items)
				added |= AddMultiItemInternal(title, identifier) != null;

			if (added)
				RequestLayout();
		}

		public bool RemoveMultiItem(string identifier)
		{
			// Returns false when no view's Tag matches the identifier.
			var view = multiViews.FirstOrDefault(x => x.Tag?.ToString() == identifier);

			if (view != null)
			{
				multiViews.Remove(view);
				RemoveView(view);
				return true;
			}

			return false;
		}

		private void EditText_TextChanged(object sender, TextChangedEventArgs e)
		{
			var text = e.Text.ToString();

			// Typing clears the delete mark, but clearing the field to empty keeps it.
			if (text.Length > 0)
			{
				StyleViewNotDeletingIfNeeded();
			}

			QueryChanged?.Invoke(this, text);
		}

		public event EventHandler<string> QueryChanged;
		public event EventHandler<string> RemoveItemRequested;
		public event EventHandler DoneKeyClicked;

		public bool OnTouch(View v, MotionEvent e)
		{
			// Only chips get this listener. A touch clears any previous mark, marks the touched
			// chip and consumes the event.
			if (v is TextView)
			{
				StyleViewNotDeletingIfNeeded();
				viewToDelete = v;
				StyleViewDeleting();
				return true;
			}

			return false;
		}
	}
}
