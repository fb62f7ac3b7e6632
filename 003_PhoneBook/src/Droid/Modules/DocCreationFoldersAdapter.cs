/*
 * Shows a list with one title row at position 0 followed by one row per folder, and reports the
 * tapped folder through ItemClicked. SetData replaces the folder list and redraws every row. A
 * position maps to a folder by subtracting the number of title rows. GetMarginsForItem gives
 * folder rows side and vertical spacing, with a different gap for the first and last folder, and
 * pulls each edge in by that row's shadow size; the title row gets an all-zero margin.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;

namespace PhoneBook.Droid.Modules
{
    public class DocCreationFoldersAdapter : RecyclerView.Adapter, IItemMarginAdapter
    {
        private readonly string title;
        /// <summary>
        /// Number of title rows placed before the first folder; every position-to-index conversion
        /// subtracts it.
        /// </summary>
        private int TitleNumber = 1;
        private List<Folder> folders = new List<Folder>();

        private enum ItemViewType
        {
            Title = 0,
            Folder = 1
        }

        public DocCreationFoldersAdapter(string title) : base()
        {
            this.title = title;
        }

        private int GetDimensionInt(int id)
        {
            return Android.App.Application.Context.Resources.GetDimensionInt(id);
        }

        /// <summary>
        /// True only for the first folder row, which is position 1 with one title row.
        /// </summary>
        private bool IsTopDocument(int position)
        {
            return position - TitleNumber == 0;
        }

        private bool IsLastDocument(int position)
        {
            // True for the final row overall; when folders exist that is the last folder, and with
            // no folders it is the title row.
            return position == this.ItemCount - 1;
        }

        public event EventHandler<Folder> ItemClicked;

        public override int ItemCount
        {
            get
            {
                // Example: three folders give 1 + 3 = 4 rows.
                return TitleNumber + this.folders.Count;
            }
        }

        public override int GetItemViewType(int position)
        {
            return position < TitleNumber
                ? (int)ItemViewType.Title
                : (int)ItemViewType.Folder;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = parent.Context;
            
            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Title:
                {
                    var view = LayoutInflater.From(context).Inflate(Resource.Layout.doc_creation_title_item, parent, false);

                    // The title text is fixed here at construction, so OnBindViewHolder has
                    // nothing to bind for this row.
                    return new DocumentTitleViewHolder(view, this.title, false);
                }
                case ItemViewType.Folder:
                {
                    var view = LayoutInflater.From(context).Inflate(Resource.Layout.doc_creation_folder_item, parent, false);
                    
                    // The holder's click callback re-raises the tapped folder as ItemClicked; with
                    // no subscribers the tap does nothing.
                    return new DocCreation.DocCreationFolderItemViewHolder(view, (item) =>
                    {
                        this.ItemClicked?.Invoke(this, item);
                    });
                }
                default:
                    throw new NotSupportedException();
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (this.GetItemViewType(position) == (int)ItemViewType.Folder)
            {
                // Example: with three folders, position 2 binds folders[1].
                var folder = this.folders[position - TitleNumber];
                (holder as DocCreation.DocCreationFolderItemViewHolder).SetData(folder);
            }
        }

        public void SetData(List<Folder> folders)
        {
            // Items are copied into the adapter's own list, so later changes to the caller's list
            // are not seen until SetData is called again.
            this.folders.Clear();
            this.folders.AddRange(folders);
            this.NotifyDataSetChanged();
        }

        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            var absolOldPos = viewHolder.OldPosition;
            var absolPos = viewHolder.AbsoluteAdapterPosition;
            var margins = new Rect();

            if (viewHolder is DocCreation.DocCreationFolderItemViewHolder itemView)
            {
                margins.Left = margins.Right = this.GetDimensionInt(Resource.Dimension.docs_item_h_margin);

                // AbsoluteAdapterPosition is -1 while the holder's item is being removed, so the
                // previous position decides whether the row keeps the top-item margin during the
                // removal animation.
                var isRemove = absolPos == -1;
                var isTop = this.IsTopDocument(isRemove ? absolOldPos : absolPos);

                margins.Top = this.GetDimensionInt(isTop ? Resource.Dimension.docs_top_item_v_margin : Resource.Dimension.docs_item_v_margin);

                // This check uses the current position only, so a row being removed never gets the
                // bottom margin.
                if (this.IsLastDocument(absolPos))
                {
                    margins.Bottom = this.GetDimensionInt(Resource.Dimension.docs_bottom_item_v_margin);
                }

                // Subtracting the shadow insets places the visible card edge, rather than the
                // shadow, at the configured distance.
                var offsets = itemView.GetShadowOffsets();

                margins.Left -= offsets.Left;
                margins.Top -= offsets.Top;
                margins.Right -= offsets.Right;
                margins.Bottom -= offsets.Bottom;
            }

            return margins;
        }
    }
}
