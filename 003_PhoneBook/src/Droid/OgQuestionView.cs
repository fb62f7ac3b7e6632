/*
 * Shows a question block: an all-caps caption and an optional edit button on one row, the
 * multi-line question text below them, and a separator image at the bottom. Tapping the button
 * raises ChangeClicked. MeasureAndLayout runs twice over the same vertical chain, once measuring
 * (needLayout false) and then laying out. The layout pass positions the children using the sizes
 * from the measure pass. The height adds up the top margin, caption, caption gap, text and bottom
 * margin.
 */
#nullable disable
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
  public class OgQuestionView : BaseViewGroup
  {
    private TextView titleView;
    private Button editBtn;
    private TextView textView;
    private ImageView separator;

    public OgQuestionView(Context context)
      : base(context)
    {
    }

    public OgQuestionView(Context context, IAttributeSet attrs)
      : base(context, attrs)
    {
    }

    public OgQuestionView(Context context, IAttributeSet attrs, int defStyleAttr)
      : base(context, attrs, defStyleAttr)
    {
    }

    public OgQuestionView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
      : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected OgQuestionView(IntPtr javaReference, JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Shown or hidden through visibility; a hidden button is neither measured nor placed, and it
    /// then leaves the caption its full width.
    /// </summary>
    public bool Editable
    {
      get => ViewUtil.IsVisible(this.editBtn);
      set => ViewUtil.SetVisibility(this.editBtn, value);
    }

    protected override void Initialize()
    {
      base.Initialize();
      this.titleView = new TextView(this.Context)
      {
        Text = this.Context.GetText(Resource.String.caption_question)
      };
      this.titleView.SetAllCaps(true);
      this.titleView.SetIncludeFontPadding(false);
      this.titleView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
      this.titleView.SetTextSize(ComplexUnitType.Sp, 13f);
      this.titleView.SetTextColor(this.GetColor(Resource.Color.doc_text_lightest2, new float?()));
      this.AddView(this.titleView);
      // Removing the background, elevation, state animator, minimum sizes and horizontal padding
      // lets the button measure to about its text width, so it lines up flush with the right inner
      // offset.
      this.editBtn = new Button(this.Context)
      {
        Background = (Android.Graphics.Drawables.Drawable) null,
        Elevation = 0.0f,
        StateListAnimator = (Android.Animation.StateListAnimator) null,
        Text = this.Context.GetText(Resource.String.edit)
      };
      this.editBtn.SetMinWidth(0);
      this.editBtn.SetMinimumWidth(0);
      this.editBtn.SetMinHeight(0);
      this.editBtn.SetMinimumHeight(0);
      this.editBtn.SetPadding(0, this.editBtn.PaddingTop, 0, this.editBtn.PaddingBottom);
      this.editBtn.SetIncludeFontPadding(false);
      this.editBtn.SetAllCaps(false);
      this.editBtn.SetTypeface(Font.Regular, TypefaceStyle.Normal);
      this.editBtn.SetTextSize(ComplexUnitType.Sp, 15f);
      this.editBtn.SetTextColor(this.GetColorStateList(Resource.Drawable.doc_tokens));
      // Raised with this view as sender; with no subscribers the null-conditional call does
      // nothing.
      this.editBtn.Click += (EventHandler) ((sender, e) => this.ChangeClicked?.Invoke((object) this, EventArgs.Empty));
      this.AddView(this.editBtn);
      this.textView = new TextView(this.Context);
      this.textView.SetIncludeFontPadding(false);
      this.textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
      this.textView.SetTextSize(ComplexUnitType.Sp, 15f);
      this.textView.SetTextColor(this.GetColor(Resource.Color.doc_text_lighter, new float?()));
      // Unlike the caption, the question text may wrap over several lines within the inner width.
      this.textView.SetSingleLine(false);
      this.AddView(this.textView);
      this.separator = new ImageView(this.Context);
      this.separator.SetImageResource(Resource.Drawable.doc_separator);
      this.AddView(this.separator);
    }

    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
      int width = size.Width;
      int innerWidth = width - this.InnerOffsetHorizontal * 2;
      int y = this.GetDimensionInt(Resource.Dimension.OgQuestion_TopMargin);
      bool hasEditBtn = ViewUtil.IsVisible(this.editBtn);
      if (needLayout)
      {
        ViewUtil.Layout(this.titleView, this.InnerOffsetHorizontal, y);
        // The button is centred on the caption row; a caption 40 high and a button 30 high put it
        // at y + 5.
        if (hasEditBtn)
          ViewUtil.Layout(this.editBtn, width - this.editBtn.MeasuredWidth - this.InnerOffsetHorizontal, y + (this.titleView.MeasuredHeight - this.editBtn.MeasuredHeight) / 2);
      }
      else
      {
        int titleWidth = innerWidth;
        if (hasEditBtn)
        {
          ViewUtil.Measure(this.editBtn);
          // The caption loses the button width plus the OgQuestion_EditLeftOffset gap, so the two
          // cannot overlap.
          titleWidth -= this.GetDimensionInt(Resource.Dimension.OgQuestion_EditLeftOffset) + this.editBtn.MeasuredWidth;
        }
        ViewUtil.Measure(this.titleView, titleWidth);
      }
      // The text starts below the caption plus the OgQuestion_TitleBottomOffset gap; with a top
      // margin 12, a caption 18 high and a gap 8 it starts at 38.
      int textTop = y + (this.titleView.MeasuredHeight + this.GetDimensionInt(Resource.Dimension.OgQuestion_TitleBottomOffset));
      if (needLayout)
        ViewUtil.Layout(this.textView, this.InnerOffsetHorizontal, textTop);
      else
        ViewUtil.Measure(this.textView, innerWidth);
      // The bottom margin follows the text, and the separator is then placed so that its bottom
      // edge meets this total height.
      int totalHeight = textTop + (this.textView.MeasuredHeight + this.GetDimensionInt(Resource.Dimension.OgQuestion_BottomMargin));
      if (needLayout)
        ViewUtil.Layout(this.separator, this.InnerOffsetHorizontal, totalHeight - this.separator.MeasuredHeight);
      else
        ViewUtil.Measure(this.separator, innerWidth);
      return new Size(width, totalHeight);
    }

    public void SetData(OgQuestion question)
    {
      // A null question clears the text; otherwise Theme must be non-null, and the text reads as
      // the number, a dot and the theme name.
      this.textView.Text = question == null ? (string) null : question.Number + ". " + question.Theme.Name;
    }

    public event EventHandler ChangeClicked;
  }
}
