using Android.Content;
using Android.Graphics;
using Android.Views;

using AndroidX.Core.Content;

using AbstractRecyclerViewHolder = AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Базовый класс вью-холдера.
    /// </summary>
    public class BaseViewHolder : AbstractRecyclerViewHolder
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="itemView">Основная вью.</param>
        public BaseViewHolder(View itemView) : base(itemView)
        {
        }

        /// <summary>
        /// Taken from the item view, so resources follow the theme and configuration of the host
        /// screen.
        /// </summary>
        protected Context Context => ItemView.Context;

        /// <summary>
        /// Получить цвет.
        /// </summary>
        /// <param name="colorId">Идентификатор цвета.</param>
        /// <param name="alpha">Прозрачность.</param>
        /// <returns>Цвет.</returns>
        protected Color GetColor(int colorId, float? alpha = null)
        {
            return ViewUtil.GetColor(colorId, alpha);
        }

        protected Android.Content.Res.ColorStateList GetColorStateList(int resId)
        {
            return ContextCompat.GetColorStateList(Context, resId);
        }

        /// <summary>
        /// Получить размер, умножить на плотность.
        /// </summary>
        /// <param name="id">Идентификатор desimen resource.</param>
        /// <returns>Размер, умноженный на плотность.</returns>
        protected int GetDimensionInt(int id)
        {
            return Context.Resources.GetDimensionInt(id);
        }
    }

    /// <summary>
    /// Базовый класс вью-холдера.
    /// </summary>
    /// <typeparam name="DataViewT">Тип основной вью.</typeparam>
    public class BaseViewHolder<DataViewT> : BaseViewHolder
        where DataViewT : View
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="itemView">Основная вью.</param>
        public BaseViewHolder(DataViewT itemView) : base(itemView)
        {
        }

        /// <summary>
        /// Получить основную вью.
        /// </summary>
        public DataViewT ItemView => base.ItemView as DataViewT;
    }
}
