/*
 * Project-level base for custom view groups: it passes every constructor straight through to the
 * shared utility BaseViewGroup and adds one horizontal offset setting.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace PhoneBook.Droid
{
    public abstract class BaseViewGroup : global::Utility.Core.Droid.Utility.BaseViewGroup
    {
        public BaseViewGroup(Context context) : base(context)
        {
        }

        public BaseViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BaseViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public BaseViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected BaseViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Plain auto-property that defaults to 0; it is virtual so subclasses can override it or
        /// compute it.
        /// </summary>
        public virtual int InnerOffsetHorizontal { get; set; }
    }

}
