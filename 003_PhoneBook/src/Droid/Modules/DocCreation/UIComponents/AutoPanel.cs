/*
 * Wraps one TitledSwitch that fills the panel's width, and reports the user's toggles as
 * ValueChanged. The panel's height is the switch's measured height.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// The switch that has the card filled in automatically from the attached files.
	/// </summary>
	public class AutoPanel : BaseViewGroup
	{
		private TitledSwitch autoSwitch;

		public AutoPanel(Context context) : base(context)
		{
		}

		public AutoPanel(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected AutoPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Raised when the user flips the switch, not when IsAutoEnabled is set.
		/// </summary>
		public event EventHandler ValueChanged;

		public bool IsAutoEnabled
		{
			get => autoSwitch.Checked;
			set
			{
				// The handler is detached while code sets Checked, so a change made by code raises
				// no ValueChanged. It is attached again right after.
				autoSwitch.CheckedChange -= AutoSwitch_CheckedChange;
				autoSwitch.Checked = value;
				autoSwitch.CheckedChange += AutoSwitch_CheckedChange;
			}
		}

		protected override void Initialize()
		{
			autoSwitch = new TitledSwitch(Context) { TitleText = "Заполнить карточку автоматически" };
			autoSwitch.DetailText = "Данные документа будут распознаны в прикреплённых файлах";
			autoSwitch.SetDetailViewVisibility(true);
			// This is the single subscription that IsAutoEnabled detaches and attaches again, so
			// exactly one handler is left attached.
			autoSwitch.CheckedChange += AutoSwitch_CheckedChange;
			AddView(autoSwitch);
		}

		private void AutoSwitch_CheckedChange(object sender, bool isChecked)
		{
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			if (needLayout)
				autoSwitch.Layout(0, 0);
			else
				autoSwitch.Measure(size.Width);
			// On the layout pass this returns the height measured in the pass before.
			return new Size(size.Width, autoSwitch.MeasuredHeight);
		}
	}
}
