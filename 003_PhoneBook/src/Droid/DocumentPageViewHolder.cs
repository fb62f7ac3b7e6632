/*
 * Shows one page of a document, either as a loading placeholder or as page content. SetLoadingMode
 * shows the placeholder with a 1-based page number and animates it unless loading failed.
 * SetContentMode shows the plain page image or recognized text laid over it. Zoom has two paths:
 * SetScale and SetViewScaleRequired store their values and call UpdateScale only when a value
 * changes, and UpdateScale scales either the container or the page view while keeping the other at
 * 1. TextSelected subscriptions are forwarded to the page view.
 */
using System;
using Android.Graphics;
using Android.Views;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility.Logger;
using Utility.Scalable;

namespace PhoneBook.Droid
{
    public class DocumentPageViewHolder : BaseViewHolder, IScalableViewHolder
    {
        #region Constants
        private const float DefaultScale = 1f;
        private const string LogTag = nameof(DocumentPageViewHolder);
        #endregion

        #region Nested Types
        private enum ViewState
        {
            Loading,
            Fail,
            Recognized,
            Original,
        }
        #endregion

        #region Fields
        // For optimization reasons zoom is made two ways:
        // - If isViewScaleRequired : scale container and make attention aware font and image rescale.
        // - Else contestScale rest at 1 and ocrPageView font is scaled.
        private readonly ScalableContainerLayout containerLayout;
        private readonly OCRPageView pageView;
        private readonly PageLoadingView loadingView;
        private readonly View separatorTop;
        private readonly View separatorBottom;

        /// <summary>
        /// With these defaults, UpdateScale is never called until one of the setters changes a
        /// value, so both views keep whatever scale they start with.
        /// </summary>
        private bool isViewScaleRequired = false;
        private float scale = DefaultScale;
        #endregion

        #region Ctor
        public DocumentPageViewHolder(View itemView) : base(itemView)
        {
            containerLayout = ItemView.FindViewById<ScalableContainerLayout>(Resource.Id.containerLayout);
            pageView = ItemView.FindViewById<OCRPageView>(Resource.Id.pageView);
            loadingView = ItemView.FindViewById<PageLoadingView>(Resource.Id.loadingView);
            separatorTop = ItemView.FindViewById(Resource.Id.separatorTop);
            separatorBottom = ItemView.FindViewById(Resource.Id.separatorBottom);
        }
        #endregion

        #region Methods
        /// <summary>
        /// pageIndex is zero-based, so index 0 is shown as page 1; a failed page keeps the
        /// placeholder visible but stops its animation.
        /// </summary>
        public void SetLoadingMode(int pageIndex, bool isFailed)
        {
            pageView.SetVisibility(false);
            loadingView.SetVisibility(true);
            loadingView.SetAnimating(!isFailed);
            loadingView.SetPageNumber(pageIndex + 1);
        }

        public void SetContentMode(DocumentPage page, Bitmap pageImage, bool recognized)
        {
            loadingView.SetVisibility(false);
            pageView.SetVisibility(true);
            if (recognized)
            {
                // A failed parse is only logged, and the out values are still passed on to
                // SetRecognized below.
                if (!page.GetRecognizedText(out string pageText, out double originalWidth, out double originalHeight))
                {
                    LogManager.LogError(LogTag, $"Erroneous page {page.Layout}");
                }
                
                if (double.IsNaN(originalWidth) || double.IsNaN(originalHeight))
                {
                    LogManager.LogError(LogTag, $"NaN in Layout: {page.Layout}");
                }
                pageView.SetRecognized(pageImage, originalWidth, originalHeight, pageText);
            }
            else
            {
                pageView.SetOriginal(pageImage);
            }
            
        }

        public void SetTopSeparatorVisibility(bool visible)
        {
            separatorTop.SetVisibility(visible);
        }
        
        public void SetBottomSeparatorVisibility(bool visible)
        {
            separatorBottom.SetVisibility(visible);
        }

        /// <summary>
        /// Example with scale 2: when view scaling is required, the container gets 2 and the page
        /// view 1; otherwise the container gets 1 and the page view 2.
        /// </summary>
        private void UpdateScale()
        {
            // The attention aware OCR font is very basic. We can't zoom it smoothly. That is the reason for scale optim.
            if (isViewScaleRequired)
            {
                containerLayout.SetScale(scale);
                pageView.SetScale(DefaultScale);
            }
            else
            {
                containerLayout.SetScale(DefaultScale);
                pageView.SetScale(scale);
            }
        }
        #endregion

        /// <summary>
        /// Handlers are attached directly to the page view's event, so this holder only relays
        /// subscriptions and adds no logic of its own.
        /// </summary>
        public event EventHandler<int> TextSelected
        {
            add => pageView.TextSelected += value;
            remove => pageView.TextSelected -= value;
        }

        public void SetScale(float scale)
        {
            // Exact float equality is used, so setting the same value again skips UpdateScale.
            if (this.scale == scale)
            {
                return;
            }

            this.scale = scale;
            UpdateScale();
        }

        public void SetViewScaleRequired(bool required)
        {
            if (isViewScaleRequired == required)
            {
                return;
            }

            isViewScaleRequired = required;
            UpdateScale();
        }
    }
}
