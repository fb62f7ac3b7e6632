/*
 * An overlay that draws a detected document outline over a preview. ShowShape receives four corner
 * points, rotates them into view coordinates and moves four empty pointer views there. It places
 * them directly on the first shape and animates later ones. DispatchDraw strokes and fills a shape
 * through the pointers' translations, scaled from preview size to view size. ClearShape schedules
 * a reset of the pointers after 600 ms, and ShowShape removes that pending callback from the
 * handler.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;
using OpenCV.Core;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Java.Lang;
using Path = Android.Graphics.Path;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ScanCanvasView : FrameLayout
    {
        private const long CLEAR_SHAPE_DELAY_IN_MILLIS = 600L;
        private const long POINTER_ANIMATION_DURATION = 300L;

        private Paint paint, border;
        private Handler handlerClear;
        /// <summary>
        /// Empty views used only as animatable holders of the four corner positions; DispatchDraw
        /// reads their translations.
        /// </summary>
        private View pointer1, pointer2, pointer3, pointer4;
        /// <summary>
        /// Preview frame size from the last ShowShape; until one arrives, no scaling is applied.
        /// </summary>
        private float? previewWidth;
        private float? previewHeight;
        /// <summary>
        /// Allows one batch of pointer animations at a time: while they run, ShowShape does not
        /// move the pointers.
        /// </summary>
        private bool shouldAnimate = true;

        public ScanCanvasView(Context context) : base(context)
        {
            Init();
        }

        public ScanCanvasView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public ScanCanvasView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public ScanCanvasView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        protected ScanCanvasView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        private void Init()
        {
            paint = new Paint();
            border = new Paint();
            // Bound to the main looper, so the delayed reset runs on the UI thread that owns the
            // pointer views.
            handlerClear = new Handler(Looper.MainLooper);

            paint.Color = GetColor(Resource.Color.ef_doc_scanner_shape);
            border.Color = Color.White;
            border.StrokeWidth = Context.Resources.GetDimension(Resource.Dimension.ef_shape_stroke);
            border.SetStyle(Paint.Style.Stroke);
            border.AntiAlias = true;
            paint.AntiAlias = true;

            pointer1 = new View(Context);
            pointer2 = new View(Context);
            pointer3 = new View(Context);
            pointer4 = new View(Context);
            pointer1.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            pointer2.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            pointer3.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            pointer4.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            ClearPointersPosition();

            AddView(pointer1);
            AddView(pointer2);
            AddView(pointer3);
            AddView(pointer4);
        }
        private void ClearPointersPosition()
        {
            pointer1.TranslationX = 0;
            pointer1.TranslationY = 0;
            pointer2.TranslationX = 0;
            pointer2.TranslationY = 0;
            pointer3.TranslationX = 0;
            pointer3.TranslationY = 0;
            pointer4.TranslationX = 0;
            pointer4.TranslationY = 0;
        }
        private Color GetColor(int colorId, float? alpha = null)
        {
            return ViewUtil.GetColor(colorId, alpha);
        }
        /// <summary>
        /// Clears each pointer's view animation and sets all translations back to zero, collapsing
        /// the drawn shape. Nothing is invalidated here, so the change appears on the next redraw.
        /// </summary>
        private void ClearShapeAction()
        {
            pointer1.ClearAnimation();
            pointer2.ClearAnimation();
            pointer3.ClearAnimation();
            pointer4.ClearAnimation();
            ClearPointersPosition();
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            base.DispatchDraw(canvas);
            // Pointer positions are in preview units, so the canvas is scaled to the view; for
            // example, a 720-wide preview in a 1080-wide view scales by 1.5.
            if (previewWidth.HasValue && previewHeight.HasValue)
                canvas.Scale(Width / previewWidth.Value, Height / previewHeight.Value);
            canvas.DrawLine(pointer1.TranslationX, pointer1.TranslationY, pointer4.TranslationX, pointer4.TranslationY, border);
            canvas.DrawLine(pointer1.TranslationX, pointer1.TranslationY, pointer2.TranslationX, pointer2.TranslationY, border);
            canvas.DrawLine(pointer3.TranslationX, pointer3.TranslationY, pointer4.TranslationX, pointer4.TranslationY, border);
            canvas.DrawLine(pointer2.TranslationX, pointer2.TranslationY, pointer3.TranslationX, pointer3.TranslationY, border);
            // The filled path uses the same four edges as the border above (1–2, 2–3, 3–4 and
            // 4–1), so the points are expected in ring order around the shape.
            using (var path = new Path())
            {
                path.MoveTo(pointer1.TranslationX, pointer1.TranslationY);
                path.LineTo(pointer2.TranslationX, pointer2.TranslationY);
                path.LineTo(pointer3.TranslationX, pointer3.TranslationY);
                path.LineTo(pointer4.TranslationX, pointer4.TranslationY);
                path.Close();
                canvas.DrawPath(path, paint);
            }
        }

        /// <summary>
        /// Points arrive in a frame turned a quarter turn relative to the view: view x is
        /// previewWidth minus point y, and view y is point x. With previewWidth 720, the point
        /// (100,50) becomes (670,100). At least four points are read; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void ShowShape(float previewWidth, float previewHeight, OpenCV.Core.Point[] points)
        {
            this.previewWidth = previewWidth;
            this.previewHeight = previewHeight;

            // Convert points to screen coordinates
            var p1x = (float)(previewWidth - points[0].Y);
            var p1y = (float)points[0].X;
            var p2x = (float)(previewWidth - points[1].Y);
            var p2y = (float)points[1].X;
            var p3x = (float)(previewWidth - points[2].Y);
            var p3y = (float)points[2].X;
            var p4x = (float)(previewWidth - points[3].Y);
            var p4y = (float)points[3].X;

            // Pointers still at the origin, either never placed or reset by ClearShapeAction, are
            // set directly; otherwise the move is animated.
            if (pointer1.GetX() == 0 && pointer1.GetY() == 0)
            {
                // Update pointer positions
                pointer1.SetX(p1x);
                pointer1.SetY(p1y);
                pointer2.SetX(p2x);
                pointer2.SetY(p2y);
                pointer3.SetX(p3x);
                pointer3.SetY(p3y);
                pointer4.SetX(p4x);
                pointer4.SetY(p4y);
            }
            else if (shouldAnimate) // Animate pointer changes
            {
                shouldAnimate = false;
                pointer1.Animate().TranslationX(p1x).TranslationY(p1y).SetDuration(POINTER_ANIMATION_DURATION).WithEndAction(new Runnable(() =>
                {
                    shouldAnimate = true;
                })).Start();
                pointer2.Animate().TranslationX(p2x).TranslationY(p2y).SetDuration(POINTER_ANIMATION_DURATION).WithEndAction(new Runnable(() =>
                {
                    shouldAnimate = true;
                })).Start();
                pointer3.Animate().TranslationX(p3x).TranslationY(p3y).SetDuration(POINTER_ANIMATION_DURATION).WithEndAction(new Runnable(() =>
                {
                    shouldAnimate = true;
                })).Start();
                pointer4.Animate().TranslationX(p4x).TranslationY(p4y).SetDuration(POINTER_ANIMATION_DURATION).WithEndAction(new Runnable(() =>
                {
                    shouldAnimate = true;
                })).Start();
            }

            // Removing clear callback.
            handlerClear.RemoveCallbacks(ClearShapeAction);
            // Just in case if pointers position is changed do invalidate.
            Invalidate();
        }
        /// <summary>
        /// Schedules the reset rather than doing it now, so a ShowShape within 600 ms removes it;
        /// repeated calls queue repeated resets.
        /// </summary>
        public void ClearShape()
        {
            handlerClear.PostDelayed(ClearShapeAction, CLEAR_SHAPE_DELAY_IN_MILLIS);
        }
    }
}
