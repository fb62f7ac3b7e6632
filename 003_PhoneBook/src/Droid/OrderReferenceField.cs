/*
 * Shows a resolution's order reference as one coloured line: the order number in red, a space, the
 * resolution number in orange and an optional red " от date". SetData only stores the values and
 * requests a layout. The text is rebuilt during the measure pass (needLayout false), before the
 * base class measures the content. Rebuilding there lets the numbers be truncated to fit the width
 * the base class passes in. The date keeps its full width, and the two numbers share whatever
 * width remains.
 */
#nullable disable
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid
{
  public class OrderReferenceField : DecisionContentField
  {
    private string orderNumber;
    private string resolutionNumber;
    private DateTime? resolutionDate;
    private bool hasData;

    public OrderReferenceField(Context context)
      : base(context)
    {
    }

    public OrderReferenceField(Context context, IAttributeSet attrs)
      : base(context, attrs)
    {
    }

    public OrderReferenceField(Context context, IAttributeSet attrs, int defStyleAttr)
      : base(context, attrs, defStyleAttr)
    {
    }

    public OrderReferenceField(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
      : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected OrderReferenceField(IntPtr javaReference, JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Rebuilding before calling the base class means the base class measures the new text and not
    /// the old text.
    /// </summary>
    protected override void MeasureAndLayoutContent(int textW, bool needLayout, ref int y)
    {
      if (!needLayout)
        this.UpdateContent(textW);
      base.MeasureAndLayoutContent(textW, needLayout, ref y);
    }

    public void SetData(ResolutionOrderReference orderReference)
    {
      // A null reference clears every value, so the next measure pass sets empty content.
      if (orderReference == null)
      {
        this.orderNumber = (string) null;
        this.resolutionNumber = (string) null;
        this.resolutionDate = new DateTime?();
        this.hasData = false;
      }
      else
      {
        // A missing Order leaves the order number null, and the line then falls back to showing
        // the resolution number alone.
        this.orderNumber = orderReference.Order?.Number;
        this.resolutionNumber = orderReference.ResolutionNumber;
        this.resolutionDate = orderReference.ResolutionDate;
        this.hasData = true;
      }
      this.RequestLayout();
    }

    private void UpdateContent(int w)
    {
      if (!this.hasData)
      {
        this.Content = string.Empty;
      }
      else
      {
        bool hasOrderNumber = !string.IsNullOrEmpty(this.orderNumber);
        string orderText = this.orderNumber;
        string resolutionText = this.resolutionNumber;
        bool hasResolutionDate = this.resolutionDate.HasValue;
        // The text is measured at the content text size with the caption's typeface.
        TextPaint paint = new TextPaint()
        {
          AntiAlias = true,
          TextSize = this.ContentTextView.TextSize
        };
        paint.SetTypeface(this.TitleView.Typeface);
        int dateWidth = 0;
        string dateText = null;
        if (hasResolutionDate)
        {
          dateText = $" от {this.resolutionDate.Value:dd.MM.yyyy}";
          dateWidth = this.GetTitleWidth(dateText, paint);
        }
        SpannableStringBuilder contentBuilder = new SpannableStringBuilder();
        // The date is never truncated; only the width left after it is shared by the numbers.
        int textWidth = w - dateWidth;
        if (hasOrderNumber)
        {
          int orderWidth = this.GetTitleWidth(this.orderNumber, paint);
          string separator = " ";
          int separatorWidth = this.GetTitleWidth(separator, paint);
          int resolutionWidth = this.GetTitleWidth(this.resolutionNumber, paint);
          // When both numbers do not fit, the width left after the space is split evenly. A part
          // narrower than its half keeps its full width and passes the rest to the other. For
          // example, with textWidth 200 and a space 4 wide each half is 98; an order number 60 wide
          // keeps 60, and the resolution gets up to 136.
          if (orderWidth + resolutionWidth > textWidth)
          {
            int orderMaxWidth;
            int resolutionMaxWidth = orderMaxWidth = (textWidth - separatorWidth) / 2;
            if (orderWidth < orderMaxWidth)
            {
              orderMaxWidth = orderWidth;
              resolutionMaxWidth = Math.Min(resolutionWidth, textWidth - orderMaxWidth - separatorWidth);
            }
            // After the first branch resolutionMaxWidth is at most resolutionWidth, so this branch
            // only changes anything when the order number was at least its half.
            if (resolutionWidth < resolutionMaxWidth)
            {
              resolutionMaxWidth = resolutionWidth;
              orderMaxWidth = Math.Min(orderWidth, textWidth - separatorWidth - resolutionMaxWidth);
            }
            // The shortened text, ending in "...", is used only when TruncateText returns true;
            // otherwise the full number stays.
            if (Truncater.TruncateText(this.orderNumber, paint, this.ContentTextView.LineHeight, "...", orderMaxWidth, 1, out string truncated))
              orderText = truncated;
            if (Truncater.TruncateText(this.resolutionNumber, paint, this.ContentTextView.LineHeight, "...", resolutionMaxWidth, 1, out truncated))
              resolutionText = truncated;
          }
          this.AppendText(contentBuilder, orderText, ViewUtil.GetColor(Resource.Color.red_text, new float?()));
          // The space is given a transparent colour span, so it only adds spacing.
          this.AppendText(contentBuilder, separator, Color.Transparent);
          this.AppendText(contentBuilder, resolutionText, ViewUtil.GetColor(Resource.Color.orange_text, new float?()));
        }
        else
        {
          // With no order number the resolution number alone may use the whole width left after
          // the date.
          if (Truncater.TruncateText(this.resolutionNumber, paint, this.ContentTextView.LineHeight, "...", textWidth, 1, out string text))
            resolutionText = text;
          this.AppendText(contentBuilder, resolutionText, ViewUtil.GetColor(Resource.Color.orange_text, new float?()));
        }
        if (hasResolutionDate)
          this.AppendText(contentBuilder, dateText, ViewUtil.GetColor(Resource.Color.red_text, new float?()));
        this.ContentFormatted = contentBuilder;
      }
    }

    /// <summary>
    /// Lays out the text with int.MaxValue width so it never wraps, then returns the rounded width
    /// of its single line, using the caption view's spacing settings.
    /// </summary>
    private int GetTitleWidth(string text, TextPaint paint)
    {
      return (int) Math.Round(new StaticLayout(text, paint, int.MaxValue, Android.Text.Layout.Alignment.AlignNormal, this.TitleView.LineSpacingMultiplier, this.TitleView.LineSpacingExtra, this.TitleView.IncludeFontPadding).GetLineWidth(0));
    }

    private void AppendText(SpannableStringBuilder builder, string text, Color color)
    {
      // ExclusiveExclusive keeps the colour to exactly this piece of text, so text appended later
      // does not take it on.
      builder.Append(text, (Java.Lang.Object) new ForegroundColorSpan(color), SpanTypes.ExclusiveExclusive);
    }
  }
}
