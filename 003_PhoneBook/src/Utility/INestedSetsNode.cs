/*
 * Describes a tree node stored as nested sets, with its level, left and right keys, and parent id.
 */
namespace Utility
{
    interface INestedSetsNode
    {
        int Id { get; set; }
        int NestedSetsLevel { get; set; }
        int NestedSetsLeftKey { get; set; }
        int NestedSetsRightKey { get; set; }
        int NestedSetsParentId { get; set; }
    }
}
