/*
 * Shows one step label inside a scalable container: the overridden Initialize creates the label
 * through UIFactory and adds it as the only child this class adds. SetText writes to that label,
 * so it needs Initialize to have run first; until then stepTextView is null.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Utility.Scalable;
using Android.Widget;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using Android.Content.Res;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class ScalableStepView : ScalableContainerLayout
    {
        private TextView stepTextView;
        public ScalableStepView(Context context) : base(context)
        {
        }

        public ScalableStepView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ScalableStepView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ScalableStepView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }
        protected ScalableStepView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        protected override void Initialize()
        {
            // The base setup runs before the label is added, so the container is ready to take
            // children.
            base.Initialize();
            stepTextView = UIFactory.CreateStepTextView(Context);
            AddView(stepTextView);
        }

        public void SetText(String text)
        {
            stepTextView.Text = text;
        }
    }
}
