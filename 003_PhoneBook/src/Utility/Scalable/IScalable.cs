/*
 * Minimal contract for anything that accepts a float scale factor.
 */
namespace Utility.Scalable
{
    public interface IScalable
    {
        void SetScale(float scale);
    }
}
