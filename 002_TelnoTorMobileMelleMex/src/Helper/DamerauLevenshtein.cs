namespace TelnoTor.Mobile.MelleMex.Helper
{
    /// <summary>
    /// Computes the Damerau-Levenshtein edit distance (optimal string alignment) between two
    /// strings, using two rolling rows instead of a full matrix.
    /// </summary>
    static class DamerauLevenshtein
    {
        public static int DamLev(string s, string t)
        {
            // A null or empty input costs the full length of the other one, e.g. ("", "abc") gives
            // 3; null on both sides gives 0.
            if (string.IsNullOrEmpty(s))
            {
                return (t ?? "").Length;
            }
            if (string.IsNullOrEmpty(t))
            {
                return s.Length;
            }

            // Make sure s is the shortest string, swap if needed
            if (s.Length > t.Length)
            {
                // From here on s is never longer than t, so the row arrays are sized by the longer
                // string and indexes into t stay in range while trimming.
                var swap = s;
                s = t;
                t = swap;
            }

            // Getting lengts of strings
            int sLen = s.Length;
            int tLen = t.Length;

            // Cut common ending off and decrement lengths
            while (sLen > 0 && s[sLen - 1] == t[tLen - 1])
            {
                // Dropping a shared suffix keeps the distance unchanged, e.g. "kitten"/"sitten"
                // shrinks to "k"/"s".
                sLen--;
                tLen--;
            }

            int start = 0;
            // Cut common head off and decrement lengths
            if (s[0] == t[0] || sLen == 0)
            {
                // The common prefix is skipped too; start stays as an offset into s, while t is
                // cut so that its indexes begin at zero.
                while (start < sLen && s[start] == t[start])
                {
                    start++;
                }

                sLen -= start;
                tLen -= start;

                // If s or t is empty after removing common parts, return
                if (sLen == 0)
                {
                    // When s is fully consumed, the remaining length of t is exactly the number of
                    // insertions.
                    return tLen;
                }

                t = t.Substring(start, tLen);
            }

            // Allocate arrays for costs
            var right = new int[tLen];
            var left = new int[tLen];

            // Initialize right array with index+1
            for (int i = 0; i < tLen; i++)
            {
                // This row holds the cost of turning the empty prefix of s into t[0..i], which is
                // i+1.
                right[i] = i + 1;
            }

            var sourceChar = s[0];

            var diag = 0;

            for (int i = 0; i < sLen; i++)
            {
                // Setup left iteration
                var rightCharPrev = sourceChar;
                sourceChar = s[start + i];

                // nextDiag carries the previous row's value at j-1, and ldTr the value from two
                // rows back, which the transposition check needs.
                var nextDiag = i;
                var nextDiagTr = 0;

                var targetChar = t[0];
                // Fix first calculation
                diag = i + 1;

                for (int j = 0; j < tLen; j++)
                {
                    var ld = diag;
                    var ldTr = nextDiagTr;

                    // Swap with left diag
                    nextDiagTr = left[j];
                    // Replace with current diag
                    left[j] = diag = nextDiag;

                    // Get the current right
                    nextDiag = right[j];
                    // Shift the targetChar
                    var rightChar = targetChar;
                    targetChar = t[j];

                    if (sourceChar != targetChar)
                    {
                        if (nextDiag < diag)
                        {
                            diag = nextDiag;
                        }

                        if (ld < diag)
                        {
                            diag = ld;
                        }

                        // Set min value + 1
                        diag++;

                        // An adjacent swap, e.g. "ab" against "ba", costs 1 instead of 2: the
                        // value from two rows back plus one.
                        if (i != 0 && j != 0 && sourceChar == rightChar && rightCharPrev == targetChar)
                        {
                            ldTr++;
                            if (ldTr < diag)
                            {
                                diag = ldTr;
                            }
                        }
                    }
                    // Overwrite right with our new value
                    right[j] = diag;
                }
            }

            // After the last row, diag holds the cost for the full remaining lengths.
            return diag;
        }

        /// <summary>
        /// Turns a distance into a score from 0 to 1 relative to the longer string, e.g. length 10
        /// and distance 3 gives 0.7. Neither string may be null.
        /// </summary>
        public static double Similarity(string s1, string s2, int distance)
        {
            var mlen = s1;
            if (s1.Length < s2.Length)
            {
                mlen = s2;
            }
            var md = mlen.Length; // Max length
            if (md == 0)
            {
                // Two empty strings count as identical.
                return 1.0; // Both strings have zero length
            }
            return ((double)(md - distance)) / md;
        }
    }
}
