/*
 * Shows document tags as tag views placed left to right, wrapping onto a new row when the current
 * row is full. SetData reuses the existing views, adding or removing views at the end until the
 * count matches the list, then gives each view its tag. New views copy the panel's enabled and
 * single-line settings, which the setters also push to existing views. A delete request from a tag
 * is only reported through DeleteTag with its position; the view stays until RemoveTag, Clear or
 * SetData drops it.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using PhoneBook.Core;
using PhoneBook.Droid.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid.Views.Documents.Tags
{
	public class TagsPanel : BaseViewGroup
	{
		public event EventHandler<int> DeleteTag;

		public bool HasData => tagViews.Count > 0;

		private readonly List<TagView> tagViews = new();

		private bool singleLineTag = true;

		public TagsPanel(Context context) : base(context)
		{
		}

		public TagsPanel(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public TagsPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public TagsPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		[PreserveConstructor]
		protected TagsPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// diff is current minus wanted: with 2 views and 5 tags it is -3 and three views are
		/// added; with 5 views and 2 tags three are removed from the end.
		/// </summary>
		private void UpdateNumberOfTagViews(int number)
		{
			var diff = tagViews.Count - number;
			if (diff < 0)
			{
				for (var i = diff; i < 0; i++)
				{
					AddTagView();
				}
			}
			else if (diff > 0)
			{
				for (var i = 0; i < diff; i++)
				{
					var tagView = tagViews.Last();
					RemoveTagView(tagView);
				}
			}
		}

		private TagView AddTagView()
		{
			var tagView = new TagView(Context)
			{
				Enabled = Enabled,
			};
			tagView.SetSingleLine(singleLineTag);
			tagView.Delete += TagView_Delete;

			tagViews.Add(tagView);
			AddView(tagView);

			return tagView;
		}

		private void RemoveTagView(TagView tagView)
		{
			// Unsubscribing keeps a dropped view from still raising DeleteTag.
			tagView.Delete -= TagView_Delete;

			tagViews.Remove(tagView);
			RemoveView(tagView);
		}

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;

				foreach (var tagView in tagViews)
				{
					tagView.Enabled = value;
				}
			}
		}

		/// <summary>
		/// Serves both passes: with needLayout false it only measures, otherwise it places views
		/// using the sizes measured earlier. panelMargin is the gap between tags and between rows,
		/// and the first tag never wraps. currentY tracks the lowest tag bottom so far, so each new
		/// row starts below the tallest tag.
		/// </summary>
		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var width = size.Width;
			var maxWidth = width - PaddingLeft - PaddingRight;

			var x = PaddingLeft;

			var y = PaddingTop;
			var currentY = y;

			var panelMargin = ViewUtil.DpToPxInt(6);

			for (var i = 0; i < tagViews.Count; i++)
			{
				var tagView = tagViews[i];

				if (!needLayout)
				{
					ViewUtil.Measure(tagView, maxWidth);
				}

				if (i > 0)
				{
					if (width - x - tagView.MeasuredWidth - PaddingRight < 0)
					{
						x = PaddingLeft;
						y = currentY + panelMargin;
					}
				}

				if (needLayout)
				{
					ViewUtil.Layout(tagView, x, y);
				}

				x += tagView.MeasuredWidth + panelMargin;
				currentY = Math.Max(currentY, y + tagView.MeasuredHeight);
			}

			y = currentY + PaddingBottom;

			return new Size(width, y);
		}

		public void SetData(IList<DocumentTag> tags)
		{
			// A null list counts as empty and removes every view.
			var length = tags?.Count ?? 0;

			UpdateNumberOfTagViews(length);

			for (var i = 0; i < length; i++)
			{
				var tag = tags[i];

				var tagView = tagViews[i];
				tagView.SetData(tag);
			}
		}

		public void Clear()
		{
			UpdateNumberOfTagViews(0);
		}

		public void SetSingleLineTag(bool singleLine)
		{
			singleLineTag = singleLine;

			foreach (var tagView in tagViews)
			{
				tagView.SetSingleLine(singleLine);
			}
		}

		public void RemoveTag(int position)
		{
			if (position < 0 || position >= tagViews.Count)
			{
				throw new ArgumentOutOfRangeException();
			}

			var tagView = tagViews[position];
			RemoveTagView(tagView);
		}

		public void AddTag(DocumentTag tag)
		{
			var tagView = AddTagView();
			tagView.SetData(tag);
		}

		private void TagView_Delete(object sender, EventArgs e)
		{
			var tagView = sender as TagView;

			// IndexOf gives -1 if the sender is not in the list.
			var position = tagViews.IndexOf(tagView);
			DeleteTag?.Invoke(this, position);
		}
	}
}
