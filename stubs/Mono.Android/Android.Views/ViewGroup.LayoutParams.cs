// Stand-in for Android.Views.ViewGroup.LayoutParams and MarginLayoutParams.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public abstract partial class ViewGroup
	{
		[Register("android/view/ViewGroup$LayoutParams", DoNotGenerateAcw = true)]
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
			{
			}

			public LayoutParams(Context c, IAttributeSet attrs)
			{
				LayoutInflater.ReadLayoutParams(this, attrs);
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		[Register("android/view/ViewGroup$MarginLayoutParams", DoNotGenerateAcw = true)]
		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public MarginLayoutParams(LayoutParams source) : base(source)
			{
				if (source is MarginLayoutParams m)
					SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
			}

			public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			/// <summary>
			/// Start and end are aliases of left and right here, so the layout direction is
			/// ignored; Android keeps them as separate values and resolves them by layout
			/// direction.
			/// </summary>
			public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
			public int MarginEnd { get => RightMargin; set => RightMargin = value; }

			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left;
				TopMargin = top;
				RightMargin = right;
				BottomMargin = bottom;
			}
		}
	}
}
