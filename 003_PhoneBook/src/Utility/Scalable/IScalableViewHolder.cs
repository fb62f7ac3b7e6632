/*
 * Contract for an item holder: apply a scale and toggle whether its view needs scaling.
 */
namespace Utility.Scalable
{
    public interface IScalableViewHolder
    {
        void SetScale(float scale);
        void SetViewScaleRequired(bool isScaleRequired);
    }
}
