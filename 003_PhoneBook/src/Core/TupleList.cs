/*
 * List of pairs whose two-argument Add lets a collection initializer write { a, b } for each pair.
 */
using System;
using System.Collections.Generic;

namespace PhoneBook.Core
{
    public class TupleList<T1, T2> : List<Tuple<T1, T2>>
    {
        public void Add(T1 item, T2 item2)
        {
            Add(new Tuple<T1, T2>(item, item2));
        }
    }
}
