using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	/// <summary>
	/// One group of an approval list: its title, then its members, each followed by those it passed
	/// the document on to; the member shown in the list's preview stands out. A tap on a member
	/// passes the member on.
	/// </summary>
	public class CsdrGroupView : BaseViewGroup
	{
		private readonly List<CsdrUserView> rowViews = new List<CsdrUserView>();

		public CsdrGroupView(Context context) : base(context)
		{
		}

		public CsdrGroupView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected CsdrGroupView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler<Member> UserClicked;

		public void SetData(Group group, string previewUserId)
		{
			foreach (var rowView in rowViews)
				RemoveView(rowView);
			rowViews.Clear();

			if (!string.IsNullOrEmpty(group.Title))
				AddRow().ConfigureAsGroupHeader(null, group.Title);
			foreach (var member in group.Members)
				AddMember(member, previewUserId, false);
			RequestLayout();
		}

		private void AddMember(Member member, string previewUserId, bool isChild)
		{
			AddRow().ConfigureAsItem(member.Number, member, isFioBold: member.Id == previewUserId, isChild: isChild);
			foreach (var child in member.Children)
				AddMember(child, previewUserId, true);
		}

		private CsdrUserView AddRow()
		{
			var rowView = new CsdrUserView(Context);
			rowView.Click += (s, e) =>
			{
				if (rowView.Member != null)
					UserClicked?.Invoke(this, rowView.Member);
			};
			rowViews.Add(rowView);
			AddView(rowView);
			return rowView;
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			int width = size.Width;
			int y = 0;
			foreach (var rowView in rowViews)
			{
				if (needLayout)
					rowView.Layout(0, y);
				else
					rowView.Measure(width, int.MaxValue, true);
				y += rowView.MeasuredHeight;
			}
			return new Size(width, y);
		}
	}
}
