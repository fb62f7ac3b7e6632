/*
 * Shows the tags as a vertical list of tag views ending in a clear button, and turns taps into the
 * Add, Removed and Cleared events. Only SetTags changes what is shown.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Droid.Views.Documents.Tags;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// A field of the document's tags: each tag can be removed, the edit button adds tags and the
	/// clear button removes them all.
	/// </summary>
	public class TagsUIField : BaseUIField
	{
		private LinearLayout tagsView;

		public TagsUIField(Context context) : base(context)
		{
		}

		public TagsUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected TagsUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler Add;

		public event EventHandler<int> Removed;

		public event EventHandler Cleared;

		public void SetTags(List<DocumentTag> tags)
		{
			tagsView.RemoveAllViews();
			// With no tags, only a placeholder is shown, with no clear button.
			if (tags == null || tags.Count == 0)
			{
				tagsView.AddView(UIFactory.CreateFieldPlaceholder(Context));
				return;
			}
			for (int i = 0; i < tags.Count; i++)
			{
				// A copy per pass makes each Delete handler report its own position; the third tag
				// reports 2.
				int index = i;
				// The tag views and the clear button copy the field's Enabled as it is when
				// SetTags runs.
				var tagView = new TagView(Context) { Enabled = Enabled };
				tagView.SetData(tags[i]);
				tagView.Delete += (s, e) => Removed?.Invoke(this, index);
				tagsView.AddView(tagView);
			}
			var clearButton = new Button(Context) { Text = "Очистить", Enabled = Enabled };
			clearButton.Click += (s, e) => Cleared?.Invoke(this, EventArgs.Empty);
			tagsView.AddView(clearButton);
		}

		protected override void Initialize()
		{
			base.Initialize();
			// The inherited Edit event is raised again as Add, with this field as sender.
			Edit += (s, e) => Add?.Invoke(this, EventArgs.Empty);
		}

		protected override View CreateValueView() => tagsView = new LinearLayout(Context) { Orientation = Orientation.Vertical };
	}
}
