using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using Google.Android.Material.Switch;
using Google.Android.Material.TextField;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Lets the user pick one value of a spinner setting from a list; the choice is written back to
	/// the passed item only when leaving with back.
	/// </summary>
	public class SelectSettingValueFragment : BaseSettingsFragment<SelectSettingValueAdapter>
	{
		private readonly SpinnerSettingItem spinnerSettingItem;

		public static SelectSettingValueFragment NewInstance(SpinnerSettingItem spinnerSettingItem)
		{
			return new SelectSettingValueFragment(spinnerSettingItem);
		}

		/// <summary>
		/// The parameterless constructor leaves spinnerSettingItem null, so Title and CreateAdapter
		/// need the instance made by NewInstance.
		/// </summary>
		public SelectSettingValueFragment()
		{
		}

		protected SelectSettingValueFragment(SpinnerSettingItem spinnerSettingItem)
		{
			this.spinnerSettingItem = spinnerSettingItem;
		}

		public event EventHandler<SpinnerSettingItem> Saved;

		public override string Title => spinnerSettingItem.Title;

		public override int IconResId => Resource.Drawable.ic_arrow_back_black_24dp;

		public override int StatusBarColorResId => AppBarColorResId;

		public override int AppBarColorResId => Resource.Color.background;

		public override bool OnBackPressed()
		{
			int selectedItemPosition = Adapter.GetSelectedPosition();
			// -1 means nothing is selected; then the item keeps its old position and Saved is not
			// raised.
			if (selectedItemPosition != -1)
			{
				spinnerSettingItem.SelectedItemPosition = selectedItemPosition;
				Saved?.Invoke(this, spinnerSettingItem);
			}
			return base.OnBackPressed();
		}

		protected override SelectSettingValueAdapter CreateAdapter()
		{
			var values = spinnerSettingItem.Items;
			int selectedItemPosition = spinnerSettingItem.SelectedItemPosition;
			return new SelectSettingValueAdapter(values, selectedItemPosition);
		}
	}
}
