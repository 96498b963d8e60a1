/*
 * Compares two sequences by count and membership. A null and an empty sequence compare equal.
 * Otherwise the counts must match and each item of the first must equal some item of the second.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class CollectionHelper
    {
        public static bool CompareTo<T>(this IEnumerable<T> collection1, IEnumerable<T> collection2)
        {
            if (Equals(collection1, collection2))
                return true;

            return (collection1 != null ? collection1.Count() : 0) == (collection2?.Count() ?? 0) &&
                   (collection1 == null && collection2 != null ||
                    collection1 != null && collection2 == null ||
                    collection1.All(x => collection2.Any(y => x?.Equals(y) ?? false)));
        }
    }
}
