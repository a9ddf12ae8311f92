/*
 * Stand-in for the Prism library (not the real one): adds several items to a collection.
 */
using System.Collections.Generic;

namespace Microsoft.Practices.Prism
{
    public static class CollectionExtensions
    {
        public static ICollection<T> AddRange<T>(this ICollection<T> i_Collection, IEnumerable<T> i_Items)
        {
            foreach (T item in i_Items)
            {
                i_Collection.Add(item);
            }

            return i_Collection;
        }
    }
}
