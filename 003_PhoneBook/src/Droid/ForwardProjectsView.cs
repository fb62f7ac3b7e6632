/*
 * A decision content view that stacks a destination user field, the inherited comment view, an
 * optional private checkbox and a list of resolution projects, top to bottom. Child events are
 * re-raised as this view's own events, with itself as the sender. The checkbox exists only when
 * the PrivateComment feature is on, so every use of it checks for null first. In the measure pass
 * the project list is stretched to fill whatever height is left below the other children.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using PhoneBook.Core;
using static PhoneBook.Core.FeaturesList;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;

namespace PhoneBook.Droid
{
    public class ForwardProjectsView : MakeDecisionContentView
    {
        public event EventHandler EditUserClicked;
        public event EventHandler<bool> PrivateChanged;
        public event EventHandler<Resolution> ProjectOptionsClicked;
        public event EventHandler AddProjectClicked;

        DecisionUserField destinationUserField;
        CheckBoxUIField privateCB;
        ResolutionProjectView resolutionProjectsView;

        public ForwardProjectsView(Context context) : base(context)
        {
        }

        public ForwardProjectsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ForwardProjectsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ForwardProjectsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ForwardProjectsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Overridden to true, which turns on the base class's text template button for this view.
        /// </summary>
        protected override bool HasTextTemplateButton => true;

        protected override void Initialize()
        {
            base.Initialize();

            // The field shows a separator line, and its edit click reaches listeners as
            // EditUserClicked without the original event arguments.
            destinationUserField = new DecisionUserField(Context)
            {
                IsSeparatorVisible = true
            };
            destinationUserField.SetTitle(Context.GetText(Resource.String.Destination));
            destinationUserField.EditClicked += (a, b) =>
            {
                EditUserClicked?.Invoke(this, EventArgs.Empty);
            };
            AddView(destinationUserField);

            // When the feature is off, privateCB stays null, so nothing is added and later layout
            // and SetPrivate skip it.
            if (Features.PrivateComment)
            {
                privateCB = new CheckBoxUIField(Context)
                {
                    Title = "Конфиденциальный"
                };
                ViewUtil.SetPadding(privateCB, 0);
                privateCB.CheckedChange += PrivateCB_CheckedChange;

                AddView(privateCB);
            }

            resolutionProjectsView = new ResolutionProjectView(Context);
            resolutionProjectsView.SetBackgroundResource(Resource.Color.CtColorMainTableCell);
            resolutionProjectsView.SetTitle(Context.GetText(Resource.String.Instructions));
            resolutionProjectsView.ShowOptionsBtn(true);
            // The list itself holds the bottom margin as padding, because MeasureAndLayout adds no
            // margin after it.
            ViewUtil.SetPaddingBottom(resolutionProjectsView, MarginBottom);
            resolutionProjectsView.ProjectOptionsClicked += ResolutionProjectsView_ProjectOptionsClicked;
            resolutionProjectsView.AddProjectClicked += ResolutionProjectsView_AddProjectClicked;
            AddView(resolutionProjectsView);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            base.MeasureAndLayout(size, needLayout);

            var width = size.Width;
            // Unlike the running offset, height is the space on offer and is used only as the
            // target the project list is stretched to fill.
            var height = size.Height;

            var offset = MarginTop;

            destinationUserField.InnerOffsetHorizontal = InnerOffsetHorizontal;

            if (needLayout == true)
            {
                ViewUtil.Layout(destinationUserField, 0, offset);
            }
            else
            {
                ViewUtil.Measure(destinationUserField, width);
            }
            offset += destinationUserField.MeasuredHeight + CommentMarginTop;

            if (needLayout == true)
            {
                ViewUtil.Layout(CommentView, InnerOffsetHorizontal, offset);
            }
            offset += CommentView.MeasuredHeight;

            // A hidden or absent checkbox adds nothing. When it shows, it adds an 8 dp gap plus
            // its height. It is measured narrower by twice the inner offset because it is placed
            // at InnerOffsetHorizontal.
            if (privateCB != null && ViewUtil.IsVisible(privateCB))
            {
                offset += DpToPxInt(8);
                if (needLayout)
                {
                    ViewUtil.Layout(privateCB, InnerOffsetHorizontal, offset);
                }
                else
                {
                    ViewUtil.Measure(privateCB, width - (InnerOffsetHorizontal * 2));
                }
                offset += privateCB.MeasuredHeight;
            }

            // Fixed 17 dp gap between the comment or checkbox block and the project list.
            offset += DpToPxInt(17);
            resolutionProjectsView.InnerOffsetHorizontal = InnerOffsetHorizontal;

            if (needLayout == true)
            {
                ViewUtil.Layout(resolutionProjectsView, 0, offset);
            }
            else
            {
                ViewUtil.Measure(resolutionProjectsView, width);
                
                // Example: with size.Height 800 and offset 300, a list measured at 350 is forced
                // to 500 so it reaches the bottom, while one measured at 600 keeps its size. The
                // returned height is then at least size.Height whenever stretching applies.
                if (resolutionProjectsView.MeasuredHeight < height - offset)
                {
                    ViewUtil.SetMeasuredSize(resolutionProjectsView, width, height - offset);
                }
            }
            offset += resolutionProjectsView.MeasuredHeight;

            return new Size(width, offset);
        }

        public void SetDestinationUser(IUser user)
        {
            destinationUserField.SetData(user);
        }

        /// <summary>
        /// Ignored when the checkbox was never created. Whether setting Checked here also raises
        /// PrivateChanged depends on CheckBoxUIField.
        /// </summary>
        public void SetPrivate(bool isPrivate)
        {
            if (privateCB != null)
            {
                privateCB.Checked = isPrivate;
            }
        }

        /// <summary>
        /// Replaces the whole list, shows the add button only when canAddProject is true, and hides
        /// the number view each time.
        /// </summary>
        public void SetProjects(List<Resolution> projects, bool canAddProject)
        {
            resolutionProjectsView.SetData(projects, -1);
            resolutionProjectsView.ShowAddItemBtn(canAddProject);
            resolutionProjectsView.SetNumberViewVisibility(false);
        }

        /// <summary>
        /// The current Checked value is read when the event fires and passed on as the event
        /// argument.
        /// </summary>
        private void PrivateCB_CheckedChange(object sender, EventArgs e)
        {
            PrivateChanged?.Invoke(this, privateCB.Checked);
        }

        private void ResolutionProjectsView_ProjectOptionsClicked(object sender, Resolution resolution)
        {
            ProjectOptionsClicked?.Invoke(this, resolution);
        }

        private void ResolutionProjectsView_AddProjectClicked(object sender, EventArgs e)
        {
            AddProjectClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
