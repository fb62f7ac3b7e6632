using Android.Views;
using System;
using Object = Java.Lang.Object;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Base class for toolbar items that keeps enabled and visible state apart from any view. When
    /// a view is attached through View, that state is copied onto it, its Click is routed to
    /// ClickAction, and ViewSet is raised. State set before a view is attached is kept and applied
    /// later.
    /// </summary>
    public abstract class ToolbarBaseItem
    {
        #region Events

        public event EventHandler ViewSet;

        #endregion


        #region Publics

        public virtual bool IsEnabled 
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (view != null)
                {
                    view.Enabled = isEnabled;
                }
            }
        }

        public virtual bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                if (view != null)
                {
                    // An item that is not visible uses Gone, so it also takes no space in the
                    // toolbar layout.
                    view.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                }
            }
        }

        public View View
        {
            get => view;
            protected set
            {
                if (view != null)
                {
                    // The click handler is moved from the old view to the new one, so a replaced
                    // view no longer triggers this item.
                    view.Click -= HandleClick;
                }
                view = value;
                view.Enabled = IsEnabled;
                view.Visibility = IsVisible ? ViewStates.Visible : ViewStates.Gone;
                view.Click += HandleClick;
                // ViewSet is raised last, after the view already has its state and click handler.
                ViewSet?.Invoke(this, EventArgs.Empty);
            }
        }

        public Action ClickAction
        {
            // Only derived classes can read the action; others can only assign it.
            protected get;
            set;
        }

        #endregion


        #region Internals

        private bool isEnabled = true;
        private bool isVisible = true;
        private View view;

        protected ToolbarBaseItem() { }

        protected void RaiseClick()
        {
            ClickAction?.Invoke();
        }

        #endregion


        #region Handlers

        private void HandleClick(object sender, EventArgs e)
        {
            RaiseClick();
        }

        #endregion
    }
}
