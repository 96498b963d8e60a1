/*
 * Extension methods split a comma-separated string into trimmed strings, enum values or integers.
 * The typed versions build on ToStringList and silently drop entries that fail to parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class ListHelper
    {

        public static List<string> ToStringList(this string value)
        {
            // A null input gives an empty list. For example, " a, ,b " splits into " a", " ", "b "
            // and trims to "a", "", "b"; the empty entry is then removed below.
            var list = value?.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)?.Select(x => x.Trim()) ?? Array.Empty<string>();
            var ls = list.ToList();
            ls.RemoveAll(x => string.IsNullOrEmpty(x));

            return ls;
        }

        public static List<T> ToEnumList<T>(this string value) where T : struct
        {
            var list = value.ToStringList();
            var enums = new List<T>();
            foreach (var item in list)
            {
                // Enum.TryParse is case-sensitive here, and it also accepts numeric strings.
                if (Enum.TryParse(item, out T outvalue))
                    enums.Add(outvalue);
            }

            return enums;
        }

        public static List<int> ToIntegerList(this string value)
        {
            var list = value.ToStringList();
            var integers = new List<int>();
            foreach (var item in list)
            {
                if (int.TryParse(item, out int outvalue))
                    integers.Add(outvalue);
            }

            return integers;
        }
    }
}
