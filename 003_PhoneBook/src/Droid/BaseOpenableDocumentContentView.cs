/*
 * Abstract base for document content views that can be opened and closed. Subclasses report their
 * state through IsOpen and draw it in UpdateOpenMode. The public SetOpenMode runs that update and
 * then raises OpenModeChanged with the requested value.
 */
namespace PhoneBook.Droid
{
    using System;
    using Android.Content;
    using Android.Runtime;
    using Android.Util;

    public abstract class BaseOpenableDocumentContentView : BaseViewGroup, IExpandableView
    {
        /// <summary>
        /// Raised by SetOpenMode with the value it was given, not a re-read of IsOpen, and raised
        /// even when that value matches the current state.
        /// </summary>
        public event EventHandler<bool> OpenModeChanged;

        public BaseOpenableDocumentContentView(Context context) : base(context)
        {
        }

        public BaseOpenableDocumentContentView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BaseOpenableDocumentContentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public BaseOpenableDocumentContentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected BaseOpenableDocumentContentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Раскрыта ли вью.
        /// </summary>
        public abstract bool IsOpen { get; }

        /// <summary>
        /// Устаналивает состояние open и close отображения вью.
        /// </summary>
        /// <param name="isOpen">Раскрыта ли вью.</param>
        public void SetOpenMode(bool isOpen)
        {
            // The view is redrawn before any listener is told, so handlers see the view already in
            // the new mode.
            UpdateOpenMode(isOpen);

            // The null-conditional call makes a view with no subscribers valid.
            OpenModeChanged?.Invoke(this, isOpen);
        }

        /// <summary>
        /// Отображает состояние open и close вью.
        /// </summary>
        /// <param name="isOpen">Раскрыта ли вью.</param>
        protected abstract void UpdateOpenMode(bool isOpen);
    }
}
