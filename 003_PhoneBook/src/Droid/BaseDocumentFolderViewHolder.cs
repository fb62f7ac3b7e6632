/*
 * Base for the Android list rows that show a document folder. SetData stores the folder and then
 * calls the subclass's OnDataChanged hook to redraw the row. A click on the row passes the current
 * folder to the supplied action. GetFolderIconId maps the folder's icon key to a drawable
 * resource.
 */
using Android.Views;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using static Android.App.ActionBar;

namespace PhoneBook.Droid
{
	public abstract class BaseDocumentFolderViewHolder : BaseViewHolder
	{
		/// <summary>
		/// Called by SetData after Folder has been assigned, so implementations can read the new
		/// Folder.
		/// </summary>
		protected abstract void OnDataChanged();

		protected Folder Folder { get; private set; }

		protected BaseDocumentFolderViewHolder(View itemView, System.Action<Folder> clickAction) : base(itemView)
		{
			ItemView.Click += (a, b) =>
			{
				// Clicks made before SetData has supplied a folder, or after it was given null,
				// are ignored.
				if (Folder != null)
				{
					clickAction?.Invoke(Folder);
				}
			};
		}

		public void SetData(Folder folder)
		{
			Folder = folder;
			OnDataChanged();
		}

		protected int GetFolderIconId()
		{
			// The match ignores case because the key is lowercased first. A null Folder, a null
			// Icon or an unknown key all fall through to the default drawable.
			switch (Folder?.Icon?.ToLower())
			{
				case "on_approval":
					return Resource.Drawable.doc_tree_on_approval_img;
				case "on_consideration":
					return Resource.Drawable.doc_tree_on_consideration_img;
				case "on_signing":
					return Resource.Drawable.doc_tree_on_signing_img;
				case "considered":
					return Resource.Drawable.doc_tree_considered_img;
				case "personal":
					return Resource.Drawable.doc_tree_personal_img;
				case "transfer_rights":
					return Resource.Drawable.doc_tree_transfer_rights_img;
				case "document_project":
					return Resource.Drawable.doc_tree_document_project_img;
				case "indicator":
					return Resource.Drawable.doc_tree_indicator_img;
				default:
					return Resource.Drawable.doc_tree_default_img;
			}
		}
	}
}
