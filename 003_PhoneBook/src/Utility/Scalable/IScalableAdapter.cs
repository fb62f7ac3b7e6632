/*
 * Adapter side of scaling: whether it handles scale, support at each position, and notice when
 * scaling ends.
 */
namespace Utility.Scalable
{
    public interface IScalableAdapter : IScalable
    {
        bool HandleScale { get; }
        bool SupportsScaling(int position);
        void ScaleEnded();
    }
}
