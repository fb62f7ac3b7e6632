/*
 * Decorates an existing Window.ICallback. Every callback is passed to the wrapped instance and its
 * result returned unchanged. Touch events of the Down, Up and Move kinds also report a user
 * interaction to PhoneBookApplication before being dispatched. It extends Java.Lang.Object so that
 * it can be handed to Android as a window callback. Installed in place of a window's callback,
 * with that callback passed to the constructor, it leaves the window's behaviour as before while
 * user touches are observed.
 */
using Android.Views;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    //вместо override в свойстве UserInteractionTimer, которое доступно только внутри конкретной Activity, подключаем глобальный обработчик событий, который позволяет отловить действие пользователя на любых Activity
    public class UserInteractionWindowCallback : Java.Lang.Object, Window.ICallback
    {
        /// <summary>
        /// Every member dereferences this, so the constructor must receive a non-null callback.
        /// </summary>
        private readonly Window.ICallback originalCallback;

        public UserInteractionWindowCallback(Window.ICallback callback)
		{
            originalCallback = callback;
        }

        /// <summary>
        /// Generic motion, key and trackball input are forwarded without reporting an interaction;
        /// only touches count.
        /// </summary>
        public bool DispatchGenericMotionEvent(MotionEvent e)
        {
            return originalCallback.DispatchGenericMotionEvent(e);
        }

        public bool DispatchKeyEvent(KeyEvent e)
        {
            return originalCallback.DispatchKeyEvent(e);
        }

        public bool DispatchKeyShortcutEvent(KeyEvent e)
        {
            return originalCallback.DispatchKeyShortcutEvent(e);
        }

        public bool DispatchPopulateAccessibilityEvent(Android.Views.Accessibility.AccessibilityEvent e)
        {
            return originalCallback.DispatchPopulateAccessibilityEvent(e);
        }
        
        /// <summary>
        /// The interaction is reported before forwarding, whether or not the wrapped callback
        /// consumes the event.
        /// </summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            // Action is compared exactly, so Cancel and pointer actions such as a second finger
            // going down do not count as interaction.
            switch (e.Action)
            {
                //Down
                case MotionEventActions.Down:
                //Up
                case MotionEventActions.Up:
                //Move
                case MotionEventActions.Move:
                    PhoneBookApplication.OnUserInteraction();
                    break;                
            }            

            return originalCallback.DispatchTouchEvent(e);
        }

        public bool DispatchTrackballEvent(MotionEvent e)
        {
            return originalCallback.DispatchTrackballEvent(e);
        }

        public void OnActionModeFinished(ActionMode mode)
        {
            originalCallback.OnActionModeFinished(mode);
        }

        public void OnActionModeStarted(ActionMode mode)
        {
            originalCallback.OnActionModeStarted(mode);
        }

        public void OnAttachedToWindow()
        {
            originalCallback.OnAttachedToWindow();
        }

        public void OnContentChanged()
        {
            originalCallback.OnContentChanged();
        }

        public bool OnCreatePanelMenu(int featureId, IMenu menu)
        {
            return originalCallback.OnCreatePanelMenu(featureId, menu);
        }
        
        public View OnCreatePanelView(int featureId)
        {
            return originalCallback.OnCreatePanelView(featureId);
        }

        public void OnDetachedFromWindow()
        {
            originalCallback.OnDetachedFromWindow();
        }
        
        public bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            return originalCallback.OnMenuItemSelected(featureId, item);
        }

        public bool OnMenuOpened(int featureId, IMenu menu)
        {
            return originalCallback.OnMenuOpened(featureId, menu);
        }

        public void OnPanelClosed(int featureId, IMenu menu)
        {
            originalCallback.OnPanelClosed(featureId, menu);
        }

        public bool OnPreparePanel(int featureId, View view, IMenu menu)
        {
            return originalCallback.OnPreparePanel(featureId, view, menu);
        }

        public bool OnSearchRequested()
        {
            return originalCallback.OnSearchRequested();
        }
        
        /// <summary>
        /// Both search overloads and both action-mode overloads are forwarded, so the wrapped
        /// callback handles whichever one the window calls.
        /// </summary>
        public bool OnSearchRequested(SearchEvent searchEvent)
        {
            return originalCallback.OnSearchRequested(searchEvent);
        }

        public void OnWindowAttributesChanged(WindowManagerLayoutParams attrs)
        {
            originalCallback.OnWindowAttributesChanged(attrs);
        }

        public void OnWindowFocusChanged(bool hasFocus)
        {
            originalCallback.OnWindowFocusChanged(hasFocus);
        }

        public ActionMode OnWindowStartingActionMode(ActionMode.ICallback callback)
        {
            return originalCallback.OnWindowStartingActionMode(callback);
        }

        public ActionMode OnWindowStartingActionMode(ActionMode.ICallback callback, [Android.Runtime.GeneratedEnum] ActionModeType type)
        {
            return originalCallback.OnWindowStartingActionMode(callback, type);
        }        
    }
}
