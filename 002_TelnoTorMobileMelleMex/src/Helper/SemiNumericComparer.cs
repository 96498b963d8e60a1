using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    /// <summary>
    /// Orders strings with their runs of digits compared as numbers and the other characters
    /// compared without case, so "2" sorts before "10" and "Z2" before "z10".
    /// </summary>
    public class SemiNumericComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;

                    // Without leading zeros the longer run is the larger number.
                    var numberX = x.Substring(startX, i - startX).TrimStart('0');
                    var numberY = y.Substring(startY, j - startY).TrimStart('0');
                    if (numberX.Length != numberY.Length) return numberX.Length.CompareTo(numberY.Length);

                    var result = string.CompareOrdinal(numberX, numberY);
                    if (result != 0) return result;
                }
                else
                {
                    var result = char.ToUpperInvariant(x[i]).CompareTo(char.ToUpperInvariant(y[j]));
                    if (result != 0) return result;
                    i++;
                    j++;
                }
            }

            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
