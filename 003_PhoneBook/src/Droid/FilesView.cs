/*
 * Builds one row view per file and forwards each row's tap and button events as the list's own
 * events, with the row as sender. Each row is created with the list's current mode and a status
 * that depends on whether the file is on disk. SetData rebuilds all rows from scratch. SetMode
 * stores the mode and applies it to every existing row, so rows built later also get it.
 * MeasureAndLayout stacks the rows from top to bottom, inset by the same amount on both sides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Runtime;
using Android.Util;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model;

namespace PhoneBook.Droid
{
	/// <summary>
	/// A list of files, one row each: a row shows whether the file is on the device already, and
	/// passes on taps on the file and on its download, cancel and (editable) remove buttons with the
	/// row as the sender.
	/// </summary>
	public class FilesView<FileT> : BaseViewGroup where FileT : IFile
	{
		public enum Mode
		{
			Default,
			CommentFile
		}

		/// <summary>
		/// Mirrors the child rows that SetData added, so SetData can remove them and SetMode can
		/// reach them later.
		/// </summary>
		private readonly List<FileItemView<FileT>> itemViews = new List<FileItemView<FileT>>();
		private Mode mode = Mode.Default;

		public FilesView(Context context) : base(context)
		{
		}

		public FilesView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected FilesView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler<FileT> FileClicked;

		public event EventHandler<FileT> FileDownloadClicked;

		public event EventHandler<FileT> CancelFileDownloadClicked;

		public event EventHandler<FileT> FileDeleteClicked;

		public void SetMode(Mode mode)
		{
			this.mode = mode;
			foreach (var itemView in itemViews)
				itemView.SetMode(mode);
		}

		public void SetData(List<FileT> files, bool isEditable = false)
		{
			// Only rows this list added are removed, and they are removed before new ones are
			// built, so a second call to SetData never duplicates rows.
			foreach (var itemView in itemViews)
				RemoveView(itemView);
			itemViews.Clear();
			// A null list is treated as empty: the old rows are cleared and no new ones are added.
			foreach (var file in files ?? new List<FileT>())
			{
				var itemView = new FileItemView<FileT>(Context);
				itemView.SetMode(mode);
				itemView.SetData(file, isEditable, IsOnDevice(file) ? FileItemView<FileT>.Status.Loaded : FileItemView<FileT>.Status.NotLoaded);
				// Each lambda captures this iteration's itemView and file. The tap forwards the
				// captured file, while the button events forward the file the row itself passes.
				itemView.Click += (s, e) => FileClicked?.Invoke(itemView, file);
				itemView.DownloadDocumentClicked += (s, f) => FileDownloadClicked?.Invoke(itemView, f);
				itemView.CancelDocumentDownloadClicked += (s, f) => CancelFileDownloadClicked?.Invoke(itemView, f);
				itemView.DeleteDocumentClicked += (s, f) => FileDeleteClicked?.Invoke(itemView, f);
				itemViews.Add(itemView);
				AddView(itemView);
			}
			RequestLayout();
		}

		/// <summary>
		/// A local file is checked at its own path, any other file at the path DataManager gives
		/// for its server name.
		/// </summary>
		private static bool IsOnDevice(FileT file) => File.Exists(file.IsLocal ? file.LocalPath : DataManager.Instance.FilePath(file.ServerName));

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			int width = size.Width;
			int y = 0;
			foreach (var itemView in itemViews)
			{
				if (needLayout)
					itemView.Layout(InnerOffsetHorizontal, y);
				else
					itemView.Measure(Math.Max(0, width - InnerOffsetHorizontal * 2));
				// y advances in both passes, so on layout each row is placed right under the one
				// before it, using the heights from the measure pass.
				y += itemView.MeasuredHeight;
			}
			return new Size(width, y);
		}
	}
}
