/*
 * Shows a "Срочность" title above a radio group of three choices and translates between the
 * checked button and CsdrListUrgencyEnum. Initialize builds the views, hooks the group's change
 * handler and checks the regular option by default. Every change of the checked button, whether
 * made by the user or through SelectedUrgency, comes back as UrgencyChanged. MeasureAndLayout
 * stacks the title and the group with 8 dp spacing.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid;

public class CsdrUrgencyView : BaseViewGroup
{
    TextView urgencyTitleView;
    RadioGroup urgencyRadioGroup;
    RadioButton usualRadioButton;
    RadioButton urgentlyRadioButton;
    RadioButton immediatelyRadioButton;

    /// <summary>
    /// Maps the checked button's id to Regular, Urgent or Immediate and back.
    /// </summary>
    public CsdrListUrgencyEnum SelectedUrgency
    {
        get
        {
            if (urgencyRadioGroup.CheckedRadioButtonId == usualRadioButton.Id)
                return CsdrListUrgencyEnum.Regular;
            else if (urgencyRadioGroup.CheckedRadioButtonId == urgentlyRadioButton.Id)
                return CsdrListUrgencyEnum.Urgent;
            else if (urgencyRadioGroup.CheckedRadioButtonId == immediatelyRadioButton.Id)
                return CsdrListUrgencyEnum.Immediate;

            // Reached when nothing is checked or the checked id matches none of the three buttons.
            return CsdrListUrgencyEnum.Unknown;
        }
        set
        {
            int? id = null;

            switch (value)
            {
                case CsdrListUrgencyEnum.Regular: id = usualRadioButton.Id; break;
                case CsdrListUrgencyEnum.Urgent: id = urgentlyRadioButton.Id; break;
                case CsdrListUrgencyEnum.Immediate: id = immediatelyRadioButton.Id; break;
            }

            // Unknown or any other value leaves the current selection untouched.
            if (id is not null)
                urgencyRadioGroup.Check(id.Value);
        }
    }

    public event EventHandler? UrgencyChanged;

    public CsdrUrgencyView(Context context) : base(context)
    {
    }

    public CsdrUrgencyView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public CsdrUrgencyView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public CsdrUrgencyView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected CsdrUrgencyView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        urgencyTitleView = UIFactory.CreateStepTextView(Context)
            .With(v => v.Text = "Срочность");
        AddView(urgencyTitleView);

        urgencyRadioGroup = new RadioGroup(Context);
        // Subscribed before the default Check below, so that initial selection also passes through
        // the handler.
        urgencyRadioGroup.CheckedChange += UrgencyRadioGroup_CheckedChange;
        AddView(urgencyRadioGroup);

        usualRadioButton = CreateRadioButton("Обычная");
        urgencyRadioGroup.AddView(usualRadioButton);

        urgentlyRadioButton = CreateRadioButton("Срочная");
        urgencyRadioGroup.AddView(urgentlyRadioButton);

        immediatelyRadioButton = CreateRadioButton("Незамедлительная");
        urgencyRadioGroup.AddView(immediatelyRadioButton);

        // Regular is the default, so SelectedUrgency reads Regular until something else is
        // checked.
        urgencyRadioGroup.Check(usualRadioButton.Id);
    }

    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
        // 8 dp is used for the top margin and for the gap below the title; at density 2 that is 16
        // px each, and no bottom margin is added.
        var verticalInset = ViewUtil.DpToPxInt(8f);

        var width = size.Width;
        var verticalOffset = verticalInset;

        if (needLayout)
            ViewUtil.Layout(urgencyTitleView, 0, verticalOffset);
        else
            ViewUtil.Measure(urgencyTitleView);
        verticalOffset += urgencyTitleView.MeasuredHeight + verticalInset;

        if (needLayout)
            ViewUtil.Layout(urgencyRadioGroup, 0, verticalOffset);
        else
            ViewUtil.Measure(urgencyRadioGroup, width);
        verticalOffset += urgencyRadioGroup.MeasuredHeight;
        return new Size(width, verticalOffset);
    }

    RadioButton CreateRadioButton(string title) 
    {
        var horizontalPadding = ViewUtil.DpToPxInt(12f);
        var rightPadding = 0;
        var verticalPadding = ViewUtil.DpToPxInt(11f);
        // The -1 and -2 are MATCH_PARENT width and WRAP_CONTENT height, so each option row spans
        // the group.
        return new RadioButton(Context)
        {
            Text = title,
            LayoutParameters = new RadioGroup.LayoutParams(-1, -2)
        }
        .With(v =>
        {
            v.SetIncludeFontPadding(false);
            v.SetTextColor(GetColor(Resource.Color.gray900));
            v.SetTextSize(ComplexUnitType.Sp, 17);
            v.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            v.SetButtonDrawable(Resource.Drawable.doc_checkbox_bg);
            // Left padding is 12 dp, right padding is 0 and top and bottom are 11 dp each; at
            // density 2 that gives 24 px on the left and 22 px above and below.
            v.SetPadding(horizontalPadding, verticalPadding, rightPadding, verticalPadding);
        });
    }

    void UrgencyRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
    {
        UrgencyChanged?.Invoke(this, EventArgs.Empty);
    }
}
