/*
 * A two-option quick selection panel for choosing between two order groups. IsTodoOrders maps true
 * to the first item and false to the second through the adapter's selected position. The panel
 * raises ValueChanged whenever the base panel reports an item selection.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Util;

namespace PhoneBook.Droid
{
	public class OrganizerOrderTypeSelectionPanel : QuickSelectionPanel<OrganizerOrderTypeSelectionPanel.Item>
	{
		#region Subtypes
		public class Item : IItem
		{
			public string Title { get; set; }
		}
		#endregion

		public OrganizerOrderTypeSelectionPanel (Context context) : base (context)
		{
		}

		public OrganizerOrderTypeSelectionPanel (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public OrganizerOrderTypeSelectionPanel (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public OrganizerOrderTypeSelectionPanel (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected OrganizerOrderTypeSelectionPanel (nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// True means the first item from GetInitialItems, so reordering those items inverts this
		/// property.
		/// </summary>
		public bool IsTodoOrders
		{
			get => Adapter.SelectedPosition == 0;
			set => Adapter.SetSelectedPosition (value ? 0 : 1);
		}

		protected override void Initialize ()
		{
			base.Initialize ();
			
			// Adds 12 dp of vertical padding after the base setup.
			ViewUtil.SetPaddingVertical (this, DpToPxInt (12));
		}

		protected override IEnumerable<Item> GetInitialItems ()
		{
			yield return new Item { Title = "От руководителя" };
			yield return new Item { Title = "Сотрудникам" };
		}

		/// <summary>
		/// Carries no payload; listeners read IsTodoOrders to learn the new choice.
		/// </summary>
		protected override void OnItemSelected (Item item)
		{
			ValueChanged?.Invoke (this, EventArgs.Empty);
		}

		public event EventHandler ValueChanged;
	}
}
