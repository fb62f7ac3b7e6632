/*
 * Renders a rounded, single-line number input whose width follows its content and whose height is
 * fixed at 36dp. A '№' prefix label appears only once text is entered, and the hint appears only
 * while the field is empty. Update refreshes both on every text change and whenever Number or Hint
 * is set. MeasureAndLayout measures children when needLayout is false and places them from those
 * sizes when it is true.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	public class NumberField : BaseViewGroup
	{
		private TextView numLabel;
		private EditText editText;

		/// <summary>
		/// Optional cap on the whole field's width in pixels; null leaves the text box at its
		/// natural width. It is read only while measuring, so SetMaxWidth affects the next measure
		/// pass.
		/// </summary>
		private int? maxW;
		private string hint;

		private readonly int horizontalPadding = (int)ViewUtil.DpToPx(12);
		
		public NumberField(Context context) : base(context)
		{
		}

		public NumberField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public NumberField(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public NumberField(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected NumberField(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		
		public string Number
		{
			get { return editText.Text; }
			set { editText.Text = value; Update(); }
		}

		public bool NumberEntered
		{
			get { return !string.IsNullOrEmpty(editText.Text); }
		}

		public string Hint
		{
			get { return hint; }
			set
			{
				hint = value;
				Update();
			}
		}

		public event EventHandler EditingDidBegin;

		protected override void Initialize()
		{
			base.Initialize();

			numLabel = new TextView(Context) { Text = "№" };
			numLabel.SetTextColor(GetColor(Resource.Color.text_gray));
			numLabel.SetTextSize(ComplexUnitType.Sp, 16f);
			numLabel.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			AddView(numLabel);

			editText = new EditText(Context) { Background = null };
			editText.SetSingleLine(true);
			editText.SetHintTextColor(GetColor(Resource.Color.text_light));
			editText.SetTextColor(GetColor(Resource.Color.text_gray));
			editText.SetTextSize(ComplexUnitType.Sp, 16f);
			editText.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			editText.SetPadding(0, 0, 0, 0);
			editText.TextChanged += EditText_TextChanged;
			editText.FocusChange += EditText_FocusChange;
			AddView(editText);

			var d = new GradientDrawable();
			d.SetColor(GetColor(Resource.Color.divider_color));
			d.SetCornerRadius(ViewUtil.DpToPx(10));
			Background = d;

			Update();
		}

		protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
		{
			int y, height;

			y = (int)ViewUtil.DpToPx(36);
			height = (int)y;
			int x = horizontalPadding;

			if (ViewUtil.IsVisible(numLabel))
			{
				if (needLayout)
				{
					ViewUtil.Layout(numLabel, x, (height - numLabel.MeasuredHeight) / 2);
				}
				else
				{
					ViewUtil.Measure(numLabel);
				}
				// The label takes its width plus a 4dp gap only when visible; when it is hidden,
				// the text box starts at the left padding.
				x += numLabel.MeasuredWidth + (int)ViewUtil.DpToPx(4);
			}

			if (needLayout)
			{
				ViewUtil.Layout(editText, x, (height - editText.MeasuredHeight) / 2);
			}
			else
			{
				ViewUtil.Measure(editText);

				var w = editText.MeasuredWidth;

				if (maxW != null)
				{
					// With 12-pixel padding, maxW 200 and a label 10 wide, x is 26, so the text
					// box is capped at 200-26-12 = 162 and the returned width is 26+162+12 = 200.
					var maxEDitTextW = maxW.Value - x - horizontalPadding;
					if (editText.MeasuredWidth > maxEDitTextW)
						w = maxEDitTextW;
				}

				// Forcing the text box to the full 36dp height gives it a layout offset of zero,
				// while the label is centred from its own measured height.
				ViewUtil.SetMeasuredSize(editText, w, height);
			}

			x += editText.MeasuredWidth + horizontalPadding;

			return new Android.Util.Size(x, height);
		}

		public void SetMaxWidth(int? maxW)
		{
			this.maxW = maxW;
		}

		private void Update() 
		{
			// Empty text hides the prefix and shows the hint; any text shows the prefix and clears
			// the hint, so the two never appear together.
			ViewUtil.SetVisibility(numLabel, NumberEntered);
			editText.Hint = NumberEntered ? null : Hint;
		}

		private void EditText_TextChanged(object sender, TextChangedEventArgs e)
		{
			Update();
		}

		private void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// Raised only when focus is gained; losing focus raises nothing.
			if (editText.HasFocus)
				EditingDidBegin?.Invoke(this, EventArgs.Empty);
		}
	}
}
