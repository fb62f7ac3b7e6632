/*
 * Shows the values of one spinner setting as a separate screen and writes the user's pick back to
 * that setting. The constructor keeps a reference to the item and also stores its title, values
 * and selected position as JSON in Arguments. When the system recreates the fragment through the
 * parameterless constructor, OnCreate rebuilds the item from that JSON. CreateAdapter starts the
 * list at the stored position. OnBackPressed copies the adapter's choice into the item and raises
 * Saved.
 */
using Android.Content;
using Android.OS;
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
using Newtonsoft.Json;

namespace PhoneBook.Droid
{
	public class SelectSettingValueFragment : BaseSettingsFragment<SelectSettingValueAdapter>
	{
		private const string SpinnerSettingItemArgKey = "spinnerSettingItem";
		private SpinnerSettingItem spinnerSettingItem;

		public static SelectSettingValueFragment NewInstance(SpinnerSettingItem spinnerSettingItem)
		{
			return new SelectSettingValueFragment(spinnerSettingItem);
		}

		/// <summary>
		/// Used by the system when it recreates the fragment; the item's title, values and choice
		/// come back from Arguments in OnCreate.
		/// </summary>
		public SelectSettingValueFragment()
		{
		}

		protected SelectSettingValueFragment(SpinnerSettingItem spinnerSettingItem)
		{
			this.spinnerSettingItem = spinnerSettingItem;
			Arguments = new Bundle();
			// Only the title, values and position are written to the JSON, so no other member of
			// the item is carried across recreation.
			Arguments.PutString(SpinnerSettingItemArgKey, JsonConvert.SerializeObject(new { spinnerSettingItem.Title, spinnerSettingItem.Items, spinnerSettingItem.SelectedItemPosition }));
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// ??= keeps the instance passed to NewInstance. A Saved handler therefore receives the
			// same object the caller handed in, and only a recreated fragment works on a
			// deserialized copy.
			spinnerSettingItem ??= JsonConvert.DeserializeObject<SpinnerSettingItem>(Arguments.GetString(SpinnerSettingItemArgKey));
		}

		public event EventHandler<SpinnerSettingItem> Saved;

		public override string Title => spinnerSettingItem.Title;

		public override int IconResId => Resource.Drawable.ic_arrow_back_black_24dp;

		public override int StatusBarColorResId => AppBarColorResId;

		public override int AppBarColorResId => Resource.Color.background;

		public override bool OnBackPressed()
		{
			// -1 means the adapter has no chosen row. In that case the item is left unchanged and
			// Saved is not raised, but back navigation still goes through base.
			int selectedItemPosition = Adapter.GetSelectedPosition();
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
