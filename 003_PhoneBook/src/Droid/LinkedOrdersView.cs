/*
 * Shows a rounded, framed row with a document-to-order icon, a fixed caption, the total number of
 * linked orders and an arrow. The outer view holds one inner ContentView, which it creates in
 * Initialize. It forwards InnerOffsetHorizontal and SetData to that inner view, so both work only
 * after Initialize has run. ContentView builds its four children once. On every pass it measures
 * all of them and derives the row height. Only when layout is requested does it place the icon and
 * caption from the left and the arrow and count from the right.
 */
#nullable disable
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.Orders;
using Utility.ContextExtension;
using Utility.Scalable;

namespace PhoneBook.Droid
{
  public class LinkedOrdersView : ScalableContainerLayout
  {
    /// <summary>
    /// Created in Initialize and null until then; every public member below goes through it.
    /// </summary>
    private LinkedOrdersView.ContentView contentView;

    public LinkedOrdersView(Context context)
      : base(context)
    {
    }

    public LinkedOrdersView(Context context, IAttributeSet attrs)
      : base(context, attrs)
    {
    }

    public LinkedOrdersView(Context context, IAttributeSet attrs, int defStyleAttr)
      : base(context, attrs, defStyleAttr)
    {
    }

    public LinkedOrdersView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
      : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected LinkedOrdersView(IntPtr javaReference, JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Forwards to the inner view, whose layout uses this value as the left edge of the icon.
    /// </summary>
    public int InnerOffsetHorizontal
    {
      get => this.contentView.InnerOffsetHorizontal;
      set => this.contentView.InnerOffsetHorizontal = value;
    }

    /// <summary>
    /// The base initialization runs first, so the inner view is added after whatever the base set
    /// up.
    /// </summary>
    protected override void Initialize()
    {
      base.Initialize();
      this.contentView = new LinkedOrdersView.ContentView(this.Context);
      this.AddView(this.contentView);
    }

    /// <summary>
    /// Only the order total is shown; the caption is fixed text set in ContentView.Initialize.
    /// </summary>
    public void SetData(DocumentOrdersCount documentOrdersCount) => this.contentView.SetData(documentOrdersCount);

    /// <summary>
    /// Lays out one horizontal row whose height comes from its text children; its width is whatever
    /// size the parent passes in.
    /// </summary>
    private class ContentView : BaseViewGroup
    {
      private ImageView orderToDocView;
      private TextView titleView;
      private TextView orderCountView;
      private ImageView arrowView;

      public ContentView(Context context)
        : base(context)
      {
      }

      protected override void Initialize()
      {
        base.Initialize();
        GradientDrawable gradientDrawable = new GradientDrawable();
        gradientDrawable.SetColor((int) this.GetColor(Resource.Color.own_frame, new float?()));
        gradientDrawable.SetCornerRadius(this.GetDimension(Resource.Dimension.OuterRadius));
        this.Background = (Drawable) gradientDrawable;
        this.orderToDocView = new ImageView(this.Context);
        this.orderToDocView.SetImageResource(Resource.Drawable.order_to_document);
        this.AddView(this.orderToDocView);
        this.titleView = new TextView(this.Context);
        this.titleView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        this.titleView.SetTextColor(this.GetColor(Resource.Color.doc_text, new float?()));
        this.titleView.SetTextSize(ComplexUnitType.Sp, 15f);
        this.titleView.Text = this.Context.GetText(Resource.String.document_orders);
        this.AddView(this.titleView);
        this.orderCountView = new TextView(this.Context);
        this.orderCountView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
        this.orderCountView.SetTextColor(this.GetColor(Resource.Color.red_normal, new float?()));
        this.orderCountView.SetTextSize(ComplexUnitType.Sp, 17f);
        this.AddView(this.orderCountView);
        this.arrowView = new ImageView(this.Context);
        this.arrowView.SetImageResource(Resource.Drawable.arrow_left_ios);
        this.arrowView.SetColorFilter(this.GetColor(Resource.Color.orange_normal, new float?()));
        this.AddView(this.arrowView);
      }

      /// <summary>
      /// Measuring happens on every call, so a layout pass always uses fresh child sizes.
      /// </summary>
      protected override Size MeasureAndLayout(Size size, bool needLayout)
      {
        int width = size.Width;
        int dimensionInt1 = this.GetDimensionInt(Resource.Dimension.LinkedOrderView_OffsetVertical);
        int dimensionInt2 = this.GetDimensionInt(Resource.Dimension.LinkedOrderView_InnerVertical);
        int dimensionInt3 = this.GetDimensionInt(Resource.Dimension.LinkedOrderView_InnerHorizontal);
        ViewUtil.Measure(this.orderToDocView);
        ViewUtil.Measure(this.titleView);
        ViewUtil.Measure(this.orderCountView);
        ViewUtil.Measure(this.arrowView);
        // The row height is the taller of the two texts plus the inner vertical gap above and
        // below; with texts 40 and 46 high and a gap of 12 this gives 46 + 24 = 70.
        int height = Math.Max(this.titleView.MeasuredHeight, this.orderCountView.MeasuredHeight) + dimensionInt2 * 2;
        if (needLayout)
        {
          int x1 = this.InnerOffsetHorizontal;
          // Each child is centred vertically by halving the space left over inside the row height.
          ViewUtil.Layout(this.orderToDocView, x1, (height - this.orderToDocView.MeasuredHeight) / 2);
          int x2 = x1 + this.orderToDocView.MeasuredWidth + dimensionInt3;
          ViewUtil.Layout(this.titleView, x2, (height - this.titleView.MeasuredHeight) / 2);
          int num = x2 + this.titleView.MeasuredWidth + dimensionInt3;
          // The arrow sits at the right edge, inset by the LinkedOrderView_OffsetVertical
          // dimension; with width 500, inset 16 and an arrow 24 wide it starts at 460.
          int x3 = width - dimensionInt1 - this.arrowView.MeasuredWidth;
          ViewUtil.Layout(this.arrowView, x3, (height - this.arrowView.MeasuredHeight) / 2);
          // The count sits to the left of the arrow with the inner horizontal gap between them;
          // continuing the example, a gap of 8 and a count 30 wide start it at 422.
          int x4 = x3 - (dimensionInt3 + this.orderCountView.MeasuredWidth);
          ViewUtil.Layout(this.orderCountView, x4, (height - this.arrowView.MeasuredHeight) / 2);
        }
        return new Size(width, height);
      }

      public void SetData(DocumentOrdersCount documentOrdersCount)
      {
        // Dereferences the argument directly, so it must not be null.
        this.orderCountView.Text = documentOrdersCount.Total.ToString();
      }
    }
  }
}
