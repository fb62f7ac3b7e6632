/*
 * A decision content view that puts one member-destination subview above the inherited comment
 * view. It passes member list edits straight down to that subview and re-raises the subview's
 * clear, add and member-edit events with itself as the sender. Initialize builds the subview once.
 * MeasureAndLayout runs as a measure pass or a layout pass, and the layout pass places children
 * using heights stored by an earlier measure pass.
 */
using System;
using Android.Content;
using Android.Util;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    public class ForwardCsdrView : MakeDecisionContentView
    {
        public ForwardCsdrView(Context context) : base(context)
        {
        }

        public ForwardCsdrView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ForwardCsdrView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ForwardCsdrView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ForwardCsdrView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler ClearClicked;
        public event EventHandler AddClicked;
        public event EventHandler<int> MemberEditClicked;

        CsdrDestinationView destView;

        /// <summary>
        /// Base initialization runs first, then the destination subview is created, titled and
        /// added. Its three events are hooked to the handlers at the bottom of the class.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            destView = new CsdrDestinationView(Context);
            destView.SetTitle(Context.GetText(Resource.String.MemberColon));
            destView.SetAddBtnTitle(Context.GetText(Resource.String.Add));
            destView.ClearClicked += DestView_ClearClicked;
            destView.AddClicked += DestView_AddClicked;
            destView.MemberEditClicked += DestView_MemberEditClicked;

            AddView(destView);
        }

        /// <summary>
        /// With needLayout false the subview is measured at the full width; with it true, the
        /// subview is placed using the height kept from that measure. The height adds up as
        /// MarginTop + destView height + CommentMarginTop + CommentView height + MarginBottom, e.g.
        /// 16 + 120 + 8 + 60 + 16 = 220.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            base.MeasureAndLayout(size, needLayout);

            var width = size.Width;
            var height = 0;

            height += MarginTop;

            // Copied before measuring so the subview pads its content to line up with the comment
            // view, which is placed at InnerOffsetHorizontal.
            destView.InnerOffsetHorizontal = InnerOffsetHorizontal;

            if(needLayout == true)
            {
                ViewUtil.Layout(destView, 0, height);
            }
            else
            {
                ViewUtil.Measure(destView, width);
            }
            height += destView.MeasuredHeight + CommentMarginTop;

            // CommentView is only positioned here, never measured; its MeasuredHeight is read as
            // it already stands.
            if (needLayout == true)
            {
                ViewUtil.Layout(CommentView, InnerOffsetHorizontal, height);
            }
            height += CommentView.MeasuredHeight + MarginBottom;

            return new Size(width, height);
        }

        /// <summary>
        /// These member methods only delegate, so positions are indexes in the destination
        /// subview's own list.
        /// </summary>
        public void SetMembers(System.Collections.Generic.List<MemberModel> members)
        {
            destView.SetMembers(members);
        }

        public void AddMember(MemberModel member)
        {
            destView.AddMember(member);
        }

        public void UpdateMember(int position, MemberModel member)
        {
            destView.UpdateMember(position, member);
        }

        public void RemoveMember(int position)
        {
            destView.RemoveMember(position);
        }

        public void RemoveAllMembers()
        {
            destView.RemoveAllMembers();
        }

        void DestView_ClearClicked(object sender, EventArgs e)
        {
            ClearClicked?.Invoke(this, EventArgs.Empty);
        }

        void DestView_AddClicked(object sender, EventArgs e)
        {
            AddClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The position from the subview is passed on unchanged, so listeners can use it with
        /// UpdateMember or RemoveMember.
        /// </summary>
        void DestView_MemberEditClicked(object sender, int position)
        {
            MemberEditClicked?.Invoke(this, position);
        }
    }
}
