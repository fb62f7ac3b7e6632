// Stand-in for Android.Graphics.ImageFormatType: the image formats that camera frames name.
namespace Android.Graphics
{
	public enum ImageFormatType
	{
		Nv21 = 17,
		Yuv420888 = 35,
		Jpeg = 256,
	}
}
