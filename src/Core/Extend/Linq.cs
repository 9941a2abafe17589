/*
 * Distinct returns a new list with duplicates removed, keeping first occurrences in their original
 * order; e.g. [3, 1, 3, 2, 1] gives [3, 1, 2].
 */
using System.Collections.Generic;

namespace Core.Extend
{
    public static class Linq
    {
        public static List<T> Distinct<T>(this List<T> list) where T : struct
        {
            var _table = new HashSet<T>();
            var _list = new List<T>();
            list.ForEach(a =>
            {
                if (_table.Add(a))
                {
                    _list.Add(a);
                }
            });
            return _list;
        }
    }
}
