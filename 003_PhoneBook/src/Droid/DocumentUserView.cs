/*
 * A two-line user card for a document: a title line and, below it, an optional organization line
 * that can wrap to two lines. Initialize creates and adds both text views, and SetData fills them
 * from a DocumentUser. MeasureAndLayout serves both passes and stacks the children from the top,
 * inset by InnerOffsetHorizontal on each side. Hiding the organization view removes its height
 * from the result.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using Android.Runtime;
using Android.Graphics;
using Android.Views;

namespace PhoneBook.Droid
{
    public class DocumentUserView : BaseViewGroup
    {
        private TextView titleView;
        private TextView orgView;
       
        public DocumentUserView(Context? context)
            : base(context)
        {
        }

        public DocumentUserView(Context /* Android.Content.Context */ context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public DocumentUserView(Context /* Android.Content.Context */ context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public DocumentUserView(Context /* Android.Content.Context */ context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DocumentUserView(IntPtr javaReference, JniHandleOwnership transfer)
           : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Reads and writes the organization view's visibility, so it only works after Initialize
        /// has created that view.
        /// </summary>
        public bool OrganizationViewVisible
        {
            get { return ViewUtil.IsVisible(orgView); }
            set { ViewUtil.SetVisibility(orgView, value); }
        }

        protected override void Initialize()
        {
            base.Initialize();

            titleView = new TextView(Context)
            {
                TextAlignment = TextAlignment.TextStart
            };
            // Setting the minimum sizes and padding to zero keeps the title's measured height to
            // its text alone, so nothing adds gap above the organization line.
            titleView.SetMinWidth(0);
            titleView.SetMinimumWidth(0);
            titleView.SetMinHeight(0);
            titleView.SetMinimumHeight(0);
            titleView.SetPadding(0,0,0,0);
            titleView.SetAllCaps(false);
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            // The dimension value is applied in raw pixels, so no extra density scaling happens
            // here.
            titleView.SetTextSize(Android.Util.ComplexUnitType.Px, GetDimensionInt(Resource.Dimension.document_user_title_text_size));
            titleView.SetTextColor(GetColor(Resource.Color.text_color_primary));
            titleView.SetBackgroundColor(Color.Transparent);
            AddView(titleView);

            orgView = new TextView(Context);
            orgView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            orgView.SetTextSize(Android.Util.ComplexUnitType.Px, GetDimensionInt(Resource.Dimension.document_user_org_text_size));
            orgView.SetTextColor(GetColor(Resource.Color.text_color_secondary, 0.8f));
            orgView.SetMaxLines(2);
            AddView(orgView);
        }

        /// <summary>
        /// With needLayout false, each child is measured to the inner width; with it true, each
        /// child is placed using its MeasuredHeight from the earlier measure pass. For example,
        /// width 400, offset 16, title 30 and organization 40 give maxWidth 368 and a returned size
        /// of 400×70.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int w = size.Width;
            int h = 0;
            int x = InnerOffsetHorizontal;
            int maxWidth = w - InnerOffsetHorizontal * 2;
            if (needLayout)
            {
                ViewUtil.Layout(titleView, x, h);
            }
            else
            {
                ViewUtil.Measure(titleView, maxWidth, int.MaxValue, true, false);
            }
            h += titleView.MeasuredHeight;
            // A hidden organization view is neither measured nor placed and adds no height.
            if (OrganizationViewVisible)
            {
                if (needLayout)
                {
                    ViewUtil.Layout(orgView, x, h);
                }
                else
                {
                    ViewUtil.Measure(orgView, maxWidth, int.MaxValue, true, false);
                }
                h += orgView.MeasuredHeight;
            }
            return new Android.Util.Size(w, h);
        }

        /// <summary>
        /// The organization text is set even while that view is hidden; a null Organization would
        /// throw here.
        /// </summary>
        public void SetData(DocumentUser user)
        {
            titleView.Text = user.ShortName;
            orgView.Text = user.Organization.Name;
        }

        public void SetTitleTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style)
        {
            titleView.SetTypeface(tf, style);
        }

        public void SetTitleTextSize(ComplexUnitType unitType, float size)
        {
            titleView.SetTextSize(unitType, size);
        }
    }
}
