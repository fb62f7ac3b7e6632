// Stand-in for Android.Graphics.BlendMode: kept on the paint, nothing is drawn.
namespace Android.Graphics
{
	public enum BlendMode
	{
		Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Plus, Modulate, Screen, Overlay, Darken, Lighten,
	}
}
