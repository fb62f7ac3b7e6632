/*
 * A two-option quick selector for the kind of order: "Дать сотруднику" at position 0 and
 * "Зафиксировать себе" at position 1. IsIncomingOrder maps a boolean onto that selected position.
 * Every item selection raises ValueChanged, and subscribers read IsIncomingOrder to get the new
 * value.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace PhoneBook.Droid.Modules.OrderControl.Creation {
    public class OrderTypeSelectionView : QuickSelectionPanel<OrderTypeSelectionView.Item> {
        public event EventHandler ValueChanged;


        /// <summary>Текущий выбор: заявка на споручение</summary>
        public bool IsIncomingOrder {
            // Any position other than 1 reads as false; the property depends on the order of
            // GetInitialItems.
            get => Adapter.SelectedPosition == 1;
            set => Adapter.SetSelectedPosition(value ? 1 : 0);
        }


        public OrderTypeSelectionView(Context context) : base(context) { }

        public OrderTypeSelectionView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public OrderTypeSelectionView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public OrderTypeSelectionView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected OrderTypeSelectionView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override IEnumerable<Item> GetInitialItems() {
            yield return new Item("Дать сотруднику");
            yield return new Item("Зафиксировать себе");
        }

        /// <summary>
        /// The event carries no value, and the selected item is ignored; listeners query
        /// IsIncomingOrder instead.
        /// </summary>
        protected override void OnItemSelected(Item item) => ValueChanged?.Invoke(this, EventArgs.Empty);


        public class Item : IItem {
            public string Title { get; }

            public Item(string title) {
                Title = title;
            }
        }
    }
}
