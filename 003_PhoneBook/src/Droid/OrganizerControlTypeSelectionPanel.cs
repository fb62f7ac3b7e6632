/*
 * A two-option selection panel whose first item means "on control" (OnControl true) and whose
 * second means "removed from control" (false). GetInitialItems supplies the items in that order,
 * OnControl reads and writes the adapter's selected position, and a selection passed to
 * OnItemSelected raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace PhoneBook.Droid;

public class OrganizerControlTypeSelectionPanel : QuickSelectionPanel<OrganizerControlTypeSelectionPanel.Item>
{
    public class Item : IItem
    {
        public string Title { get; set; }
    }

    public event EventHandler ValueChanged;

    public bool OnControl
    {
        // Any position other than 0, including the second item at 1, reads as false.
        get { return Adapter.SelectedPosition == 0; }
        set { Adapter.SetSelectedPosition(value ? 0 : 1); }
    }

    public OrganizerControlTypeSelectionPanel(Context context) : base(context)
    {
    }

    public OrganizerControlTypeSelectionPanel(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public OrganizerControlTypeSelectionPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public OrganizerControlTypeSelectionPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected OrganizerControlTypeSelectionPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
        // The 12 dp value is converted to pixels so the vertical padding scales with screen
        // density.
        ViewUtil.SetPaddingVertical(this, DpToPxInt(12));
    }

    protected override IEnumerable<Item> GetInitialItems()
    {
        // Order matters: OnControl treats position 0 as this item.
        yield return new Item { Title = "На контроле" };
        yield return new Item { Title = "Снято с контроля" };
    }

    protected override void OnItemSelected(Item item)
    {
        // Listeners get empty args and read OnControl for the new state.
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }
}
