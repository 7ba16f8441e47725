using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualero.LineGene
{
    /// <summary>
    /// Class StringHelper.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// 获取集合中所有字符串的最大前缀。
        /// </summary>
        /// <returns>The prefix.</returns>
        /// <param name="items">Items.</param>
        public static string GetPrefix(IEnumerable<string> items)
        {
            // Null and empty items are skipped. With no other items the result is null, and items
            // sharing no first character give "". For example, {"abc", "abd"} gives "ab".
            string prefix = null;
            foreach (string name in items)
            {
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                if (prefix == null)
                {
                    prefix = name;
                }
                else
                {
                    // Characters are compared ordinally and case-sensitively, and the prefix can
                    // only shrink.
                    int min = Math.Min(prefix.Length, name.Length);
                    int i = 0;
                    while (i < min && prefix[i] == name[i])
                    {
                        i++;
                    }
                    prefix = prefix.Substring(0, i);
                    // Once the prefix is empty no later item can lengthen it, so stop early.
                    if (prefix.Length == 0)
                    {
                        return "";
                    }
                }
            }
            return prefix;
        }


        /// <summary>
        /// Determines whether [is null or empty or backspace] [the specified string].
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns><c>true</c> if [is null or empty or backspace] [the specified string]; otherwise, <c>false</c>.</returns>
        public static bool IsNullOrEmptyOrBackspace(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }

            // Whitespace is trimmed first, then backspaces. " \b\b " counts as empty, but "\b \b"
            // does not, because the inner space stays.
            if (string.IsNullOrEmpty(str.Trim().Trim('\b')))
            {
                return true;
            }

            return false;
        }
    }
}
