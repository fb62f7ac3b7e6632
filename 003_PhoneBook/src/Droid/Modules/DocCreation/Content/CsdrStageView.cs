/*
 * Builds the stage's members as a MemberModel list in SetUsers and hands that list to
 * CsdrDestinationView for display. That view reports row events by position, and this view
 * resolves each position back to a member in its own list. A move or a clear changes the local
 * list before MemberMoved or MemberRemoved is raised, so GetLinearMembers and GetRootUsers reflect
 * the user's edits. The error methods set a member's Error and have the row view redraw that
 * position. Children are stacked vertically and hidden ones are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
	/// <summary>
	/// One stage of the approval list being made: its title, the order of its members (one after
	/// another or all at once) and its members, who can be edited, moved, cleared and added to;
	/// the stage's and the members' check errors show on it.
	/// </summary>
	public class CsdrStageView : BaseViewGroup
	{
		/// <summary>
		/// These match the segment order of the titles passed to SetAttrs in Initialize: first
		/// segment, then second.
		/// </summary>
		private const int SerialSegment = 0;
		private const int ParallelSegment = 1;

		private TextView titleView;
		private TextView sectionTitleView;
		private SmallSegmentedControl typeControl;
		private CsdrDestinationView membersView;
		private TextView errorView;
		private List<MemberModel> members = new List<MemberModel>();

		public CsdrStageView(Context context) : base(context)
		{
		}

		public CsdrStageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected CsdrStageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler<int> TypeChanged;

		public event EventHandler MemberMoved;

		public event EventHandler<MemberModel> MemberEditClicked;

		public event EventHandler MemberRemoved;

		public event EventHandler AddBtnClicked;

		public string SectionTitle
		{
			get => sectionTitleView.Text;
			set => sectionTitleView.Text = value;
		}

		public void SetTitle(string title)
		{
			titleView.Text = title;
			titleView.SetVisibility(!string.IsNullOrEmpty(title));
		}

		public void SetType(CsdrGroupTypeEnum type)
		{
			// Any type other than Serial selects the parallel segment.
			typeControl.SetSelectedSegment(type == CsdrGroupTypeEnum.Serial ? SerialSegment : ParallelSegment, false);
		}

		public void SetTypeControlEnabled(bool enabled) => typeControl.Enabled = enabled;

		public void SetHasTypeControl(bool hasTypeControl) => typeControl.SetVisibility(hasTypeControl);

		public void SetAddBtnTitle(string title) => membersView.SetAddBtnTitle(title);

		/// <summary>
		/// The stage's members in its order, each a deputy right after the one it acts for.
		/// </summary>
		public void SetUsers(List<CsdrListEditBlockMember> users)
		{
			// The models are rebuilt from scratch, so principal and deputy links from an earlier
			// call do not carry over.
			members = users.Select(u => u.ToMemberModel()).ToList();
			foreach (var member in members)
			{
				var user = (CsdrListEditBlockMember)member.User;
				if (user.TrusteeForUserId == null)
					continue;
				member.IsTrustee = true;
				// The principal is the first non-deputy member whose ServerId equals
				// TrusteeForUserId. A deputy whose principal is not in the stage keeps IsTrustee
				// with a null Principal, so GetRootUsers still leaves it out.
				member.Principal = members.FirstOrDefault(m => ((CsdrListEditBlockMember)m.User).ServerId == user.TrusteeForUserId && !m.IsTrustee);
				member.Principal?.Trustees.Add(member);
			}
			membersView.SetMembers(members);
		}

		public IEnumerable<MemberModel> GetLinearMembers() => members;

		/// <summary>
		/// The members chosen themselves, not the deputies who came with them.
		/// </summary>
		public List<IUser> GetRootUsers() => members.Where(m => !m.IsTrustee).Select(m => m.User).ToList();

		/// <summary>
		/// A member may be replaced by anyone who is not in the stage already.
		/// </summary>
		public bool CheckUserReplacement(IUser currentUser, IUser newUser, out string error)
		{
			// Picking the user already in that slot passes. With a null currentUser, as when
			// adding, any match in the stage fails. For example, with A and B in the stage,
			// replacing A with A passes, and replacing A with B fails.
			if (newUser.Identifier != currentUser?.Identifier && members.Any(m => m.User.Identifier == newUser.Identifier))
			{
				error = $"{newUser.ShortName} уже есть на этом этапе согласования";
				return false;
			}
			error = null;
			return true;
		}

		public void ShowError(string message) => errorView.ShowFieldError(message);

		public void ClearError() => errorView.ClearFieldError();

		public void ShowUserErrors(int memberPosition, string message)
		{
			// The position refers to the current order of members, after any moves.
			members[memberPosition].Error = message;
			membersView.UpdateMember(memberPosition, members[memberPosition]);
		}

		public void ClearUsersErrors()
		{
			// Only members that had an error are reset and redrawn.
			for (int i = 0; i < members.Count; i++)
			{
				if (members[i].Error == null)
					continue;
				members[i].Error = null;
				membersView.UpdateMember(i, members[i]);
			}
		}

		protected override void Initialize()
		{
			titleView = UIFactory.CreateFieldTitle(Context);
			AddView(titleView);

			sectionTitleView = UIFactory.CreateFieldTitle(Context);
			AddView(sectionTitleView);

			typeControl = new SmallSegmentedControl(Context);
			typeControl.SetAttrs("Последовательно", "Параллельно", null, null);
			typeControl.ValueChanged += (s, segment) => TypeChanged?.Invoke(this, segment);
			AddView(typeControl);

			membersView = new CsdrDestinationView(Context) { SupportsReorder = true, HasClearButton = true };
			membersView.MemberMoved += MembersView_MemberMoved;
			// Positions from membersView are used directly as indexes into members; the two stay
			// aligned because MembersView_MemberMoved applies each move to members.
			membersView.MemberEditClicked += (s, position) => MemberEditClicked?.Invoke(this, members[position]);
			membersView.AddClicked += (s, e) => AddBtnClicked?.Invoke(this, EventArgs.Empty);
			membersView.ClearClicked += MembersView_ClearClicked;
			AddView(membersView);

			errorView = UIFactory.CreateFieldError(Context);
			errorView.MakeGone();
			AddView(errorView);
		}

		private void MembersView_MemberMoved(object sender, (int from, int to) e)
		{
			// The member is removed first, so e.to is read against the shortened list; for
			// example, [A,B,C] moved from 0 to 2 gives [B,C,A].
			var member = members[e.from];
			members.RemoveAt(e.from);
			members.Insert(e.to, member);
			MemberMoved?.Invoke(this, EventArgs.Empty);
		}

		private void MembersView_ClearClicked(object sender, EventArgs e)
		{
			// The list is emptied before MemberRemoved is raised, so a handler that calls
			// GetLinearMembers sees no members.
			members.Clear();
			MemberRemoved?.Invoke(this, EventArgs.Empty);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			int width = size.Width;
			int y = 0;
			foreach (var child in new View[] { titleView, sectionTitleView, typeControl, membersView, errorView })
			{
				if (!child.IsVisible())
					continue;
				if (needLayout)
					child.Layout(0, y);
				else
					child.Measure(width);
				// A hidden child adds neither height nor gap. Every visible child adds the big gap
				// after it, including the last one.
				y += child.MeasuredHeight + UIDimensions.Field.GapVerticalBig;
			}
			return new Size(width, y);
		}
	}
}
