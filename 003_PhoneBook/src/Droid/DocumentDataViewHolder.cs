/*
 * Wraps a BaseOpenableDocumentItemView in a view holder. Its OpenModeChanged events are forwarded
 * to a single handler that can be replaced.
 */
using System;
using Utility.Scalable;

namespace PhoneBook.Droid
{
	public class DocumentDataViewHolder<DataViewT> : ScalableViewHolder<DataViewT> where DataViewT : BaseOpenableDocumentItemView
	{
		private Action<bool> openModeChangeHandler;

		public DocumentDataViewHolder(DataViewT itemView) : base(itemView)
		{
			// The subscription is made once, at construction. Later calls to
			// SetOpenModeChangeHandler only change where the events go.
			ItemView.OpenModeChanged += DataView_OpenModeChanged;
		}

		/// <summary>
		/// Replaces any earlier handler. Passing null stops forwarding.
		/// </summary>
		public void SetOpenModeChangeHandler(Action<bool> handler)
		{
			openModeChangeHandler = handler;
		}

		private void DataView_OpenModeChanged(object sender, bool isOpen)
		{
			openModeChangeHandler?.Invoke(isOpen);
		}
	}
}
