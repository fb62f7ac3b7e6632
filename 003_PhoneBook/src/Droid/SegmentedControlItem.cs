using System;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A toolbar item for a two-segment control. The item keeps the titles, icons and selected
    /// index itself and pushes them onto whichever SmallSegmentedControl is attached. When the user
    /// changes the control, HandleValueChanged updates the stored index and raises
    /// SelectedSegmentChanged with that index and the selected segment's view.
    /// </summary>
    public class SegmentedControlItem : ToolbarBaseItem
    {
        public event EventHandler<(int selectedSegmentIndex, View selectedSegmentView)>? SelectedSegmentChanged;

        private readonly string leftTitle;
        private readonly string rightTitle;
        private readonly Drawable leftIcon;
        private readonly Drawable rightIcon;

        private int selectedSegment;

        public SegmentedControlItem(string leftTitle, string rightTitle, Drawable leftIcon, Drawable rightIcon)
        {
            this.leftTitle = leftTitle;
            this.rightTitle = rightTitle;
            this.leftIcon = leftIcon;
            this.rightIcon = rightIcon;
        }

        public SmallSegmentedControl? SegmentedControl
        {
            get => View as SmallSegmentedControl;
            set
            {
                // Unsubscribes from the old control first, so a control that is swapped out no
                // longer drives this item.
                if (this.SegmentedControl != null)
                {
                    this.SegmentedControl.ValueChanged -= HandleValueChanged;
                }

                View = value;

                if (this.SegmentedControl == null)
                {
                    return;
                }

                // The stored selection and attributes are applied before subscribing. Any
                // ValueChanged the control raises during this set-up never reaches
                // HandleValueChanged.
                this.SegmentedControl.SetSelectedSegment(SelectedSegment, false);
                this.SegmentedControl.SetAttrs(leftTitle, rightTitle, leftIcon, rightIcon);
                this.SegmentedControl.ValueChanged += HandleValueChanged;
            }
        }

        public int SelectedSegment
        {
            get => selectedSegment;
            // Setting the index in code updates the attached control but does not raise
            // SelectedSegmentChanged; only user changes coming through HandleValueChanged raise
            // it.
            set
            {
                selectedSegment = value;
                SegmentedControl?.SetSelectedSegment(SelectedSegment, false);
            }
        }

        private void HandleValueChanged(object? sender, int selectedSegment)
        {
            SelectedSegment = selectedSegment;
            // The null-forgiving operator relies on the handler being subscribed only while a
            // control is attached.
            SelectedSegmentChanged?.Invoke(this, (SelectedSegment, this.SegmentedControl!.SelectedSegmentView));
        }
    }
}
