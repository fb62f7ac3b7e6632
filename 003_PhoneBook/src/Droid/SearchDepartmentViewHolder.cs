/*
 * Search row for a department: it binds the separators and title, lets the base set the colours,
 * then shows the name, highlighted unless the row is pressed.
 */
using System;
using Android.Text;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class SearchDepartmentViewHolder : BaseSearchViewHolder<Department>
    {
        public SearchDepartmentViewHolder(View itemView, Action<BaseSearchViewHolder<Department>> viewClick) : base(itemView, viewClick)
        {
            TopSeparator = itemView.FindViewById<View>(Resource.Id.search_department_top_separator);
            TitleTv = itemView.FindViewById<TextView>(Resource.Id.search_department_title);
            BottomSeparator = itemView.FindViewById<View>(Resource.Id.search_department_bottom_separator);
        }

        protected override string LabelEmptyString => Context.GetString(Resource.String.search_item_empty_department);

        protected override void UpdateUI(bool animate, bool pressed = false)
        {
            base.UpdateUI(animate, pressed);

            var titleText = Model.Name;

            // An empty or null name shows the empty-department label, and a pressed row gets plain
            // text without highlight spans. In every other case the matched parts of the name are
            // coloured.
            if (string.IsNullOrEmpty(titleText))
            {
                TitleTv.Text = LabelEmptyString;
            }
            else if (pressed)
            {
                TitleTv.Text = titleText;
            }
            else
            {
                TitleTv.TextFormatted = GetHighlightedText(titleText, Highlighter);
            }
        }
    }
}
