/*
 * Shows one scanned page as a stack of three children: the upper slice of the page image, the
 * recognized text, and the lower slice of the same image. The top and bottom fields are fractions
 * from 0 to 1 of the image height. Each image container is measured so only its slice is tall
 * enough to show, and the lower container shifts its image up by the fraction it hides.
 * SetOriginal shows just the full image, while SetRecognized places the text between the two
 * slices. Both call RequestLayout, because the slice heights come from those fractions during
 * measuring.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Utility.Scalable;
using Debug = System.Diagnostics.Debug;

namespace PhoneBook.Droid;

public class OCRPageView : ViewGroup, IScalable
{
    private const float TextSizeInSp = 19;
    private TextViewWithSelectableText textView;
    private ContainerImV topImV;
    private ContainerImV bottomImV;
    private double top;
    private double bottom;
    
    public OCRPageView(Context context) : base(context)
    {
        Init();
    }

    public OCRPageView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Init();
    }

    public OCRPageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
        Init();
    }

    public OCRPageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
        Init();
    }

    public OCRPageView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
        Init();
    }

    private void Init()
    {
        // The text view is pushed down by padding8 through TranslationY, which moves it when drawn
        // but does not change its measured or laid-out position.
        SetBackgroundResource(Resource.Color.color_background);
        
        textView = new TextViewWithSelectableText(Context)
        {
            TranslationY = Context.Resources.GetDimension(Resource.Dimension.padding8)
        };
        textView.SetTypeface(PTAstraSerif.Regular, TypefaceStyle.Normal);
        textView.SetTextSize(ComplexUnitType.Sp, TextSizeInSp);
        textView.SetTextColor(ViewUtil.GetColor(Resource.Color.color_text));
        textView.SetTextIsSelectable(true);
        textView.SetLineSpacing(Context.Resources.GetDimension(Resource.Dimension.padding4), 1);
        ViewUtil.SetPaddingHorizontal(textView, ViewUtil.DpToPxInt(32));
        AddView(textView);

        topImV = new ContainerImV(Context);
        AddView(topImV);
        
        bottomImV = new ContainerImV(Context);
        AddView(bottomImV);
    }
    
    #region Дочерние
    
    /// <summary>
    /// Subscriptions pass straight through to the inner text view, so handlers receive that view as
    /// sender and the selection length as the argument.
    /// </summary>
    public event EventHandler<int> TextSelected
    {
        add => textView.SelectionTextChanged += value;
        remove => textView.SelectionTextChanged -= value;
    }

    /// <summary>
    /// Holds an ImageView that can be taller than the container itself, placed at TopOffset so only
    /// part of the image lies within the container's measured height.
    /// </summary>
    private class ContainerImV : ViewGroup
    {
        private readonly ImageView imV; 
        
        public ContainerImV(Context context) : base(context)
        {
            imV = new ImageView(context);
            imV.SetScaleType(ImageView.ScaleType.CenterCrop);
            AddView(imV);
        }

        public Drawable Drawable => imV.Drawable;

        public float TopOffset { get; set; }

        /// <summary>
        /// The image height keeps the drawable's aspect ratio at the given width: a 1000x1500
        /// drawable at width 600 gives 900. Without a drawable the image is not measured.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (imV.Drawable == null)
            {
                return;
            }
            
            var width = GetDefaultSize(0, widthMeasureSpec);
            
            // высоту ImageView делаем автоматической через Scale
            var imWidth = imV.Drawable.IntrinsicWidth;
            // A drawable with zero intrinsic width would divide by zero here.
            var scale = (float)imV.Drawable.IntrinsicHeight / imWidth;
            ViewUtil.Measure(imV, width, (int)(width * scale));
        }
        
        /// <summary>
        /// The image is laid out at TopOffset, which is negative only for the bottom container.
        /// This moves the hidden upper part of the image above the container's top edge.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            ViewUtil.Layout(imV, 0, (int)TopOffset);
        }

        public void SetImageBitmap(Bitmap bm)
        {
            imV.SetImageBitmap(bm);
        }
    }

    private class TextViewWithSelectableText : TextView
    {
        public TextViewWithSelectableText(Context context) : base(context)
        {
        }

        public TextViewWithSelectableText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextViewWithSelectableText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public TextViewWithSelectableText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected TextViewWithSelectableText(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<int> SelectionTextChanged;

        /// <summary>
        /// Fires only for a non-empty selection, passing its length. For example, selecting
        /// characters 5 to 12 passes 7. A collapsed cursor does not fire.
        /// </summary>
        protected override void OnSelectionChanged(int selStart, int selEnd)
        {
            base.OnSelectionChanged(selStart, selEnd);
            if (selStart != selEnd)
            {
                SelectionTextChanged?.Invoke(this, selEnd - selStart);
            }
        }
    }

    #endregion

    #region Методы

    /// <summary>
    /// Height is the sum of the top slice, the text view if it is visible, and the bottom slice, in
    /// that order. OnLayout stacks them in the same order.
    /// </summary>
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        var width = GetDefaultSize(0, widthMeasureSpec);
        var height = 0;
            
        height += MeasureImV(width, false);
        
        if (ViewUtil.IsVisible(textView))
        {
            ViewUtil.Measure(textView, width);
            height += textView.MeasuredHeight;
        }
        
        height += MeasureImV(width, true);
        SetMeasuredDimension(width, height);
    }
    
    protected override void OnLayout(bool changed, int l, int t, int r, int b)
    {
        var y = 0;
        LayoutImV(topImV, 0, ref y);
        
        if (ViewUtil.IsVisible(textView))
        {
            ViewUtil.Layout(textView, 0, y);
            y += textView.MeasuredHeight;
        }
        
        LayoutImV(bottomImV, 0, ref y);
    }

    /// <summary>
    /// Shows the whole image. Setting top to 1 makes the top slice the full image height, and the
    /// text and bottom container are hidden, so they add no height.
    /// </summary>
    public void SetOriginal(Bitmap img)
    {
        topImV.SetImageBitmap(img);
        textView.Text = null;
        bottomImV.SetImageBitmap(null);
        ViewUtil.SetVisibility(textView, false);
        ViewUtil.SetVisibility(bottomImV, false);
        top = 1;
        
        RequestLayout();
    }

    /// <summary>
    /// The same bitmap goes into both containers. The text view is shown only when the text is
    /// non-empty, while the bottom slice is always shown.
    /// </summary>
    public void SetRecognized(Bitmap img, double top, double bottom, string text)
    {
        topImV.SetImageBitmap(img);
        bottomImV.SetImageBitmap(img);
        this.top = top;
        this.bottom = bottom;
        SetText(text ?? string.Empty);
        ViewUtil.SetVisibility(textView, !string.IsNullOrEmpty(text));
        ViewUtil.SetVisibility(bottomImV, true);
        
        RequestLayout();
    }
    
    /// <summary>
    /// Each image is scaled to the view width, and its height is cut to its slice of the page. For
    /// example, a 1000x2000 image at width 500 has scale 0.5. With top 0.3, the top slice is 600
    /// image px, giving 300 px. With bottom 0.6, the bottom slice is 800 image px, giving 400 px,
    /// and TopOffset is -(0.5*0.6*2000) = -600. A container that is hidden or has no drawable is
    /// measured with height 0.
    /// </summary>
    private int MeasureImV(int imWidth, bool isBottom)
    {
        var imV = isBottom ? bottomImV : topImV;
        
        // ImageView высчитываем вручную для корректных offset
        if (ViewUtil.IsVisible(imV) && imV.Drawable != null)
        {
            var imSize = new Size(imV.Drawable.IntrinsicWidth, imV.Drawable.IntrinsicHeight);
            var drawH = imSize.Height * (isBottom ? 1 - bottom : top); // координаты [0;1]
            var scale = (float)imWidth / imSize.Width;
            
            // Only the bottom container gets an offset. The top one keeps TopOffset 0, so it shows
            // the image from its upper edge.
            if (isBottom)
            {
                // смещение до отрисовки самой картинки на предыдущем
                imV.TopOffset = -(float)(scale * bottom * imSize.Height);
            }

            ViewUtil.Measure(imV, imWidth, (int)(drawH * scale));
        }
        else
        {
            ViewUtil.Measure(imV, imWidth, 0);
        }

        return imV.MeasuredHeight;
    }

    /// <summary>
    /// Skips hidden containers without advancing y, so hidden children leave no gap.
    /// </summary>
    private void LayoutImV(ContainerImV imV, int x, ref int y)
    {
        if (!ViewUtil.IsVisible(imV))
        {
            return;
        }
        
        ViewUtil.Layout(imV, x, y);
        y += imV.MeasuredHeight;
    }
    
    private int GetDimension(int dimenId)
    {
        return Context.Resources.GetDimensionInt(dimenId);
    }

    private void SetText(string text)
    {
        // The span indents only the first line, by 30dp, across the whole text.
        var spanText = new Android.Text.SpannableString(text);
        spanText.SetSpan(new LeadingMarginSpanStandard(first: ViewUtil.DpToPxInt(30), rest: 0), 0, spanText.Length(), Android.Text.SpanTypes.ExclusiveExclusive);

        textView.TextFormatted = spanText;
    }

    #endregion

    #region IScalable

    /// <summary>
    /// Scales the base 19sp text size. For example, scale 1.5 gives 28.5sp. The images are not
    /// affected.
    /// </summary>
    public void SetScale(float scale)
    {
        textView.SetTextSize(ComplexUnitType.Sp, TextSizeInSp * scale);
    }

    #endregion
}
