/*
 * Layout manager side of scaling: binds a scalable adapter, offsets children horizontally, and
 * maps views to positions.
 */
using Android.Views;

namespace Utility.Scalable
{
    public interface IScalableLayoutManager : IScalable
    {
        void SetScalableAdapter(IScalableAdapter adapter);
        void SetChildOffsetX(float x);
        int FindItemViewPosition(View view);
    }
}
