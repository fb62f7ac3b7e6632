using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
	/// <summary>
	/// A settings row bound to its item: SetData keeps the item and shows it through OnSetData.
	/// </summary>
	public abstract class SettingsBaseItemViewHolder<T> : RecyclerView.ViewHolder
		where T : class
	{
		protected SettingsBaseItemViewHolder(Android.Views.View itemView)
			: base(itemView)
		{
		}

		public T Item { get; private set; }

		public void SetData(T item)
		{
			Item = item;
			OnSetData(item);
		}

		protected abstract void OnSetData(T item);
	}
}
