/*
 * Search row for a contact that feeds the model's Fio and Department values to the shared profile
 * row base.
 */
using System;
using Android.Views;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class SearchContactViewHolder : BaseSearchProfileViewHolder<SubscriberForSearch>
    {
        public SearchContactViewHolder(View itemView, Action<BaseSearchViewHolder<SubscriberForSearch>> viewClick) : base(itemView, viewClick)
        {
        }

        protected override string Fio => Model.Fio;

        protected override string DepartmentName => Model.Department;
    }
}
