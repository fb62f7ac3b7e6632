// Stand-in for Android.Widget.GridLayout: keeps its children and its column and row counts.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/GridLayout", DoNotGenerateAcw = true)]
	public class GridLayout : ViewGroup
	{
		public GridLayout(Context context) : base(context) { }
		/// <summary>
		/// columnCount and rowCount in XML are not read here, unlike Android.
		/// </summary>
		public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int ColumnCount { get; set; }
		public int RowCount { get; set; }
		public GridOrientation Orientation { get; set; }
		public bool UseDefaultMargins { get; set; }
	}

	public enum GridOrientation
	{
		Horizontal = 0,
		Vertical = 1,
	}
}
