/*
 * Initialize builds the children, and MeasureAndLayout sizes and places them by hand; Checked,
 * TitleText and DetailText read and write straight through to those children. The switch's own
 * change event is forwarded as CheckedChange, so a change from a row tap, a tap on the switch or
 * setting Checked in code is raised the same way.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	/// <summary>
	/// A switch with its title on the left and an optional detail text under the title; a tap on
	/// the row flips it.
	/// </summary>
	public class TitledSwitch : BaseViewGroup
	{
		private Switch switchView;
		private TextView titleView;
		private TextView detailView;

		public TitledSwitch(Context context) : base(context)
		{
		}

		public TitledSwitch(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected TitledSwitch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Raised with this view as the sender and the new state.
		/// </summary>
		public event EventHandler<bool> CheckedChange;

		public bool Checked
		{
			get => switchView.Checked;
			set => switchView.Checked = value;
		}

		public string TitleText
		{
			get => titleView.Text;
			set => titleView.Text = value;
		}

		public string DetailText
		{
			get => detailView.Text;
			set => detailView.Text = value;
		}

		public int InnerOffsetVertical { get; set; }

		public void SetDetailViewVisibility(bool visible) => detailView.SetVisibility(visible);

		public void SetEnabled(bool enabled)
		{
			Enabled = enabled;
			switchView.Enabled = enabled;
		}

		protected override void Initialize()
		{
			titleView = new TextView(Context);
			AddView(titleView);
			detailView = new TextView(Context);
			detailView.MakeGone();
			AddView(detailView);
			switchView = new Switch(Context);
			switchView.CheckedChange += (s, e) => CheckedChange?.Invoke(this, e.IsChecked);
			AddView(switchView);
			Click += (s, e) =>
			{
				// A disabled row ignores taps; SetEnabled disables the switch as well, so neither
				// the row nor the switch can flip it.
				if (Enabled)
					switchView.Toggle();
			};
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			int width = size.Width;
			// Children are measured only in the measure pass; the layout pass reuses those
			// measured sizes.
			if (!needLayout)
			{
				switchView.Measure();
				// The text gets the width left after the two side offsets and the switch, never
				// below zero; for example, width 400, offset 16 and switch 100 give 268.
				int textWidth = Math.Max(0, width - InnerOffsetHorizontal * 2 - switchView.MeasuredWidth);
				titleView.Measure(textWidth);
				detailView.Measure(textWidth);
			}
			int textHeight = titleView.MeasuredHeight + (detailView.IsVisible() ? detailView.MeasuredHeight : 0);
			// The row is as tall as the taller of the text block and the switch, plus the vertical
			// offset above and below; each is then centred vertically in it.
			int height = Math.Max(textHeight, switchView.MeasuredHeight) + InnerOffsetVertical * 2;
			if (needLayout)
			{
				titleView.Layout(InnerOffsetHorizontal, (height - textHeight) / 2);
				if (detailView.IsVisible())
					detailView.Layout(InnerOffsetHorizontal, (height - textHeight) / 2 + titleView.MeasuredHeight);
				switchView.Layout(width - InnerOffsetHorizontal - switchView.MeasuredWidth, (height - switchView.MeasuredHeight) / 2);
			}
			return new Size(width, height);
		}
	}
}
