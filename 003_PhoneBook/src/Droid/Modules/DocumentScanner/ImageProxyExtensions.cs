/*
 * Converts a CameraX YUV_420_888 frame into an RGBA OpenCV Mat. Frames whose chroma planes have a
 * pixel stride of 2 are passed to OpenCV directly as Y plus interleaved UV. Other frames are
 * repacked row by row into a contiguous I420 byte array without row padding. Any other format or
 * plane count yields an empty Mat. The caller owns the returned Mat; the temporary Mats are
 * released here.
 */
using Android.Graphics;
using AndroidX.Camera.Core;
using Java.IO;
using Java.Nio;
using OpenCV.Core;
using OpenCV.ImgProc;
using PhoneBook.Droid.Modules.DocumentScanner;
using System;


namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public static class ImageProxyExtensions
    {
        public static Mat YuvToRgba(this IImageProxy image)
        {
            Mat mat = new Mat();

            if (image.Format == (int)ImageFormatType.Yuv420888 && image.GetPlanes().Length == 3)
            {

                IImageProxyPlaneProxy[] planes = image.GetPlanes();
                int w = image.Width;
                int h = image.Height;
                // A pixel stride of 2 means U and V are interleaved in one memory region, exposed
                // as two overlapping planes offset by one byte.
                if (planes[1].PixelStride == 2)
                {
                    // do something for phones that share U and V planes
                    Java.Nio.ByteBuffer y_plane = planes[0].Buffer;
                    int y_plane_step = planes[0].RowStride;
                    Java.Nio.ByteBuffer uv_plane1 = planes[1].Buffer;
                    int uv_plane1_step = planes[1].RowStride;
                    Java.Nio.ByteBuffer uv_plane2 = planes[2].Buffer;
                    int uv_plane2_step = planes[2].RowStride;

                    Mat y_mat = new Mat(h, w, CvType.Cv8uc1, y_plane, y_plane_step);
                    Mat uv_mat1 = new Mat(h / 2, w / 2, CvType.Cv8uc2, uv_plane1, uv_plane1_step);
                    Mat uv_mat2 = new Mat(h / 2, w / 2, CvType.Cv8uc2, uv_plane2, uv_plane2_step);
                    long addrDiff = uv_mat2.DataAddr() - uv_mat1.DataAddr();


                    // If plane 2 starts after plane 1, the interleaved data begins with U (NV12);
                    // otherwise it begins with V, so plane 2 is used as the start and decoded as
                    // NV21.
                    if (addrDiff > 0)
                    {
                        Imgproc.CvtColorTwoPlane(y_mat, uv_mat1, mat, Imgproc.ColorYuv2rgbaNv12);
                    }
                    else
                    {
                        Imgproc.CvtColorTwoPlane(y_mat, uv_mat2, mat, Imgproc.ColorYuv2rgbaNv21);
                    }
                    y_mat.Release();
                    uv_mat1.Release();
                    uv_mat2.Release();

                }
                else
                {
                    // I420 layout is the full Y plane followed by quarter-size U and V planes; for
                    // 640x480 that is 307200 + 76800 + 76800 = 460800 bytes, which assumes even
                    // width and height.
                    byte[] yuv = new byte[w * (h + h / 2)];
                    Java.Nio.ByteBuffer y_plane = planes[0].Buffer;
                    Java.Nio.ByteBuffer u_plane = planes[1].Buffer;
                    Java.Nio.ByteBuffer v_plane = planes[2].Buffer;

                    int yuvPos = 0;
                    int y_row_stride = planes[0].RowStride;

                    if (y_row_stride == w)
                    {
                        _ = y_plane.Get(yuv, 0, w * h);
                        yuvPos = w * h;
                    }
                    else
                    {

                        int padding = y_row_stride - w;

                        for (int i = 0; i < h; i++)
                        {
                            _ = y_plane.Get(yuv, yuvPos, w);
                            yuvPos += w;
                            // Padding is skipped only between rows, so the position is never
                            // advanced past the end of a buffer whose last row carries no padding.
                            if (i < h - 1)
                            {
                                _ = y_plane.Position(y_plane.Position() + padding);
                            }
                        }
                    }


                    // The U plane's row stride is also used for V, and the padding calculation
                    // assumes one byte per chroma sample.
                    int chromaRowStride = planes[1].RowStride;
                    int rowPadding = chromaRowStride - w / 2;

                    if (rowPadding == 0)
                    {
                        _ = u_plane.Get(yuv, yuvPos, (w * h) / 4);
                        yuvPos += (w * h) / 4;
                        _ = v_plane.Get(yuv, yuvPos, (w * h) / 4);

                    }
                    else
                    {
                        for (int i = 0; i < h / 2; i++)
                        {
                            _ = u_plane.Get(yuv, yuvPos, w / 2);
                            yuvPos += w / 2;
                            if (i < h / 2 - 1)
                            {
                                _ = u_plane.Position(u_plane.Position() + rowPadding);
                            }
                        }

                        for (int i = 0; i < h / 2; i++)
                        {
                            _ = v_plane.Get(yuv, yuvPos, w / 2);
                            yuvPos += w / 2;
                            if (i < h / 2 - 1)
                            {
                                _ = v_plane.Position(v_plane.Position() + rowPadding);
                            }
                        }
                    }

                    // The packed buffer is viewed as a single-channel image of h·1.5 rows, for
                    // example 720 rows for a 480-row frame, which is the shape the I420 conversion
                    // expects.
                    Mat yuvMat = new(h + h / 2, w, CvType.Cv8uc1);

                    _ = yuvMat.Put(0, 0, yuv);



                    Imgproc.CvtColor(yuvMat, mat, Imgproc.ColorYuv2rgbaI420, 4);
                    yuvMat.Release();
                }

            }

            // Empty when the format check failed.
            return mat;
        }
    }
}
