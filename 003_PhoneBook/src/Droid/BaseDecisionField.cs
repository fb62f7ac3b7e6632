/*
 * Abstract base for a field row that owns three children: a title label, an edit icon button and
 * an underline image. Initialize creates them and exposes them to subclasses through protected
 * properties. This class has no MeasureAndLayout, so subclasses position the children, using
 * VerticalOffset and EditButtonMarginLeft read from dimension resources. Setting Editable shows or
 * hides the edit button and then calls the OnEditableChanged hook; a click on the button goes to
 * the abstract OnEditButtonClick.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid;

public abstract class BaseDecisionField : BaseViewGroup
{
    public BaseDecisionField(Context context) : base(context)
    {
    }

    public BaseDecisionField(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public BaseDecisionField(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public BaseDecisionField(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected BaseDecisionField(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public string Title => TitleView.Text;

    public bool IsSeparatorVisible
    {
        get => Separator.IsVisible();
        set => ViewUtil.SetVisibility(Separator, value);
    }

    public bool Editable
    {
        get => EditButton.IsVisible();
        // Visibility is changed before the hook runs, so an override of OnEditableChanged already
        // sees the new EditButton state.
        set
        {
            ViewUtil.SetVisibility(EditButton, value);
            OnEditableChanged(value);
        }
    }

    protected int VerticalOffset { get; private set; }
    protected int EditButtonMarginLeft { get; private set; }

    protected TextView TitleView { get; private set; }
    protected ImageButton EditButton { get; private set; }
    protected ImageView Separator { get; private set; }

    protected override void Initialize()
    {
        base.Initialize();

        VerticalOffset = GetDimensionInt(Resource.Dimension.edittextspace);
        EditButtonMarginLeft = GetDimensionInt(Resource.Dimension.edittextUnderlinOffset);

        TitleView = new TextView(Context);
        TitleView.SetIncludeFontPadding(false);
        TitleView.SetTextSize(ComplexUnitType.Dip, 15);
        TitleView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        TitleView.SetTextColor(GetColor(Resource.Color.textPrimary0));
        AddView(TitleView);

        var paddingValue = GetDimensionInt(Resource.Dimension.standardMargin025);
        // A null background leaves only the icon drawn, and the padding enlarges the button's
        // bounds around it.
        EditButton = new ImageButton(Context) { Background = null };
        EditButton.SetImageResource(Resource.Drawable.ic_edit);
        EditButton.SetPadding(paddingValue, paddingValue, paddingValue, paddingValue);
        EditButton.Click += (_, _) => OnEditButtonClick();

        AddView(EditButton);

        Separator = new ImageView(Context);
        Separator.SetImageResource(Resource.Drawable.underline_edittext_mydesk);
        AddView(Separator);
    }

    protected abstract void OnEditButtonClick();

    public void SetTitle(string title)
    {
        TitleView.Text = title;
        // A null or empty title hides the label instead of leaving an empty text view in place.
        ViewUtil.SetVisibility(TitleView, !string.IsNullOrEmpty(TitleView.Text));
    }
    
    public void SetTitle(int resId)
    {
        SetTitle(Context.GetText(resId));
    }

    /// <summary>
    /// Empty by default; subclasses override it to react after the edit button's visibility has
    /// been set.
    /// </summary>
    protected virtual void OnEditableChanged(bool editable)
    {
    }
}
