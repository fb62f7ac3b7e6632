// Stand-in for Android.Widget.TableLayout and TableRow.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
	[Register("android/widget/TableLayout", DoNotGenerateAcw = true)]
	public class TableLayout : LinearLayout
	{
		public TableLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
		public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }

		/// <summary>
		/// Ignored here; Android stretches the given column to fill spare width.
		/// </summary>
		public void SetColumnStretchable(int columnIndex, bool isStretchable) { }
		public void SetColumnShrinkable(int columnIndex, bool isShrinkable) { }
		public bool StretchAllColumns { get; set; }
		public bool ShrinkAllColumns { get; set; }
	}

	[Register("android/widget/TableRow", DoNotGenerateAcw = true)]
	public class TableRow : LinearLayout
	{
		public TableRow(Context context) : base(context) { }
		public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
