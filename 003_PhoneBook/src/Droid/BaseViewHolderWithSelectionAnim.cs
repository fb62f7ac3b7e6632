/*
 * Base for row view holders that repaint themselves when their CustomLinearLayout reports a press.
 * Each ViewPressed event calls the subclass's UpdateUI with animation turned on. StartAnimation
 * gives every subclass the same 300 ms colour transition.
 */
using Android.Animation;
using Android.Graphics;
using Android.Views;
using PhoneBook.Core.Utility;

namespace PhoneBook.Droid
{
    public abstract class BaseViewHolderWithSelectionAnim : BaseViewHolder
    {
        private const long AnimDuration = 300;

        protected abstract void UpdateUI(bool animate, bool pressed = false);

        public BaseViewHolderWithSelectionAnim(View itemView, CustomLinearLayout customLinearLayout) : base(itemView)
        {
            CustomLinearLayout = customLinearLayout;

            // If the layout is null, for example because the id lookup found nothing, no press
            // handling is wired, and UpdateUI then runs only when subclasses call it themselves.
            if (CustomLinearLayout != null)
            {
                CustomLinearLayout.ViewPressed += (_, pressed) =>
                {
                    UpdateUI(true, pressed);
                };
            }
        }

        public BaseViewHolderWithSelectionAnim(View itemView, int customLinearLayoutId)
            : this(itemView, itemView.FindViewById<CustomLinearLayout>(customLinearLayoutId))
        { }

        protected CustomLinearLayout CustomLinearLayout { get; private set; }

        protected void StartAnimation(View target, string propertyName, int oldColorId, int newColorId, out ObjectAnimator anim)
        {
            // ArgbEvaluator blends each colour channel on its own instead of counting through the
            // raw integer; the animator is handed back through anim so that the caller can cancel
            // it later.
            anim = ObjectAnimator.OfInt(target, propertyName, GetColor(oldColorId), GetColor(newColorId));
            anim.SetDuration(AnimDuration);
            anim.SetEvaluator(new ArgbEvaluator());
            anim.Start();
        }
    }
}
