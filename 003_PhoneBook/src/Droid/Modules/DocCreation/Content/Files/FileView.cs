/*
 * Renders one file as a card: a number, a type icon, the name, a size line, a warning label and a
 * selection checkbox, all kept in step with a bound FileModel. MeasureAndLayout is called twice: a
 * pass with needLayout false measures each child, and a pass with needLayout true places them
 * using those stored sizes. SetData binds the model and pushes the checkbox state back into it.
 * Checkbox changes write FileModel.Selected, toggle the warning and raise SelectionChanged for the
 * owner.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Utility;
using Size = Android.Util.Size;
using static Android.Graphics.Typeface;
using PhoneBook.Droid.Modules.DocCreation.Models;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Files
{
    public class FileView : BaseViewGroup
    {
        public event EventHandler? SelectionChanged;

        /// <summary>
        /// Children are created in Initialize, so every member that touches them expects Initialize
        /// to have run.
        /// </summary>
        private TextView numberView;
        private ImageView iconView;
        private TextView titleView;
        private TextView sizeView;
        private TextView warningView;
        private CheckBox checkBox;

        /// <summary>
        /// Null until SetData is first called; the checkbox handler depends on this.
        /// </summary>
        private FileModel file;
        private readonly int bgCornerRadius = ViewUtil.DpToPxInt(8);

        public FileView(Context context) : base(context) { }
        public FileView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public FileView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FileView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected FileView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();
            ViewUtil.SetPadding(this, ViewUtil.DpToPxInt(12));

            var drawable = new GradientDrawable();
            drawable.SetCornerRadius(bgCornerRadius);
            drawable.SetColor(GetColor(Resource.Color.white));
            Background = drawable;
            Elevation = GetDimensionInt(Resource.Dimension.default_elevation);

            numberView = new TextView(Context);
            numberView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            numberView.SetTextSize(ComplexUnitType.Sp, 13);
            numberView.SetTextColor(GetColor(Resource.Color.medium_gray));
            AddView(numberView);

            iconView = new ImageView(Context);
            AddView(iconView);

            titleView = new TextView(Context);
            titleView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 17);
            titleView.SetTextColor(GetColor(Resource.Color.medium_gray));
            AddView(titleView);

            sizeView = new TextView(Context);
            sizeView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            sizeView.SetTextSize(ComplexUnitType.Sp, 12);
            sizeView.SetTextColor(GetColor(Resource.Color.paleBlue));
            AddView(sizeView);

            warningView = new TextView(Context);
            warningView.Text = "Страницы не будут созданы";
            warningView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            warningView.SetTextSize(ComplexUnitType.Sp, 13);
            warningView.SetTextColor(GetColor(Resource.Color.termBlue));
            AddView(warningView);

            checkBox = new CheckBox(Context);
            checkBox.SetButtonDrawable(Resource.Drawable.custom_check_box_template);
            checkBox.CheckedChange += CheckBox_CheckedChange;
            AddView(checkBox);

            // The checkbox starts unchecked, so the warning shows until SetData binds a selected
            // file.
            UpdateWarningVisibility();
        }

        /// <summary>
        /// The layout branches reuse MeasuredWidth/MeasuredHeight from the measure pass, so the
        /// pass with needLayout false must run first at the current width.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int spacingX = ViewUtil.DpToPxInt(8);
            int width = size.Width;
            int top = PaddingTop;
            int left = PaddingLeft;

            if (needLayout)
            {
                ViewUtil.Layout(numberView, left, top);
            }
            else
            {
                ViewUtil.Measure(numberView);
            }
            // The number column gets a fixed 9dp instead of numberView's measured width, so the
            // icon lines up in every row whatever the number's length.
            left += ViewUtil.DpToPxInt(9) + spacingX;

            if (needLayout)
            {
                ViewUtil.Layout(iconView, left, top);
            }
            else
            {
                ViewUtil.Measure(iconView);
            }
            left += iconView.MeasuredWidth + spacingX;

            if (!needLayout)
            {
                ViewUtil.Measure(checkBox);
            }
            // The checkbox is pinned to the right padding edge, and the text column gets whatever
            // lies between the icon and the box.
            int right = width - checkBox.MeasuredWidth - this.PaddingRight;
            if (needLayout)
            {
                ViewUtil.Layout(checkBox, right, top);
            }
            right -= spacingX;

            int bottom = top + checkBox.MeasuredHeight;
            // For example, with left at 120 and right at 360, the title, size and warning wrap
            // within 240px.
            int w = right - left;

            if (needLayout)
            {
                ViewUtil.Layout(titleView, left, top);
            }
            else
            {
                ViewUtil.Measure(titleView, w);
            }
            top += titleView.MeasuredHeight + ViewUtil.DpToPxInt(2);

            if (needLayout)
            {
                ViewUtil.Layout(sizeView, left, top);
            }
            else
            {
                ViewUtil.Measure(sizeView, w);
            }
            top += sizeView.MeasuredHeight;

            // The warning and its 8dp gap count toward the height only while the label is visible.
            if (ViewUtil.IsVisible(warningView))
            {
                top += ViewUtil.DpToPxInt(8);
                if (needLayout)
                {
                    ViewUtil.Layout(warningView, left, top);
                }
                else
                {
                    ViewUtil.Measure(warningView, w);
                }
                top += warningView.MeasuredHeight;
            }

            // Height is the taller of the text column and the checkbox: a column ending at 100
            // beside a box bottom of 120 gives 120 plus PaddingBottom.
            if (top < bottom)
            {
                top = bottom;
            }
            top += this.PaddingBottom;

            return new Size(width, top);
        }

        public void SetData(FileModel file)
        {
            this.file = file;

            // A custom name, when present, replaces the real name in both the icon lookup and the
            // title.
            var fileName = file.CustomName ?? file.Name;
            iconView.SetImageResource(FileIconUtils.GetFileIconId(fileName));

            titleView.Text = fileName;
            sizeView.Text = FileSizeUtils.GetFileSize(file.Size);

            // A file that is not Allowed always shows unchecked, even if it was marked Selected.
            checkBox.Checked = file.Allowed && file.Selected;
            // If setting Checked changed the box, CheckedChange has already synced the model. This
            // branch covers the case where the box was already unchecked but the model still said
            // Selected, so the model is corrected and the owner is told once.
            if (file.Selected != checkBox.Checked)
            {
                file.Selected = checkBox.Checked;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
            UpdateWarningVisibility();
        }

        public void SetNumber(int number)
        {
            numberView.Text = $"{number}";
        }

        /// <summary>
        /// Uses the same corner radius as the background so the reported shadow extent matches the
        /// drawn card.
        /// </summary>
        public Rect GetShadowOffsets()
        {
            return ViewUtil.GetShadowOffsets(Elevation, bgCornerRadius);
        }

        /// <summary>
        /// Only enables or disables user interaction; the checked state and the model are
        /// unchanged.
        /// </summary>
        public void SetCheckBoxState(bool enabled)
        {
            checkBox.Enabled = enabled;
        }

        private void UpdateWarningVisibility()
        {
            // The warning is shown whenever the file is not checked.
            ViewUtil.SetVisibility(warningView, !checkBox.Checked);
        }

        private void CheckBox_CheckedChange(object? sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The null check ignores changes before any file is bound. The equality check skips
            // writes when the model already matches, such as a box synced from a model that was
            // already selected.
            if (file != null && file.Selected != e.IsChecked)
            {
                file.Selected = e.IsChecked;
                UpdateWarningVisibility();

                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
