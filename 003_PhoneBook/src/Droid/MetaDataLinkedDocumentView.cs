/*
 * Shows one caption-sized line of a linked document's number, an optional " от date" suffix and an
 * optional "show more" note. The measure pass (needLayout false) gives the date and the visible
 * note their natural widths. If the number does not fit in what is left, it is remeasured narrower
 * and ellipsized at the end. The layout pass then places the three texts left to right at the top.
 * It relies on the widths from the preceding measure pass and computes none of its own.
 */
#nullable disable
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
  public class MetaDataLinkedDocumentView : BaseViewGroup
  {
    private TextView docNumberTextView;
    private TextView docRegDateTextView;
    private TextView moreTextView;

    public MetaDataLinkedDocumentView(Context context)
      : base(context)
    {
    }

    public MetaDataLinkedDocumentView(Context context, IAttributeSet attrs)
      : base(context, attrs)
    {
    }

    public MetaDataLinkedDocumentView(Context context, IAttributeSet attrs, int defStyleAttr)
      : base(context, attrs, defStyleAttr)
    {
    }

    public MetaDataLinkedDocumentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
      : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected MetaDataLinkedDocumentView(IntPtr javaReference, JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Toggles the note's visibility; while it is hidden it takes no width in the measure pass and
    /// is not placed.
    /// </summary>
    public bool CanShowMoreItems
    {
      get => ViewUtil.IsVisible(this.moreTextView);
      set => ViewUtil.SetVisibility(this.moreTextView, value);
    }

    protected override void Initialize()
    {
      // Each text is single-line, and its size is taken in pixels from the caption dimension
      // resource.
      TextView createTextView(Context context, Color textColor)
      {
        TextView view = new TextView(context);
        view.SetTextSize(ComplexUnitType.Px, context.Resources.GetDimension(Resource.Dimension.TextSize_caption));
        view.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        view.SetTextColor(textColor);
        view.SetSingleLine();
        return view;
      }

      base.Initialize();
      TextView textView1 = createTextView(this.Context, this.GetColor(Resource.Color.doc_text_lighter, new float?()));
      // Only the number is ellipsized, because it is the one text that gets squeezed in the
      // measure pass.
      textView1.Ellipsize = TextUtils.TruncateAt.End;
      this.docNumberTextView = textView1;
      this.AddView(this.docNumberTextView);
      this.docRegDateTextView = createTextView(this.Context, this.GetColor(Resource.Color.grey, new float?(0.64f)));
      this.AddView(this.docRegDateTextView);
      this.moreTextView = createTextView(this.Context, this.GetColor(Resource.Color.grey, new float?(0.64f)));
      // The leading space separates the note from the date or number before it.
      this.moreTextView.Text = " " + this.Context.GetText(Resource.String.doc_show_more_linked_docs);
      this.AddView(this.moreTextView);
    }

    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
      int width = size.Width;
      if (needLayout)
      {
        // Children sit side by side at y 0, each starting where the previous one's measured width
        // ends.
        int x = this.InnerOffsetHorizontal;
        ViewUtil.Layout(this.docNumberTextView, x, 0);
        int dateLeft = x + this.docNumberTextView.MeasuredWidth;
        ViewUtil.Layout(this.docRegDateTextView, dateLeft, 0);
        int moreLeft = dateLeft + this.docRegDateTextView.MeasuredWidth;
        if (ViewUtil.IsVisible(this.moreTextView))
          ViewUtil.Layout(this.moreTextView, moreLeft, 0);
      }
      else
      {
        int innerWidth = width - this.InnerOffsetHorizontal * 2;
        ViewUtil.Measure(this.docNumberTextView);
        ViewUtil.Measure(this.docRegDateTextView);
        // With an inner width of 300, a date 80 wide and a visible note 100 wide, the number gets
        // at most 120; a number measured at 150 is then remeasured to 120 and ellipsized.
        int numberMaxWidth = innerWidth - this.docRegDateTextView.MeasuredWidth;
        if (ViewUtil.IsVisible(this.moreTextView))
        {
          ViewUtil.Measure(this.moreTextView);
          numberMaxWidth -= this.moreTextView.MeasuredWidth;
        }
        if (this.docNumberTextView.MeasuredWidth > numberMaxWidth)
          ViewUtil.Measure(this.docNumberTextView, numberMaxWidth);
      }
      // The height is the tallest of the three measured heights, and the note counts even while it
      // is hidden.
      int height = new int[3]
      {
        this.docNumberTextView.MeasuredHeight,
        this.docRegDateTextView.MeasuredHeight,
        this.moreTextView.MeasuredHeight
      }.Max();
      return new Size(width, height);
    }

    /// <summary>
    /// The argument must not be null; a missing registration date leaves the date text empty.
    /// </summary>
    public void SetData(LinkedDocument document)
    {
      this.docNumberTextView.Text = document.Number;
      this.docRegDateTextView.Text = document.RegDate.HasValue
        ? $" от {document.RegDate:dd.MM.yyyy}"
        : string.Empty;
    }
  }
}
