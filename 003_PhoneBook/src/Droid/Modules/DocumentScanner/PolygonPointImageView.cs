/*
 * A draggable corner handle for a PolygonView. Touch moves the handle inside the polygon's bounds
 * and redraws the polygon, and lifting the finger recolours the polygon's lines according to
 * whether its points still form a valid shape. Handles built without a PolygonView ignore touches
 * but still consume them.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class PolygonPointImageView : AppCompatImageView
    {
        private readonly PolygonView polygonView;
        private PointF downPoint = new PointF();
        private PointF startPoint = new PointF();

        public PolygonPointImageView(Context context, PolygonView polygonView) : base(context)
        {
            this.polygonView = polygonView;
        }

        public PolygonPointImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PolygonPointImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected PolygonPointImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            base.OnTouchEvent(e);

            if (polygonView != null)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Move:
                        // downPoint is where the finger first touched inside this view. Because
                        // the view follows the finger, the offset is how far the finger has
                        // drifted from that grab point. If grabbed at (10,10), a local position of
                        // (15,12) gives (5,2); the view moves by that amount, and the finger is
                        // back at (10,10) locally.
                        var offsetPoint = new PointF(e.GetX() - downPoint.X, e.GetY() - downPoint.Y);
                        // The whole handle must stay strictly inside the PolygonView. A move that
                        // would cross an edge is dropped rather than clamped, so the handle stays
                        // where it was.
                        if (startPoint.X + offsetPoint.X + Width < polygonView.Width
                            && startPoint.Y + offsetPoint.Y + Height < polygonView.Height
                            && startPoint.X + offsetPoint.X > 0
                            && startPoint.Y + offsetPoint.Y > 0)
                        {
                            //The PolygonPointMovement is prevented from moving outside the PolygonView
                            SetX((int)(startPoint.X + offsetPoint.X));
                            SetY((int)(startPoint.Y + offsetPoint.Y));
                            startPoint = new PointF(GetX(), GetY());
                        }
                        break;
                    case MotionEventActions.Down:
                        downPoint.X = e.GetX();
                        downPoint.Y = e.GetY();
                        startPoint = new PointF(GetX(), GetY());
                        break;
                    case MotionEventActions.Up:
                        PerformClick();
                        break;
                }

                // Redraws the connecting lines after every touch event, not only after moves.
                polygonView.Invalidate();
            }
            return true;
        }

        public override bool PerformClick()
        {
            base.PerformClick();
            if (polygonView != null)
            {
                var color = polygonView.IsValidShape(polygonView.GetPoints()) ?
                    ContextCompat.GetColor(Context, Android.Resource.Color.White) :
                    ContextCompat.GetColor(Context, Resource.Color.ef_doc_scanner_error);
                polygonView.Paint.Color = new Color(color);
            }
            return true;
        }
    }
}
