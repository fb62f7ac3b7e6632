/*
 * Merges a list of server nodes into a stored nested-sets tree. Storage and key arithmetic are
 * left to subclasses through the abstract lookups, update, add and move. UpdateTree matches each
 * incoming node by server id and maps its parent server id to the stored parent node. Any node
 * whose parent is not stored yet is deferred and retried in a further pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace PhoneBook.Core
{
    public abstract class NestedSetsHelper<T>
        where T : NestedSetsNodeBase
    {
        protected abstract void UpdateNode(T node);
        protected abstract T GetNode(string server_id);
        protected abstract T GetNode(int local_id);

        // если newOrderFromZero == -1 значит добавляем в конец
        protected abstract void MoveNode(T node, T newNode, int newOrderFromZero);

        protected abstract void AddNode(T node, T parentNode);

        /// <summary>
        /// The order of dataList need not follow the hierarchy. Example: for [C with parent P, P]
        /// with P not stored, C is deferred and P is added, and the retry with [C] then finds P and
        /// adds C. If a pass defers every node, as with [C] alone, recursion stops and those nodes
        /// are dropped.
        /// </summary>
        public void UpdateTree(List<T> dataList)
        {
            if (dataList == null)
                return;

            var notUpdated = new List<T>();

            foreach (T data in dataList)
            {
                T savedDataCopy = GetNode(data.ServerId);
                if (savedDataCopy != null)
                {
                    // Copies the local id so that the update targets the stored row.
                    data.Id = savedDataCopy.Id;
                    UpdateNode(data);
                    // A missing or empty parent server id means a root, whose parent id compares
                    // as 0 against NestedSetsParentId.
                    var newParent = string.IsNullOrEmpty(data.ParentServerId) ? null : GetNode(data.ParentServerId);
                    // An updated node can still be deferred here, in which case it is updated
                    // again in the retry pass.
                    if (!string.IsNullOrEmpty(data.ParentServerId) && newParent == null)
                        notUpdated.Add(data);
                    else if ((newParent?.Id ?? 0) != savedDataCopy.NestedSetsParentId)
                        MoveNode(savedDataCopy, newParent, 0);
                }
                else
                {
                    T parentNode = string.IsNullOrEmpty(data.ParentServerId) ? null : GetNode(data.ParentServerId);
                    // если появится в базе минимальное значение ParentId, то, можно использовать < 0
                    if (!string.IsNullOrEmpty(data.ParentServerId) && parentNode == null)
                        notUpdated.Add(data);
                    else
                        AddNode(data, parentNode);
                }
            }

            // Retrying only when this pass placed at least one node ensures progress, so the
            // recursion ends.
            if (notUpdated.Any() && dataList.Count != notUpdated.Count)
            {
                UpdateTree(notUpdated);
            }
        }
    }
}
