using Android.Views;
using Android.Widget;

using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Вью-холдер, отображающий профайл сотрудника с сигналом об автоматическом черновике в документе.
    /// </summary>
    /// <typeparam name="ItemT">Тип элемента данных адаптера.</typeparam>
    public class OrderSearchProfileViewHolder<ItemT> : BaseSearchProfileViewHolder<ItemT>
        where ItemT : IUser
    {
        private readonly TextView autoSticker;

        /// <inheritdoc/>
        public OrderSearchProfileViewHolder(View itemView, System.Action<BaseSearchViewHolder<ItemT>> viewClick)
            : base(itemView, viewClick)
        {
            autoSticker = itemView.FindViewById<TextView>(Resource.Id.autoSticker);
            StickerHelper.SetAutoStickerStyle(autoSticker);
        }

        /// <summary>
        /// Признак, что след выбора сотрудника на элементе списка отображаться не будет.
        /// </summary>
        public bool PressAnimationDisabled { get; set; }

        /// <summary>
        /// Признак, что сотрудник является автором черновика.
        /// </summary>
        public bool IsAuto
        {
            set => autoSticker.SetVisibility(value);
        }

        /// <summary>
        /// ФИО сотрудника.
        /// </summary>
        protected override string Fio => string.IsNullOrEmpty(Model.Name) ? Model.ShortName : Model.Name;

        protected override string DepartmentName => Model.OrgName;

        protected override void UpdateUI(bool animate, bool pressed = false)
        {
            var documentUser = Model as DocumentUser;
            // Only DocumentUser items can be disabled; any other IUser is always shown at full
            // opacity.
            var disabled = documentUser == null ? false : documentUser.Disabled;
            // Dimming is applied on every UI update, including plain rebinds, so recycled rows
            // lose the faded look of the previous item.
            TitleTv.Alpha = SubtitleTv.Alpha = disabled ? 0.5f : 1;

            if (PressAnimationDisabled)
            {
                // Forcing both off keeps multi-select rows in the normal colours even while a
                // finger is on them.
                animate = pressed = false;
            }

            base.UpdateUI(animate, pressed);
        }
    }
}
