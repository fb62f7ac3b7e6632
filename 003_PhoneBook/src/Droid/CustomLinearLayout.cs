/*
 * A LinearLayout that reports changes to its pressed state through the ViewPressed event, passing
 * along the new state.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class CustomLinearLayout : LinearLayout
    {
        public CustomLinearLayout(Context context) : base(context)
        {
        }

        public CustomLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomLinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public CustomLinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected CustomLinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool Pressed
        {
            get
            {
                return base.Pressed;
            }
            set
            {
                // The comparison makes the event fire only when the state actually changes, so
                // setting the same state again raises nothing. The base setter runs first, so
                // handlers already see the new Pressed value.
                if (Pressed != value)
                {
                    base.Pressed = value;
                    ViewPressed?.Invoke(this, value);
                }
            }
        }

        /// <summary>
        /// The sender is this layout, and the bool is the new pressed state.
        /// </summary>
        public event EventHandler<bool> ViewPressed;
    }
}
