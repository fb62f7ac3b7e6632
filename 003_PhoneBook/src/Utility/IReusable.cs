/*
 * Contract for recyclable objects that are keyed by an identifier and reset before reuse.
 */
namespace Utility
{
    public interface IReusable
    {
        string ReuseIdentifier { get; }

        void PrepareForReuse();
    }
}
