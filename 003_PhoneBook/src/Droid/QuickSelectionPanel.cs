/*
 * Shows a horizontal, scrollable row of single-line text chips with one chip marked as selected,
 * for subclasses that supply the items and react to a choice. The nested ItemAdapter owns the item
 * list and the selected index, and it styles each chip from that index. A tap moves the selection
 * and raises ItemSelected, which the panel forwards to the abstract OnItemSelected. Padding set on
 * the panel is passed to the adapter as margins for the outer chips.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
	public abstract class QuickSelectionPanel<ItemT> : BaseViewGroup where ItemT : QuickSelectionPanel<ItemT>.IItem
	{
		public interface IItem
		{
			string Title { get; }
		}

		protected class ItemAdapter : RecyclerView.Adapter, IItemMarginAdapter
		{
			/// <summary>
			/// Starts at 0, so the first item shows as selected before any tap; SetItems does not
			/// change it.
			/// </summary>
			public int SelectedPosition { get; private set; }
			public int OffsetLeft { get; set; }
			public int OffsetTop { get; set; }
			public int OffsetRight { get; set; }
			public int OffsetBottom { get; set; }

			readonly List<ItemT> items = new List<ItemT>();
			public event System.EventHandler<ItemT> ItemSelected;

			public override int ItemCount => items.Count;

			public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
			{
				var tv = new TextView(((View)parent).Context) { Gravity = GravityFlags.Center, TextAlignment = TextAlignment.Center };
				tv.SetIncludeFontPadding(false);
				tv.SetPaddingHorizontal(ViewUtil.DpToPxInt(16));
				tv.SetPaddingVertical(ViewUtil.DpToPxInt(6));
				tv.SetSingleLine();
				tv.SetTypeface(Font.Medium, TypefaceStyle.Normal);
				tv.SetTextSize(ComplexUnitType.Sp, 15);
				var vh = new BaseViewHolder<TextView>(tv);
				vh.ItemView.Click += (a, b) =>
				{
					// NoPosition is returned when the holder is no longer bound to an adapter
					// item, so such taps are ignored instead of indexing the list.
					var position = vh.AbsoluteAdapterPosition;
					if (position == RecyclerView.NoPosition)
						return;
					SetSelectedPosition(position);
					var item = items[position];
					ItemSelected?.Invoke(this, item);
				};
				return vh;
			}

			public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
			{
				var vh = holder as BaseViewHolder<TextView>;
				var isSelected = position == SelectedPosition;
				var item = items[position];
				vh.ItemView.Text = item.Title;
				vh.ItemView.SetTextColor(isSelected ? Color.White : Color.Black);
				vh.ItemView.SetBackgroundResource(isSelected ? Resource.Drawable.take_photo_type_mode_selected_bg : Resource.Drawable.take_photo_type_mode_bg);
				// The selected chip is not clickable, so tapping it again does not raise
				// ItemSelected.
				vh.ItemView.Clickable = !isSelected;
			}

			/// <summary>
			/// Replaces the whole list and redraws every row; the selected index stays as it was.
			/// </summary>
			public void SetItems(IEnumerable<ItemT> items)
			{
				this.items.Clear();
				this.items.AddRange(items);
				NotifyDataSetChanged();
			}

			public void SetSelectedPosition(int position)
			{
				if (position == SelectedPosition)
					return;

				SelectedPosition = position;
				NotifyDataSetChanged();
			}

			/// <summary>
			/// The first chip gets OffsetLeft and every other chip gets an 8 dp gap on its left;
			/// only the last chip gets OffsetRight, and all chips get the top and bottom offsets.
			/// </summary>
			public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
			{
				var position = viewHolder.AbsoluteAdapterPosition;
				return new Rect
				{
					Left = position == 0 ? OffsetLeft : ViewUtil.DpToPxInt(8),
					Top = OffsetTop,
					Right = position == ItemCount - 1 ? OffsetRight : 0,
					Bottom = OffsetBottom,
				};
			}
		}

		protected ItemAdapter Adapter { get; private set; }
		protected RecyclerView RecyclerView { get; private set; }

		public QuickSelectionPanel(Context context) : base(context) { }

		public QuickSelectionPanel(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public QuickSelectionPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public QuickSelectionPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		protected QuickSelectionPanel(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		protected abstract IEnumerable<ItemT> GetInitialItems();
		protected abstract void OnItemSelected(ItemT item);

		protected override void Initialize()
		{
			base.Initialize();

			Adapter = new ItemAdapter();
			// GetInitialItems is called during Initialize, so subclass overrides run before the
			// subclass constructor body has run.
			Adapter.SetItems(GetInitialItems());
			Adapter.ItemSelected += Adapter_ItemSelected;

			RecyclerView = new RecyclerView(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
			};
			RecyclerView.SetAdapter(Adapter);
			RecyclerView.AddItemDecoration(new ItemMarginDecoration());
			RecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
			AddView(RecyclerView);
		}

		/// <summary>
		/// The list always spans the full available width, and the panel's height is whatever
		/// height the RecyclerView measures.
		/// </summary>
		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var boundaryW = size.Width;
			var top = 0;

			if (needLayout)
				ViewUtil.Layout(RecyclerView, 0, top);

			else
				ViewUtil.Measure(RecyclerView, boundaryW);
			top += RecyclerView.MeasuredHeight;

			return new Size(boundaryW, top);
		}

		/// <summary>
		/// Besides the normal padding, the values become item margins in the adapter, and all rows
		/// are rebound so the new margins take effect.
		/// </summary>
		public override void SetPadding(int left, int top, int right, int bottom)
		{
			base.SetPadding(left, top, right, bottom);

			Adapter.OffsetLeft = left;
			Adapter.OffsetTop = top;
			Adapter.OffsetRight = right;
			Adapter.OffsetBottom = bottom;
			Adapter.NotifyDataSetChanged();
		}

		void Adapter_ItemSelected(object sender, ItemT item)
		{
			OnItemSelected(item);
		}
	}
}
