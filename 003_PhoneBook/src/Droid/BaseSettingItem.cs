/*
 * Defines the row models that settings screens put into a list. Each concrete item reports a
 * SettingItemType through Type and carries the data for one kind of row, such as a title, icon,
 * click handler, checked state or selected choice. BaseTitledSettingItem and
 * BaseTitledSettingItemWithIcon stack the title and the optional icon, so most rows share those
 * fields. IsVisible lives on the base, so a screen can keep one fixed list of items and hide or
 * show individual rows instead of rebuilding it.
 */
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;

namespace PhoneBook.Droid
{
    public abstract class BaseSettingItem
    {
        public abstract SettingItemType Type { get; }

        /// <summary>
        /// Defaults to visible, and screens flip it per row.
        /// </summary>
        public bool IsVisible { get; set; } = true;
    }

    public class ProfileSettingItem : BaseSettingItem
    {
		public Core.Subscriber? Subscriber { get; set; }

		public override SettingItemType Type { get { return SettingItemType.Profile; } }
    }

    public abstract class BaseTitledSettingItem : BaseSettingItem
    {
        public string Title
        {
            get;
            set;
        }

        public BaseTitledSettingItem(string title)
        {
            Title = title;
        }
    }

    public class TitleSettingItem : BaseTitledSettingItem
    {
        public override SettingItemType Type { get { return SettingItemType.Title; } }

        public TitleSettingItem(string title) : base(title)
        {
        }
    }

    public abstract class BaseTitledSettingItemWithIcon : BaseTitledSettingItem
    {
        public Drawable? Icon
        {
            get;
            private set;
        }

        /// <summary>
        /// The icon may be null, and only this constructor sets it.
        /// </summary>
        public BaseTitledSettingItemWithIcon(Drawable? icon, string title) : base(title)
        {
            Icon = icon;
        }
    }

    public class ButtonSettingItem : BaseTitledSettingItemWithIcon
    {
        /// <summary>
        /// Holds a resource id, not a color value. Defaults to the primary text color unless a
        /// screen overrides it.
        /// </summary>
        public int TextColorResId { get; set; } = Resource.Color.primaryTextColor;

        /// <summary>
        /// Null leaves the row with no action.
        /// </summary>
        public Action? ClickHandler { get; set; }

        public override SettingItemType Type { get { return SettingItemType.Button; } }

        public ButtonSettingItem(Drawable? icon, string title) : base(icon, title)
        {
        }
    }

    public class SpinnerSettingItem : BaseTitledSettingItemWithIcon
    {
        private int selectedItemPosition;

        public int SelectedItemPosition {
            get
            {
                return selectedItemPosition;
            }
            set
            {
                if (value < 0)
                    selectedItemPosition = 0; 
                if (value >= Items.Count)
                    selectedItemPosition = Items.Count - 1;
                selectedItemPosition = value; 
            }
        }

        public List<string> Items
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns TextForNonExistentElement for any position outside Items, for example -1 from an
        /// IndexOf miss or any position when Items is empty. Otherwise it returns the item at that
        /// position.
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (0 > SelectedItemPosition || SelectedItemPosition >= Items.Count)
                    return TextForNonExistentElement;
                return Items[SelectedItemPosition];
            }
        }

        public Action? ClickHandler
        {
            get;
            set;
        }

		public override SettingItemType Type { get { return SettingItemType.Spinner; } }

        /// <summary>
        /// Empty by default, so an out-of-range selection shows blank text unless a screen sets
        /// this.
        /// </summary>
        public string TextForNonExistentElement { get; set; } = string.Empty;

        public SpinnerSettingItem(Drawable? icon, string title, List<string> items, int selectedItemPosition) : base(icon, title)
        {
            // A null list becomes an empty one, so Items is never null after construction.
            Items = items ?? new List<string>();
            SelectedItemPosition = selectedItemPosition;
		}
	}

    public class RadioSettingItem : BaseTitledSettingItem
    {
        public bool IsSelected
        {
            get;
            set;
        }

        public override SettingItemType Type { get { return SettingItemType.Radio; } }

        public RadioSettingItem(string title, bool isSelected = false) : base(title)
        {
            IsSelected = isSelected;
        }
    }

    public class GapSettingItem : BaseSettingItem
    {
        public override SettingItemType Type { get { return SettingItemType.Gap; } }
    }

    public class SectionSeparatorSettingItem : BaseSettingItem
    {
        public override SettingItemType Type { get { return SettingItemType.SectionSeparator; } }
    }

    public class SeparatorSettingItem : BaseSettingItem
    {
        public override SettingItemType Type { get { return SettingItemType.Separator; } }
    }

    public class SectionButtonSettingItem : BaseTitledSettingItemWithIcon
    {
        public string? DetailedText
        {
            get;
            set;
        }

        public Action? ClickHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Starts false and changes only through MakeAlertIndicatorVisible.
        /// </summary>
        public bool NeedToShowAlertIndicator
        {
            get;
            private set;
        }

        public override SettingItemType Type { get { return SettingItemType.SectionButton; } }

        public SectionButtonSettingItem(Drawable? icon, string title, string? detailedText) : base(icon, title)
        {
            DetailedText = detailedText;
        }

        public void MakeAlertIndicatorVisible(bool visible)
        {
            NeedToShowAlertIndicator = visible;
        }
    }

    public class SwitchSettingItem : BaseTitledSettingItemWithIcon
    {
        public bool IsChecked
        {
            get;
            private set;
        }

        /// <summary>
        /// Вызывается если состояние IsChecked обновлено пользователем.
        /// </summary>
        public event EventHandler<bool> IsCheckedChange;

        public override SettingItemType Type { get { return SettingItemType.Switch; } }
        public SwitchSettingItem(Drawable? icon, string title, bool isChecked = false) : base(icon, title)
        {
            IsChecked = isChecked;
        }

        /// <summary>
        /// Setting the current value is a no-op and never raises the event. Example: with IsChecked
        /// false, SetIsChecked(true) stores true and raises IsCheckedChange(this, true), while
        /// SetIsChecked(true, false) stores it silently. The constructor assigns IsChecked directly
        /// and never raises.
        /// </summary>
        public void SetIsChecked(bool value, bool raiseEvent = true)
        {
            if (IsChecked == value)
                return;
            IsChecked = value;
            if(raiseEvent)
            {
                // Вызываем событие, если состояние обновлено пользователем.
                IsCheckedChange?.Invoke(this, IsChecked);
            }
        }
    }

    public class CertSettingItem : ButtonSettingItem
    {
        /// <summary>
        /// Combines whether a certificate is present with whether the row is enabled, and the four
        /// members cover every pairing.
        /// </summary>
        public enum CertState
        {
            HasCert_Enabled,
            NoCert_Enabled,
            HasCert_Disabled,
            NoCert_Disabled,
        }

        public CertState State
        {
            get;
            set;
        }

        /// <summary>
        /// Reports Cert rather than Button, while still inheriting ButtonSettingItem's text color
        /// and click handler.
        /// </summary>
        public override SettingItemType Type { get { return SettingItemType.Cert; } }

        public CertSettingItem(Drawable? icon, string title, CertState state) : base(icon, title)
        {
            State = state;
        }
    }

    public class MultilineSettingItem : ButtonSettingItem
    {
        public string DetailedText
        {
            get;
            set;
        }

        public override SettingItemType Type { get { return SettingItemType.Multiline; } }

        /// <summary>
        /// Always created without an icon.
        /// </summary>
        public MultilineSettingItem(string title, string detailedText) : base (null, title)
        {
            DetailedText = detailedText;
        }
    }
}
