/*
 * A check box and its title share one row, with the hint and error stacked below, all inside the
 * padding. Initialize creates the four child views that the other members forward to.
 * MeasureAndLayout measures them on one pass and places them on a later pass, using the sizes it
 * measured.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// A check box with its title beside it and an optional hint and a check error below; a tap
	/// anywhere on the field toggles it.
	/// </summary>
	public class CheckBoxUIField : BaseViewGroup, IValidatableUIField
	{
		/// <summary>
		/// These views are set only in Initialize, so every member that uses them needs Initialize
		/// to have run first.
		/// </summary>
		private CheckBox checkBox;
		private TextView titleView;
		private TextView hintView;
		private TextView errorView;

		public CheckBoxUIField(Context context) : base(context)
		{
		}

		public CheckBoxUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected CheckBoxUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Handlers attach to the inner check box, so they also fire when a tap on the field
		/// toggles it.
		/// </summary>
		public event EventHandler<CompoundButton.CheckedChangeEventArgs> CheckedChange
		{
			add => checkBox.CheckedChange += value;
			remove => checkBox.CheckedChange -= value;
		}

		public bool Checked
		{
			get => checkBox.Checked;
			set => checkBox.Checked = value;
		}

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;
				// The inner check box follows the field, so it greys out and ignores taps; the
				// field's click handler also checks Enabled.
				checkBox.Enabled = value;
			}
		}

		public string Title
		{
			get => titleView.Text;
			set => titleView.Text = value;
		}

		/// <summary>
		/// A hint under the field; null or empty hides it.
		/// </summary>
		public void SetHint(string hint)
		{
			hintView.Text = hint;
			// A hidden hint adds no height, because MeasureAndLayout counts only a visible hint
			// and error.
			hintView.SetVisibility(!string.IsNullOrEmpty(hint));
		}

		public void ShowError(string error) => errorView.ShowFieldError(error);

		public void ClearError() => errorView.ClearFieldError();

		protected override void Initialize()
		{
			checkBox = new CheckBox(Context);
			AddView(checkBox);

			titleView = UIFactory.CreateFieldTitle(Context);
			AddView(titleView);

			hintView = UIFactory.CreateFieldPlaceholder(Context);
			hintView.MakeGone();
			AddView(hintView);

			errorView = UIFactory.CreateFieldError(Context);
			errorView.MakeGone();
			AddView(errorView);

			Click += (s, e) =>
			{
				if (Enabled)
					checkBox.Toggle();
			};
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			int width = size.Width;
			if (!needLayout)
			{
				checkBox.Measure();
				// The title takes the width left beside the box, clamped at zero. For example,
				// width 300, padding 16 and 16 and box 48 give 220.
				titleView.Measure(Math.Max(0, width - PaddingLeft - PaddingRight - checkBox.MeasuredWidth));
				hintView.Measure(Math.Max(0, width - PaddingLeft - PaddingRight));
				errorView.Measure(Math.Max(0, width - PaddingLeft - PaddingRight));
			}
			// The box and title are centred in a row as tall as the taller of the two. A row of 48
			// and a title of 20 put the title 14 below the top padding.
			int rowHeight = Math.Max(checkBox.MeasuredHeight, titleView.MeasuredHeight);
			int hintHeight = hintView.IsVisible() ? hintView.MeasuredHeight : 0;
			int errorHeight = errorView.IsVisible() ? errorView.MeasuredHeight : 0;
			if (needLayout)
			{
				checkBox.Layout(PaddingLeft, PaddingTop + (rowHeight - checkBox.MeasuredHeight) / 2);
				titleView.Layout(PaddingLeft + checkBox.MeasuredWidth, PaddingTop + (rowHeight - titleView.MeasuredHeight) / 2);
				if (hintView.IsVisible())
					hintView.Layout(PaddingLeft, PaddingTop + rowHeight);
				if (errorView.IsVisible())
					errorView.Layout(PaddingLeft, PaddingTop + rowHeight + hintHeight);
			}
			return new Size(width, PaddingTop + rowHeight + hintHeight + errorHeight + PaddingBottom);
		}
	}
}
