/*
 * Applies a scale factor to an IScalable item view, but only while scaling is switched on;
 * otherwise the view stays at 1. Each of the two setters stores its value and reapplies the actual
 * scale only when the value has changed.
 */
using Android.Views;

using Utility.Scalable;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Вью-холдер с поддержкой масштабирования.
    /// </summary>
    public class ScalableViewHolder<DataViewT> : BaseViewHolder<DataViewT>, IScalableViewHolder
        where DataViewT : View, IScalable
    {
        private const float DefaultScale = 1f;

        public ScalableViewHolder(DataViewT itemView) : base(itemView)
        {
        }

        protected float ActualScale
        {
            get
            {
                // The stored Scale is kept while scaling is off, so switching it back on brings
                // back the last scale set.
                if (!IsViewScaleRequired)
                {
                    return DefaultScale;
                }

                return Scale;
            }
        }

        protected bool IsViewScaleRequired { get; set; }

        protected float Scale { get; set; } = DefaultScale;

        public void SetScale(float scale)
        {
            // An exact float comparison: setting the same value again skips the reapply.
            if (Scale == scale)
            {
                return;
            }

            Scale = scale;
            UpdateScale();
        }

        public void SetViewScaleRequired(bool required)
        {
            if (IsViewScaleRequired == required)
            {
                return;
            }

            IsViewScaleRequired = required;
            UpdateScale();
        }

        private void UpdateScale()
        {
            ItemView.SetScale(ActualScale);
        }
    }
}
