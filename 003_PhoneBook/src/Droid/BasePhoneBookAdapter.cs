/*
 * Shows one title row at position 0, followed by one row per department, so every department
 * position is one higher than its list index. GetItemViewType and ItemCount build that layout from
 * TitleCount. GetDepartment maps a position back to its list index. OnCreateViewHolder gives each
 * department row a callback that looks up the department when the row is tapped and raises
 * DepartmentClicked. SetTitleData and SetData store new values and notify the view.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class BasePhoneBookAdapter : RecyclerView.Adapter
    {
        protected enum ViewType
        {
            Title,
            Data
        }

        /// <summary>
        /// Number of header rows ahead of the departments. GetDepartment subtracts a literal 1, so
        /// the two must stay in step.
        /// </summary>
        private const int TitleCount = 1;

        public event System.EventHandler<Department> DepartmentClicked;

        protected Context Context => global::Android.App.Application.Context;        

        protected List<Department> Departments { get; private set; }

        protected virtual bool IsSmallTitleTextSize => true;

        /// <summary>
        /// With Departments null the count is 1, so only the title row shows; with 3 departments it
        /// is 4.
        /// </summary>
        public override int ItemCount => TitleCount + (Departments?.Count ?? 0);
        private string title;
        public override int GetItemViewType(int position)
        {
            var viewType = ViewType.Data;
            if (position < TitleCount)
            {
                viewType =  ViewType.Title;
            }
            return (int)viewType;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (GetItemViewType(position) != (int)ViewType.Title)
            {
                (holder as DepartmentViewHolder).SetData(GetDepartment(position).Name, position != ItemCount - 1);
            }
            else
            {
                (holder as TitleViewHolder).SetTitle(title);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((ViewType)viewType)
            {
                case ViewType.Title:
                    var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.phone_book_title, parent, false);
                    return new TitleViewHolder(view, title, IsSmallTitleTextSize);
                case ViewType.Data:
                    view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.department_pre_content, parent, false);
                    // The department is looked up when the click happens, from the position the
                    // holder reports, so the lookup uses whatever list SetData last stored.
                    return new DepartmentViewHolder(view, position => DepartmentClicked?.Invoke(this, GetDepartment(position)));
                default:
                    return null;
            }
        }

        protected Department GetDepartment(int position)
        {
            // Position 1 maps to Departments[0]; position 0 is the title and must never reach this
            // method.
            return Departments[position - 1];
        }

        public void SetTitleData(string title)
        {
            this.title = title;
            // Refreshes the title row at position 0.
            NotifyItemRangeChanged(0, TitleCount);
        }

        public void SetData(List<Department> departments)
        {
            Departments = departments;

            // The whole data set is notified, so a list that changed size is reflected too.
            NotifyDataSetChanged();
        }
    }
}
