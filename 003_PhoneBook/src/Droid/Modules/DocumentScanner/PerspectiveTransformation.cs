/*
 * Straightens a four-cornered region of an image into an upright rectangle. Transform orders the
 * corners and sizes the output from the mean lengths of opposite sides. It then maps the corners
 * onto the output's own corners with a perspective matrix and warps the source into a new
 * zero-filled Mat, which the caller must release.
 */
using OpenCV.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCV.ImgProc;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class PerspectiveTransformation
    {
        public static Mat Transform(Mat src, MatOfPoint2f corners)
        {
            // [левый верхний,правый верхний,правый нижний,левый нижний]
            var sortedCorners = SortCorners(corners);
            // Получаем размеры прямоугольника по отсортированным углам
            Size rectangleSize = GetRectangleSize(sortedCorners);
            // Создаем нулевую матрицу размером с прямоугольник
            Mat destination = Mat.Zeros(rectangleSize, src.Type());
            // Получаем массив точек по меркам всей матрицы
            MatOfPoint2f outline = GetOutline(destination);
            //Высчитаем матрицу для преобразования между входной и выходной матрицами
            Mat m = Imgproc.GetPerspectiveTransform(sortedCorners, outline);
            // Pixels of destination that receive no source pixel stay zero.
            Imgproc.WarpPerspective(src, destination, m, rectangleSize);
            return destination;
        }

        /// <summary>
        /// Width is the mean of the top and bottom edges, and height is the mean of the two sides;
        /// for example, edges of 400 and 380 give a width of 390.
        /// </summary>
        private static Size GetRectangleSize(MatOfPoint2f rectangle)
        {
            // [левый верхний,правый верхний,правый нижний,левый нижний]
            OpenCV.Core.Point[] points = rectangle.ToArray();
            //Высчитаем расстояние между 1 и 2
            double a = MathUtils.GetDistance(points[0], points[1]);
            //Высчитаем расстояние между 2 и 3
            double b = MathUtils.GetDistance(points[1], points[2]);
            //Высчитаем расстояние между 3 и 4
            double c = MathUtils.GetDistance(points[2], points[3]);
            //Высчитаем расстояние между 4 и 1
            double d = MathUtils.GetDistance(points[3], points[0]);
            //Высчитаем ширину
            double w = (a + c) / 2;
            // Высчитаем высоту
            double h = (b + d) / 2;
            return new Size(new Point(w, h));
        }

        private static MatOfPoint2f GetOutline(Mat image)
        {
            var topLeft = new Point(0, 0);
            // Cols and Rows are used rather than Cols−1 and Rows−1, so the right and bottom
            // corners sit one pixel past the last column and row.
            var topRight = new Point(image.Cols(), 0);
            var bottomRight = new Point(image.Cols(), image.Rows());
            var bottomLeft = new Point(0, image.Rows());

            var outline = new[] { topLeft, topRight, bottomRight, bottomLeft };

            var result = new MatOfPoint2f();
            result.FromArray(outline);

            return result;
        }
        
        
        /// <summary>
        /// Splits the points by whether they lie above the mass center, then orders each pair by X.
        /// It expects two points on each side. A square turned 45° splits one above and three
        /// below, and top[1] then throws.
        /// </summary>
        private static MatOfPoint2f SortCorners(MatOfPoint2f corners)
        {
            var mc = GetMassCenter(corners);
            IList<Point> c = corners.ToList();

            var top = new List<Point>();
            var bot = new List<Point>();

            foreach (var n in c){
                if (n.Y < mc.Y){
                    top.Add (n);
                }else{
                    bot.Add (n);  
                }
            }

            var topLeft = top[0].X > top[1].X ? top [1] : top [0];
            var topRight = top[0].X > top [1].X ? top [0] : top [1];
            var botLeft = bot[0].X > bot[1].X ? bot [1] : bot [0];
            var botRight = bot[0].X > bot[1].X ? bot [0] : bot [1];

            var sortedPoints = new []{topLeft, topRight, botRight, botLeft};

            var matofpoint = new MatOfPoint2f();
            matofpoint.FromArray(sortedPoints);
            
            return matofpoint;
        }

        /// <summary>
        /// The plain average of the points; with four corners it is the centre used for the
        /// above/below split.
        /// </summary>
        private static Point GetMassCenter(MatOfPoint2f points)
        {
            var xTotal = 0.0;
            var yTotal = 0.0;

            var p = points.ToList();
            var n = p.Count;
            
            foreach (var point in p){
                xTotal += point.X;
                yTotal += point.Y;
            }
            return new Point(xTotal / n, yTotal / n);  
        }
    }
}
