using System;
using System.Collections.Generic;
using System.Linq;

using AndroidX.RecyclerView.Widget;

using PhoneBook.Core;
using PhoneBook.Core.Utility;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Адаптер, который умеет отображать список сотрудников в <see cref="IUser"/>.
    /// </summary>
    /// <typeparam name="ItemT">Тип элемента данных адаптера(например, <see cref="User"/> или <see cref="DocumentUser"/>).</typeparam>
    public class UserSearchAdapter<ItemT> : RecyclerView.Adapter
        where ItemT : IUser
    {
        /// <summary>
        /// Идентификатор вьюхолдера для пользователя.
        /// </summary>
        protected const int UserItemViewType = 0;

        /// <summary>
        /// Kept apart from Data so a selection survives ClearData and paging; entries are matched
        /// by Identifier, not by reference.
        /// </summary>
        private readonly List<ItemT> multiSelectedUsers = new List<ItemT>();

        private string searchQuery;

        /// <summary>
        /// Конструтор.
        /// </summary>
        public UserSearchAdapter()
        {
            SearchHighlighter = new SearchHighlighter();
            Data = new List<ItemT>();
        }

        /// <summary>
        /// Событие выполняется при тапе по элементу в однооборной выборке.
        /// </summary>
        public event EventHandler<ItemT> Selected;

        /// <summary>
        /// Событие выполняется при тапе по элементу в многооборной выборке при выборе пользователя.
        /// </summary>
        public event EventHandler<ItemT> MultiSelected;

        /// <summary>
        /// Событие выполняется при тапе по элементу в многооборной выборке при отмене выбора пользователя.
        /// </summary>
        public event EventHandler<ItemT> MultiDeselected;

        /// <summary>
        /// Событие выполняется когда высвечивается последний элемент в выборке
        /// </summary>
        public event EventHandler LastItemReached;

        /// <summary>
        /// Запрос поиска, который будет подсвечен.
        /// </summary>
        public string SearchQuery
        {
            get => searchQuery;
            set
            {
                // The highlighter is updated at once, but rows already bound keep their old
                // highlighting until they are rebound.
                searchQuery = value;
                SearchHighlighter.SetQuery(searchQuery);
            }
        }

        /// <summary>
        /// Признак, показывающий является ли выборка многооборной.
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Получить список выбранных сотрудников.
        /// </summary>
        /// <returns>Список выбранных сотрудников.</returns>
        public List<ItemT> GetMultiSelectedUsers() => new List<ItemT>(multiSelectedUsers);

        /// <summary>
        /// Установить список выбранных сотрудников.
        /// </summary>
        /// <param name="users">Список выбранных сотрудников.</param>
        public void SetMultiSelectedUsers(List<ItemT> users)
        {
            // Replaces the selection without refreshing visible rows; their check marks change
            // only when the rows are rebound.
            multiSelectedUsers.Clear();
            multiSelectedUsers.AddRange(users);
        }

        /// <summary>
        /// Выполняет подсветку поиска.
        /// </summary>
        protected SearchHighlighter SearchHighlighter { get; }

        /// <summary>
        /// Признак, нужно ли подсвечивать в названии подразделения часть, соответствующую поисковому запросу.
        /// </summary>
        protected virtual bool HighlightSearchQueryInDepartment => true;

        /// <summary>
        /// Получить количество дополнительных элементов, отображаемых в адаптере.
        /// </summary>
        protected virtual int HeadersCount => 0;

        private List<ItemT> Data { get; }

        public override int ItemCount => HeadersCount + Data.Count;

        public override int GetItemViewType(int position) => UserItemViewType;

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            if (viewType == UserItemViewType)
            {
                var view = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.searchuser_viewholder_orderusersearchprofile, parent, false);
                var viewHolder = new OrderSearchProfileViewHolder<ItemT>(view, OnItemSelected)
                {
                    PressAnimationDisabled = MultiSelect,
                    HighlightSearchQueryInDepartment = HighlightSearchQueryInDepartment
                };
                // MultiSelect is read when a holder is created, so changing it later does not
                // affect holders already made.
                viewHolder.SetMultiSelectVisible(MultiSelect);
                return viewHolder;
            }

            throw new NotSupportedException();
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            if (GetItemViewType(position) == UserItemViewType)
            {
                var searchUserViewHolder = holder as OrderSearchProfileViewHolder<ItemT>;
                var user = GetItem(position);
                searchUserViewHolder.SetData(GetItem(position), false, true, SearchHighlighter, true);
                // Selection is matched by Identifier, so the same user from another page or a new
                // search still shows as selected.
                searchUserViewHolder.SetMultiSelected(multiSelectedUsers.Any(x => x.Identifier == user.Identifier));
            }

            // Fires each time the last position is bound, including on rebinds, so the listener
            // must tolerate repeated calls while a page is loading.
            if (position == ItemCount - 1)
            {
                LastItemReached?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Добавить данные к уже имеющимся.
        /// </summary>
        /// <param name="newData">Входящие данные.</param>
        public void AddData(List<ItemT> newData)
        {
            // New items are inserted after the headers and the existing users; for example, with 0
            // headers and 20 users, 10 new ones take positions 20 to 29.
            int oldItemCount = ItemCount;
            Data.AddRange(newData);
            NotifyItemRangeInserted(oldItemCount, newData.Count);
        }

        /// <summary>
        /// Очистить данные адаптера.
        /// </summary>
        public void ClearData()
        {
            // The removed range also includes the header positions.
            int oldItemCount = ItemCount;
            Data.Clear();
            NotifyItemRangeRemoved(0, oldItemCount);
        }

        /// <summary>
        /// Выполняет снятие выделения с выбранного пользователя.
        /// </summary>
        /// <param name="identifier">Идентификатор пользователя.</param>
        public void DeselectUser(string identifier)
        {
            // Only the selection list changes; no row is refreshed and MultiDeselected is not
            // raised.
            var userForDeselect = multiSelectedUsers.FirstOrDefault(x => x.Identifier == identifier);
            if (userForDeselect != null)
            {
                multiSelectedUsers.Remove(userForDeselect);
            }
        }

        /// <summary>
        /// Converts an adapter position into a Data index; for example, with 1 header, position 3
        /// is Data[2].
        /// </summary>
        protected ItemT GetItem(int position) => Data[position - HeadersCount];

        protected void OnItemSelected(BaseSearchViewHolder<ItemT> holder)
        {
            var user = holder.Model;
            if (MultiSelect)
            {
                var sameUser = multiSelectedUsers.FirstOrDefault(x => x.Identifier == user.Identifier);
                if (sameUser != null)
                {
                    // Removes the stored instance, which may be a different object than the tapped
                    // model with the same Identifier; that stored instance is the one passed to
                    // MultiDeselected.
                    multiSelectedUsers.Remove(sameUser);
                    holder.SetMultiSelected(false);
                    MultiDeselected?.Invoke(this, sameUser);
                }
                else
                {
                    multiSelectedUsers.Add(user);
                    holder.SetMultiSelected(true);
                    MultiSelected?.Invoke(this, user);
                }
            }
            else
            {
                Selected?.Invoke(this, user);
            }
        }
    }
}
