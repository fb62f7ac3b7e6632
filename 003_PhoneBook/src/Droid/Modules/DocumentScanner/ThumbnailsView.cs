/*
 * Shows the most recent scanned pages as a small stack of overlapping square thumbnails.
 * Initialize creates three fixed ImageViews. SetData fills them from the end of the image list and
 * hides the unused ones. MeasureAndLayout, used for both passes as chosen by needLayout, sizes
 * each visible view to 60 dp and offsets it by 2 dp per index.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Droid.Modules.DocumentScanner;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ThumbnailsView : BaseViewGroup
    {
        public ThumbnailsView(Context context) : base(context) { }
        public ThumbnailsView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ThumbnailsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ThumbnailsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ThumbnailsView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        
        /// <summary>
        /// Both the stack's size and the number of recent images shown follow this length.
        /// </summary>
        private readonly ImageView[] imageViews = new ImageView[3];
        protected override void Initialize()
        {
            base.Initialize();
            SetClipChildren(true);

            for(int i = 0; i < imageViews.Length; i++)
            {
                var image = new ImageView(Context);
                image.SetScaleType(ImageView.ScaleType.CenterCrop);
                AddView(image);
                imageViews[i] = image;
            }
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int maxSizePx = DpToPxInt(60);
            int paddingPx = DpToPxInt(2);

            for (int i = 0; i < imageViews.Length; i++)
            {
                var image = imageViews[i];

                if(!ViewUtil.IsVisible(image))
                    continue;

                if(needLayout)
                { 
                    // Each later view moves 2 dp right and 2 dp up: with three views the lefts are
                    // 0, 2 and 4 dp and the tops are 4, 2 and 0 dp. Later children draw on top, so
                    // the newest image sits at the upper right.
                    int l = i * paddingPx;
                    int t = (imageViews.Length - 1 - i) * paddingPx;
                    ViewUtil.Layout(image, l, t);
                }
                else
                { 
                    ViewUtil.SetMeasuredSize(image, maxSizePx, maxSizePx);
                }
            }

            // 60 dp plus 2 dp per extra view gives a 64 dp square, whether or not every view is
            // visible.
            int squareSize = maxSizePx + (imageViews.Length - 1) * paddingPx;
            return new Size(squareSize, squareSize);
        }

        public void SetData(List<ImageModel> images)
        {
            // Example: five images give an offset of 2, so the views show images 2, 3 and 4. Two
            // images give an offset of 0, and the third view is hidden.
            int offset = Math.Max(0, images.Count - imageViews.Length);
            for(int i = 0; i < imageViews.Length; i++)
            {
                var image = imageViews[i];
                int imageIndex = i + offset;
                if (imageIndex < images.Count)
                {
                    Bitmap? bitmap = images[imageIndex].GetActualBitmap(false);
                    image.SetImageBitmap(bitmap);
                    ViewUtil.MakeVisible(image);
                }
                else
                {
                    image.SetImageBitmap(null);
                    ViewUtil.MakeGone(image);
                }
            }
        }
    }
}
