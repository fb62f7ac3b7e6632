/*
 * Generic item container that wraps one openable content view and exposes it as its own expandable
 * view. Initialize builds the content view through CreateContentView, relays its OpenModeChanged
 * with the item as sender, and adds it as a child. IsOpen, SetOpenMode and InnerOffsetHorizontal
 * all forward to that content view, so they need Initialize to have run first. The non-generic
 * subclass fixes the type parameter to the base content type.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using PhoneBook.Droid;

namespace PhoneBook.Droid
{
    public abstract class BaseOpenableDocumentItemView<ContentV> : global::Utility.Scalable.ScalableContainerLayout, IExpandableView where ContentV : BaseOpenableDocumentContentView
    {
        /// <summary>
        /// Assigned only in Initialize and null before then; the setter is private, so subclasses
        /// cannot swap it.
        /// </summary>
        protected ContentV ContentView { get; private set; }

        /// <summary>
        /// Holds no value of its own; reads and writes go straight to the content view.
        /// </summary>
        public int InnerOffsetHorizontal { get => ContentView.InnerOffsetHorizontal; set => ContentView.InnerOffsetHorizontal = value; }

        /// <summary>
        /// Re-raised from the content view's event, so subscribers get this item as sender rather
        /// than the inner view.
        /// </summary>
        public event EventHandler<bool> OpenModeChanged;

        public BaseOpenableDocumentItemView(Context context) : base(context)
        {
        }

        public BaseOpenableDocumentItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BaseOpenableDocumentItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public BaseOpenableDocumentItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected BaseOpenableDocumentItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            ContentView = CreateContentView();
            // The lambda swaps the sender for this item while passing the open state through
            // unchanged.
            ContentView.OpenModeChanged += (s, isOpen) => OpenModeChanged?.Invoke(this, isOpen);
            AddView(ContentView);
        }

        /// <summary>
        /// Must return a view: the result is subscribed to and added as a child without a null
        /// check.
        /// </summary>
        protected abstract ContentV CreateContentView();

        /// <summary>
        /// Раскрыта ли вью.
        /// </summary>
        public bool IsOpen => ContentView.IsOpen;

        /// <summary>
        /// Устаналивает состояние open и close отображения вью.
        /// </summary>
        /// <param name="isOpen">Раскрыта ли вью.</param>
        public void SetOpenMode(bool isOpen)
        {
            // The content view raises its event, which the handler set in Initialize relays to
            // this item's subscribers.
            ContentView.SetOpenMode(isOpen);
        }
    }

    /// <summary>
    /// The item view whose subclasses make a content view of the base content type.
    /// </summary>
    public abstract class BaseOpenableDocumentItemView : BaseOpenableDocumentItemView<BaseOpenableDocumentContentView>
    {
        public BaseOpenableDocumentItemView(Context context) : base(context)
        {
        }

        public BaseOpenableDocumentItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BaseOpenableDocumentItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public BaseOpenableDocumentItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected BaseOpenableDocumentItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
