/*
 * A frame layout holding four draggable corner handles and drawing lines between their centres as
 * a quadrilateral outline. Points travel as a dictionary keyed 0–3 by quadrant around the points'
 * centroid. GetOrderedValidEdgePoints orders detected points or falls back to a central rectangle,
 * SetPoints places the handles, and GetPoints reads them back in the same ordering. A map counts
 * as valid only when it has four entries, and the handles recolour the shared Paint after a drag.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class PolygonView : FrameLayout
    {
        const int DpOffset = 20;
        ImageView pointer1, pointer2, pointer3, pointer4;
        private readonly int _pointPadding = ViewUtil.DpToPxInt(DpOffset);
        Paint paint = new Paint();

        public PolygonView(Context context) : base(context)
        {
            Init();
        }

        public PolygonView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public PolygonView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }
        public PolygonView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        protected PolygonView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public Paint Paint
        {
            get
            {
                return paint;
            }
        }

        /// <summary>
        /// Runs from each constructor before layout, when Width and Height are still zero, so all
        /// four handles start at the origin until SetPoints moves them.
        /// </summary>
        private void Init()
        {
            pointer1 = GetImageView(0, 0);
            pointer2 = GetImageView(Width, 0);
            pointer3 = GetImageView(0, Height);
            pointer4 = GetImageView(Width, Height);
            AddView(pointer1);
            AddView(pointer2);
            AddView(pointer3);
            AddView(pointer4);

            paint.Color = new Color(ContextCompat.GetColor(Context, Android.Resource.Color.White));
            paint.StrokeWidth = ViewUtil.DpToPxInt(2);
            paint.AntiAlias = true;
        }

        private ImageView GetImageView(int x, int y)
        {
            var imageView = new PolygonPointImageView(Context, this)
            {
                LayoutParameters = new ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
            };
            imageView.SetImageResource(Resource.Drawable.ef_round_shape);
            // The padding enlarges each handle's bounds around the round drawable;
            // SetPointsCoordinates subtracts the same amount when placing a handle.
            imageView.SetPadding(_pointPadding, _pointPadding, _pointPadding, _pointPadding);
            imageView.SetX(x);
            imageView.SetY(y);
            return imageView;
        }

        /// <summary>
        /// Builds a fallback rectangle centred on the bitmap and spanning its middle two thirds. A
        /// 900×1200 bitmap gives offsets 300 and 400 around (450,600), so the corners are
        /// (150,200), (750,200), (150,1000) and (750,1000). The centre uses integer division, so
        /// odd sizes round down.
        /// </summary>
        private Dictionary<int, PointF> GetOutlinePoints(Bitmap tempBitmap)
        {
            var offsetX = tempBitmap.Width / 3f;
            var offsetY = tempBitmap.Height / 3f;

            var x = tempBitmap.Width / 2;
            var y = tempBitmap.Height / 2;

            var outlinePoints = new Dictionary<int, PointF>
            {
                [0] = new PointF(x - offsetX, y - offsetY),
                [1] = new PointF((x + offsetX), y - offsetY),
                [2] = new PointF(x - offsetX, (y + offsetY)),
                [3] = new PointF((x + offsetX), (y + offsetY))
            };
            return outlinePoints;
        }

        /// <summary>
        /// Sorts points into quadrants around their mean. A point lying exactly on the mean's x or
        /// y gets key -1, and points sharing a quadrant share a key, so the later one overwrites
        /// the earlier; the result can then have fewer than four keys or lack one of 0–3. For
        /// (0,0), (10,0), (0,10), (10,10) the mean is (5,5) and the keys are 0, 1, 2, 3.
        /// </summary>
        private Dictionary<int, PointF> GetOrderedPoints(List<PointF> points)
        {
            var centerPoint = new PointF();
            var size = points.Count;
            foreach (var pointF in points)
            {
                centerPoint.X += pointF.X / size;
                centerPoint.Y += pointF.Y / size;
            }
            var orderedPoints = new Dictionary<int, PointF>();
            foreach (var pointF in points)
            {
                var index = -1;
                if (pointF.X < centerPoint.X && pointF.Y < centerPoint.Y)
                {
                    index = 0;
                }
                else if (pointF.X > centerPoint.X && pointF.Y < centerPoint.Y)
                {
                    index = 1;
                } // bottom-left
                else if (pointF.X < centerPoint.X && pointF.Y > centerPoint.Y)
                {
                    index = 2;
                }
                else if (pointF.X > centerPoint.X && pointF.Y > centerPoint.Y)
                {
                    index = 3;
                }

                orderedPoints[index] = pointF;
            }

            return orderedPoints;
        }

        /// <summary>
        /// Each handle is shifted up and left by the padding, so its drawable rather than its
        /// padded edge starts at the point. The catch covers a four-entry map that lacks one of
        /// keys 0–3, such as one holding key -1; handles assigned before the missing key keep their
        /// new positions.
        /// </summary>
        private void SetPointsCoordinates(Dictionary<int, PointF> pointFMap)
        {
            try
            {
                pointer1.SetX(pointFMap[0].X - _pointPadding);
                pointer1.SetY(pointFMap[0].Y - _pointPadding);
                pointer2.SetX(pointFMap[1].X - _pointPadding);
                pointer2.SetY(pointFMap[1].Y - _pointPadding);
                pointer3.SetX(pointFMap[2].X - _pointPadding);
                pointer3.SetY(pointFMap[2].Y - _pointPadding);
                pointer4.SetX(pointFMap[3].X - _pointPadding);
                pointer4.SetY(pointFMap[3].Y - _pointPadding);
            }
            catch (KeyNotFoundException)
            {

            }
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            base.DispatchDraw(canvas);

            // Lines join handle centres 1–3, 1–2, 2–4 and 3–4, which, with handles in key order,
            // trace the outline without diagonals.
            canvas.DrawLine(
                pointer1.GetX() + (pointer1.Width / 2),
                pointer1.GetY() + (pointer1.Height / 2),
                pointer3.GetX() + (pointer3.Width / 2),
                pointer3.GetY() + (pointer3.Height / 2), paint);
            canvas.DrawLine(
                pointer1.GetX() + (pointer1.Width / 2),
                pointer1.GetY() + (pointer1.Height / 2),
                pointer2.GetX() + (pointer2.Width / 2),
                pointer2.GetY() + (pointer2.Height / 2), paint);
            canvas.DrawLine(
                pointer2.GetX() + (pointer2.Width / 2),
                pointer2.GetY() + (pointer2.Height / 2),
                pointer4.GetX() + (pointer4.Width / 2),
                pointer4.GetY() + (pointer4.Height / 2), paint);
            canvas.DrawLine(
                 pointer3.GetX() + (pointer3.Width / 2),
                 pointer3.GetY() + (pointer3.Height / 2),
                 pointer4.GetX() + (pointer4.Width / 2),
                 pointer4.GetY() + (pointer4.Height / 2), paint);

        }

        /// <summary>
        /// When the detected points do not yield four quadrant keys, the bitmap-based rectangle is
        /// returned instead.
        /// </summary>
        public Dictionary<int, PointF> GetOrderedValidEdgePoints(Bitmap tempBitmap, List<PointF> pointFs)
        {
            var orderedPoints = GetOrderedPoints(pointFs);
            if (!IsValidShape(orderedPoints))
            {
                orderedPoints = GetOutlinePoints(tempBitmap);
            }
            return orderedPoints;
        }

        /// <summary>
        /// A map with any count other than four is ignored, and the handles stay put.
        /// </summary>
        public void SetPoints(Dictionary<int, PointF> pointFMap)
        {
            if (IsValidShape(pointFMap))
            {
                SetPointsCoordinates(pointFMap);
            }
        }

        /// <summary>
        /// Reads the handles' top-left positions, not their centres, and reorders them by quadrant,
        /// so the keys follow where the handles are now rather than which handle is which.
        /// </summary>
        public Dictionary<int, PointF> GetPoints()
        {
            var points = new List<PointF>
            {
                new PointF(pointer1.GetX(), pointer1.GetY()),
                new PointF(pointer2.GetX(), pointer2.GetY()),
                new PointF(pointer3.GetX(), pointer3.GetY()),
                new PointF(pointer4.GetX(), pointer4.GetY())
            };

            return GetOrderedPoints(points);
        }

        public bool IsValidShape(Dictionary<int, PointF> pointFMap)
        {
            return pointFMap.Count == 4;
        }
    }
}
