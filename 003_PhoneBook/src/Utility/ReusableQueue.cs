/*
 * Pools reusable objects by string key: each identifier has its own first-in, first-out queue,
 * which either method creates on first use, and Clear discards every pooled element.
 */
using System.Collections.Generic;

namespace Utility
{
    public class ReusableQueue<T> where T : class
    {
        private readonly Dictionary<string, Queue<T>> reuseDict = new Dictionary<string, Queue<T>>();

        public T DequeueReusableElement(string identifier)
        {
            Queue<T> rueueToReuse;
            if(!reuseDict.TryGetValue(identifier, out rueueToReuse))
            {
                rueueToReuse = new Queue<T>();
                reuseDict.Add(identifier, rueueToReuse);
            }

            if(rueueToReuse.Count > 0) {
                return rueueToReuse.Dequeue();
            }

            // Returns null when nothing is pooled under the identifier, leaving an empty queue
            // registered for it, so the caller must build a new element.
            return null;
        }

        public void EnqueueReusableElement(T element, string identifier)
        {
            Queue<T> rueueToReuse;
            if (!reuseDict.TryGetValue(identifier, out rueueToReuse))
            {
                rueueToReuse = new Queue<T>();
                reuseDict.Add(identifier, rueueToReuse);
            }

            rueueToReuse.Enqueue(element);
        }

        public void Clear()
        {
            reuseDict.Clear();
        }
        
    }
}
