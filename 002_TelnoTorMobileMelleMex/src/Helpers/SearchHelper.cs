/*
 * Ranks items implementing ISearchModel against a search string. An empty or whitespace query
 * returns everything, and a one-character query keeps items whose selected fields start with that
 * character. Longer queries score every item in parallel by prefix position, word containment or
 * Damerau-Levenshtein similarity. Scores are merged per SearchItem1 value in a concurrent
 * dictionary, keeping exact matches over fuzzy ones and the higher rank. The result lists exact
 * matches first, then the best fuzzy ones.
 */
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class SearchHelper
    {
        /// <summary>
        /// Filtering elements of the collection by given search string.
        /// </summary>
        /// <param name="filterString">Filter string.</param>
        /// <param name="itemsList">List of elements of the given type for filtering</param>
        /// <param name="filterCondition">Search applies for several characteristics of element or for one only</param>
        /// <typeparam name="T">Type of searching element. It should be inherited from ISearchModel.</typeparam>
        public static IEnumerable<T> GetMatchingItems<T>(string filterString, IEnumerable<T> itemsList,
            SearchFilterCondition filterCondition = SearchFilterCondition.All, CancellationToken token = default, int searchResultSuggestionsLimit = 100) where T : ISearchModel
        {
            // A null or empty list comes back as is. Past this check, a null filterString throws
            // at ToLower.
            if (itemsList == null || !itemsList.Any())
                return itemsList;

            var result = itemsList;

            string stringToSearch = filterString.ToLower();
            string[] stringToSearchSplitted = stringToSearch.Split(new[] { ' ' },
                StringSplitOptions.RemoveEmptyEntries);
            var filters = GetItemFilter<T>(filterCondition);

            // A whitespace-only query splits into no words and returns the whole list unfiltered.
            if (string.IsNullOrWhiteSpace(stringToSearch))
            {
                result = itemsList;
            }
            else if (stringToSearch.Length == 1)
            {
                // Items whose SearchItem1 starts with the character come first and the other
                // matches follow. Each group is sorted by SearchItem1, and the whole result is cut
                // to the limit.
                result = itemsList
                    .Where(x => filters.Any(f =>
                        f(x).StartsWith(stringToSearch, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(x => x.SearchItem1.StartsWith(stringToSearch, StringComparison.OrdinalIgnoreCase) ? 1 : 0)
                    .ThenBy(x => x.SearchItem1)
                    .Take(searchResultSuggestionsLimit)
                    .Take(searchResultSuggestionsLimit);
            }
            else if (stringToSearch.Length > 1)
            {
                ConcurrentDictionary<string, SearchItemFilterMatch<T>> itemsFiltered = new ConcurrentDictionary<string, SearchItemFilterMatch<T>>();

                // Cancelling the token stops the loop with an OperationCanceledException, which
                // reaches the caller.
                Parallel.ForEach(itemsList, new ParallelOptions() { MaxDegreeOfParallelism = Environment.ProcessorCount, CancellationToken = token }, item =>
                {
                    token.ThrowIfCancellationRequested();
                    var filterItemsToLower = filters.Select(f => f(item).ToLower()).ToArray();

                    string itemToLower = item.SearchItem1;
                    int itemToLowerLength = itemToLower.Length;
                    // Tries prefixes of the query from full length down to two characters. The
                    // integer division (len - pos) / len is 1 only when the prefix sits at
                    // position 0, so rank is 1 + i at the start and 1 elsewhere. For example,
                    // "cab" in "Cable" ranks 4 and is exact because the whole query matched at
                    // position 0.
                    for (int i = stringToSearch.Length; i > 1; i--)
                    {
                        int result1 = itemToLower.IndexOf(stringToSearch.Substring(0, i), StringComparison.OrdinalIgnoreCase);
                        if (result1 >= 0)
                        {
                            itemsFiltered.TryAddOrUpdate(new SearchItemFilterMatch<T>(item, (1 + i * ((itemToLowerLength - result1) / itemToLowerLength)), i == stringToSearch.Length && result1 == 0));
                        }
                    }

                    // Counts the query words found in any selected field. For example, "red cab"
                    // against a field containing only "cab" matches 1 of 2 words, giving rank 0.5
                    // marked exact, and the fuzzy step is skipped.
                    int sameMatches = stringToSearchSplitted.Count(str => filterItemsToLower.Any(f => f.Contains(str)));
                    if (sameMatches > 0)
                    {
                        itemsFiltered.TryAddOrUpdate(new SearchItemFilterMatch<T>(item, (double)sameMatches / stringToSearchSplitted.Length, isExact: true));
                        return;
                    }

                    // Reached only when no word matched; each field adds a non-exact match ranked
                    // by its similarity to the whole query.
                    foreach (string itemFilterLower in filterItemsToLower)
                    {
                        int damlev = DamerauLevenshtein.DamLev(itemFilterLower, stringToSearch);
                        double sim = DamerauLevenshtein.Similarity(itemFilterLower, stringToSearch, damlev);
                        itemsFiltered.TryAddOrUpdate(new SearchItemFilterMatch<T>(item, sim, isExact: false));
                    }

                });

                HashSet<SearchItemFilterMatch<T>> itemsFilteredUnique = new HashSet<SearchItemFilterMatch<T>>(itemsFiltered.Values);

                // Exact matches are sorted by rank. LINQ ordering is stable, so the earlier sort
                // puts items whose SearchItem1 equals the query first among equal ranks. Exact
                // matches are not limited; only fuzzy matches are cut to
                // searchResultSuggestionsLimit.
                var useGroups = itemsFilteredUnique.Where(x => x.IsExact)
                    .OrderByDescending(x => x.Item.SearchItem1.Equals(stringToSearch.Trim(), StringComparison.OrdinalIgnoreCase) ? 1 : 0)
                    .OrderByDescending(x => x.Rank);
                var remainingResults = itemsFilteredUnique.Where(x => !x.IsExact)
                    .OrderByDescending(x => x.Rank).Take(searchResultSuggestionsLimit);
                // The result is a deferred query, evaluated when the caller enumerates it.
                result = useGroups.Concat(remainingResults).Select(x => x.Item);
            }

            return result;
        }

        /// <summary>
        /// Entries are keyed by SearchItem1, so items sharing that text merge into one. An exact
        /// match replaces a fuzzy one, matches of the same kind keep the higher rank by updating
        /// the stored entry, and a stored exact match ignores a new fuzzy one.
        /// </summary>
        private static void TryAddOrUpdate<T>(this ConcurrentDictionary<string, SearchItemFilterMatch<T>> itemsFiltered, SearchItemFilterMatch<T> bv) where T : ISearchModel
        {
            itemsFiltered.AddOrUpdate(bv.Item.SearchItem1, bv, (uk, uv) =>
            {
                if (bv.IsExact && !uv.IsExact)
                    return bv;

                if (uv.IsExact == bv.IsExact)
                    uv.Rank = (uv.Rank < bv.Rank) ? bv.Rank : uv.Rank;

                return uv;
            });
        }

        /// <summary>
        /// Method returns array of functions that return SearchItem property values of the item
        /// </summary>
        private static Func<T, string>[] GetItemFilter<T>(SearchFilterCondition filterCondition) where T : ISearchModel
        {
            Func<T, string>[] result;
            switch (filterCondition)
            {
                case SearchFilterCondition.All:
                {
                    result = new Func<T, string>[]
                    {
                        x => x.SearchItem1,
                        x => x.SearchItem2
                    };
                    break;
                }

                case SearchFilterCondition.SearchItem1:
                {
                    result = new Func<T, string>[] {x => x.SearchItem1};
                    break;
                }

                // Any other condition yields no fields. One-character queries then match nothing,
                // and longer ones rely only on SearchItem1 prefix scoring.
                default:
                {
                    result = new Func<T, string>[] { };
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Holds one scored item; equality compares only the SearchItem1 text of the two items.
        /// </summary>
        private class SearchItemFilterMatch<T> : IEquatable<SearchItemFilterMatch<T>> where T : ISearchModel
        {

            public T Item;
            public double Rank;
            public bool IsExact;

            public SearchItemFilterMatch(T item, double rank, bool isExact)
            {
                Item = item;
                Rank = rank;
                IsExact = isExact;
            }

            #region equatable methods

            public override bool Equals(object obj)
            {
                if (!(obj is SearchItemFilterMatch<T>))
                {
                    return base.Equals(obj);
                }

                return Equals((SearchItemFilterMatch<T>)obj);
            }

            /// <summary>
            /// Null-aware: two nulls are equal, and a null is never equal to a non-null.
            /// </summary>
            public static bool operator ==(SearchItemFilterMatch<T> first, SearchItemFilterMatch<T> second)
            {
               if (ReferenceEquals(first, null))
                   return ReferenceEquals(second, null);

               else return first.Equals(second);
            }

            public static bool operator !=(SearchItemFilterMatch<T> first, SearchItemFilterMatch<T> second)
            {
                return !(first == second);
            }

            public bool Equals(SearchItemFilterMatch<T> other)
            {
                if (other is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return Equals(Item.SearchItem1, other.Item.SearchItem1);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    int hashCode = 47;
                    if(Item != null)
                        hashCode = (hashCode * 53) ^ EqualityComparer<T>.Default.GetHashCode(Item);

                    hashCode = (hashCode * 53) ^ Rank.GetHashCode();
                    hashCode = (hashCode * 53) ^ IsExact.GetHashCode();
                    return hashCode;
                }
            }
            #endregion
        }
    }
}
