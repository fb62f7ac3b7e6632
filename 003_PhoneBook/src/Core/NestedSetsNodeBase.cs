/*
 * Base for tree nodes kept as nested sets. Subclasses supply the parent server id, while the
 * level, left and right keys and local parent id live in their own columns.
 */
using SQLite;
using Utility;

namespace PhoneBook.Core
{
    public abstract class NestedSetsNodeBase : ServerObject, INestedSetsNode
    {
        public abstract string ParentServerId
        {
            get;
            set;
        }


        [Column("level")]
        public int NestedSetsLevel { get; set; }

        [Column("left_key")]
        public int NestedSetsLeftKey { get; set; }

        [Column("right_key")]
        public int NestedSetsRightKey { get; set; }

        /// <summary>
        /// Local id of the parent. UpdateTree compares a root against 0.
        /// </summary>
        [Column("parent_id")]
        public int NestedSetsParentId { get; set; }
    }
}
