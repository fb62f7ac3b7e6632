using AndroidX.Activity;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A back-press callback, enabled at creation, that passes each back press to an IHandler.
    /// </summary>
    public class OnBackPressedCallback : AndroidX.Activity.OnBackPressedCallback
    {
        #region Subtypes

        public interface IHandler
        {
            void OnBackPressed();
        }

        #endregion


        #region Publics

        /// <summary>
        /// Passing true enables the callback at once, so once it is registered it takes back
        /// presses instead of the default behaviour.
        /// </summary>
        public OnBackPressedCallback(IHandler handler) : base(true)
        {
            this.handler = handler;
        }

        public override void HandleOnBackPressed()
        {
            // With a null handler the back press is still consumed and nothing happens.
            handler?.OnBackPressed();
        }

        #endregion


        #region Internals

        private readonly IHandler handler;

        #endregion
    }
}
