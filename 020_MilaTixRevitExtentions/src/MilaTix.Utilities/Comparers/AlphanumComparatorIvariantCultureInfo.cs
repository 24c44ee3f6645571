using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace MilaTix.Utilities.Comparers
{
    /// <summary>
    /// Orders texts as people read them: runs of digits by their number ("Level 2" before "Level 10"), the rest by
    /// invariant culture. A tree node is compared by its text, anything else by its ToString.
    /// </summary>
    public class AlphanumComparatorIvariantCultureInfo<T> : IComparer<T>
    {
        private static string Text(T value) => value is TreeNode node ? node.Text : value?.ToString() ?? "";

        public int Compare(T x, T y)
        {
            string a = Text(x), b = Text(y);
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int si = i, sj = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    var na = a.Substring(si, i - si).TrimStart('0');
                    var nb = b.Substring(sj, j - sj).TrimStart('0');
                    int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
                    if (c != 0) return c;
                }
                else
                {
                    int c = string.Compare(a[i].ToString(), b[j].ToString(), CultureInfo.InvariantCulture, CompareOptions.IgnoreCase);
                    if (c != 0) return c;
                    i++;
                    j++;
                }
            }
            return (a.Length - i).CompareTo(b.Length - j);
        }
    }
}
