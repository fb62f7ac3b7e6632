// Stand-in for OpenCV's Android helpers (org.opencv.android.Utils) on the Java side of the bridge:
// the stand-in Bitmap's ARGB pixels to and from an RGBA matrix, over OpenCvSharp.
using System.Runtime.InteropServices;
using Android.Graphics;
using Java.Interop;
using Cv2 = OpenCvSharp.Cv2;
using CvMat = OpenCvSharp.Mat;
using ColorConversionCodes = OpenCvSharp.ColorConversionCodes;
using MatType = OpenCvSharp.MatType;

namespace JavaSide.OpenCV
{
	[JavaClass("org/opencv/android/Utils")]
	public static class Utils
	{
		/// <summary>The bitmap into mat, which becomes CV_8UC4 RGBA of the bitmap's size.</summary>
		[JavaMember("bitmapToMat.(Landroid/graphics/Bitmap;Lorg/opencv/core/Mat;)V")]
		public static void BitmapToMat(Bitmap bmp, Mat mat)
		{
			int width = bmp.Width, height = bmp.Height;
			var pixels = new int[width * height];
			bmp.GetPixels(pixels, 0, width, 0, 0, width, height);
			var rgba = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++) {
				rgba[i * 4] = (byte)(pixels[i] >> 16);
				rgba[i * 4 + 1] = (byte)(pixels[i] >> 8);
				rgba[i * 4 + 2] = (byte)pixels[i];
				rgba[i * 4 + 3] = (byte)(pixels[i] >> 24);
			}
			mat.Native.Create(height, width, MatType.CV_8UC4);
			Marshal.Copy(rgba, 0, mat.Native.Data, rgba.Length);
		}

		/// <summary>A CV_8UC1, CV_8UC3 (RGB) or CV_8UC4 (RGBA) matrix into the bitmap of its size.</summary>
		[JavaMember("matToBitmap.(Lorg/opencv/core/Mat;Landroid/graphics/Bitmap;)V")]
		public static void MatToBitmap(Mat mat, Bitmap bmp)
		{
			using var rgbaMat = new CvMat();
			switch (mat.Native.Channels()) {
			case 1:
				Cv2.CvtColor(mat.Native, rgbaMat, ColorConversionCodes.GRAY2RGBA);
				break;
			case 3:
				Cv2.CvtColor(mat.Native, rgbaMat, ColorConversionCodes.RGB2RGBA);
				break;
			default:
				mat.Native.CopyTo(rgbaMat);
				break;
			}
			int width = rgbaMat.Cols, height = rgbaMat.Rows;
			var rgba = new byte[width * height * 4];
			Marshal.Copy(rgbaMat.Data, rgba, 0, rgba.Length);
			var pixels = new int[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = rgba[i * 4 + 3] << 24 | rgba[i * 4] << 16 | rgba[i * 4 + 1] << 8 | rgba[i * 4 + 2];
			bmp.SetPixels(pixels, 0, width, 0, 0, width, height);
		}
	}
}
