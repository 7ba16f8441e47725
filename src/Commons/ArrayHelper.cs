/*
 * Compares, allocates, reshapes and copies arrays of one to three levels. The AreEqual overloads
 * call each other one level down, so a T[][][] comparison walks through T[][] and T[] to reach the
 * single-element overload. At every level a null array and an empty array count as equal, because
 * both give a length of 0. Initalize and Convert2 build jagged arrays whose rows all have the same
 * length, and Convert1 turns such arrays back into rectangular ones. DeepClone allocates new
 * arrays at every level and copies the innermost elements with Array.Copy.
 */
using System;

namespace Qualero.LineGene.Commons
{
    /// <summary>
    /// Class ArrayHelper.
    /// </summary>
    public static class ArrayHelper
    {
        #region AreEqual

        /// <summary>
        /// 判断两个值是否相等。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <returns></returns>
        public static bool AreEqual<T>(T arg1, T arg2)
            where T : IEquatable<T>
        {
            // For a value type T, comparing arg1 with null is always false, so this branch only
            // matters for reference types. Two nulls are equal, and a null against a non-null is
            // not.
            if (arg1 == null)
            {
                return arg2 == null;
            }
            // Here arg1 is known to be non-null, so the result comes from T's own IEquatable
            // Equals, which also receives arg2 when arg2 is null.
            return arg1.Equals(arg2);
        }

        /// <summary>
        /// 判断两个数组是否相等。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <returns></returns>
        public static bool AreEqual<T>(T[] arg1, T[] arg2)
            where T : IEquatable<T>
        {
            // A null array counts as length 0. So null against null, null against new T[0], and
            // empty against empty all compare equal, while null against a one-element array fails
            // the length check.
            int len = arg1 == null ? 0 : arg1.Length;
            int len2 = arg2 == null ? 0 : arg2.Length;
            if (len != len2)
            {
                return false;
            }
            if (len == 0)
            {
                return true;
            }
            for (int i = 0; i < len; i++)
            {
                // Each element goes to the single-value overload above, which handles null
                // elements of a reference type.
                if (!AreEqual(arg1[i], arg2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool AreEqual<T>(T[][] arg1, T[][] arg2)
            where T : IEquatable<T>
        {
            int len = arg1 == null ? 0 : arg1.Length;
            int len2 = arg2 == null ? 0 : arg2.Length;
            if (len != len2)
            {
                return false;
            }
            if (len == 0)
            {
                return true;
            }
            for (int i = 0; i < len; i++)
            {
                // arg1[i] is a T[], which is not itself IEquatable, so this call resolves to the
                // one-dimensional overload; there a null row equals an empty row.
                if (!AreEqual(arg1[i], arg2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool AreEqual<T>(T[][][] arg1, T[][][] arg2)
            where T : IEquatable<T>
        {
            int len = arg1 == null ? 0 : arg1.Length;
            int len2 = arg2 == null ? 0 : arg2.Length;
            if (len != len2)
            {
                return false;
            }
            if (len == 0)
            {
                return true;
            }
            for (int i = 0; i < len; i++)
            {
                // Each T[][] slice goes to the two-level overload, which in turn compares its rows
                // element by element.
                if (!AreEqual(arg1[i], arg2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Initalize

        /// <summary>
        /// 构造指定大小的数组。
        /// </summary>
        /// <param name="len1">数组长度1</param>
        /// <param name="len2">数组长度2</param>
        /// <returns></returns>
        public static T[][] Initalize<T>(int len1, int len2)
        {
            // Every row gets the same length len2. A len1 of 0 gives an empty outer array, and a
            // negative length makes the array creation throw.
            var v = new T[len1][];
            for (int i = 0; i < len1; i++)
            {
                v[i] = new T[len2];
            }
            return v;
        }

        /// <summary>
        /// 构造指定大小的数组。
        /// </summary>
        /// <param name="len1">数组长度1</param>
        /// <param name="len2">数组长度2</param>
        /// <param name="len3">数组长度3</param>
        public static T[][][] Initalize<T>(int len1, int len2, int len3)
        {
            var v = new T[len1][][];
            for (int i = 0; i < len1; i++)
            {
                // Each slice is a fresh len2 by len3 array built by the two-level overload, so no
                // rows are shared between slices.
                v[i] = Initalize<T>(len2, len3);
            }
            return v;
        }

        #endregion

        #region 数据维度互转

        /// <summary>
        /// 将二维数组转换为交错数组。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T[][] Convert2<T>(T[,] values)
        {
            if (values == null)
            {
                return null;
            }
            // Example: the 2 by 3 array {{1,2,3},{4,5,6}} becomes two separate rows [1,2,3] and
            // [4,5,6]. The elements are copied, so later writes to either array do not affect the
            // other.
            int len1 = values.GetLength(0);
            int len2 = values.GetLength(1);
            var v = new T[len1][];
            for (int i = 0; i < len1; i++)
            {
                v[i] = new T[len2];
                for (int j = 0; j < len2; j++)
                {
                    v[i][j] = values[i, j];
                }
            }
            return v;
        }

        /// <summary>
        /// 将三维数组转换为交错数组。
        /// </summary>
        public static T[][][] Convert2<T>(T[,,] values)
        {
            if (values == null)
            {
                return null;
            }
            // All three sizes come from the rectangular source, so every row of the result has
            // len3 elements.
            int len1 = values.GetLength(0);
            int len2 = values.GetLength(1);
            int len3 = values.GetLength(2);
            var v = new T[len1][][];
            for (int i = 0; i < len1; i++)
            {
                v[i] = new T[len2][];
                for (int j = 0; j < len2; j++)
                {
                    v[i][j] = new T[len3];
                    for (int k = 0; k < len3; k++)
                    {
                        v[i][j][k] = values[i, j, k];
                    }
                }
            }
            return v;
        }

        public static T[,] Convert1<T>(T[][] values)
        {
            if (values == null)
            {
                return null;
            }
            int len1 = values.Length;
            if (len1 == 0)
            {
                // An empty jagged array yields null rather than a 0 by 0 array.
                return null;
            }
            // The column count comes from the first row only. A later row that is shorter throws
            // IndexOutOfRangeException, a longer one is cut to this width, and a null first row
            // throws NullReferenceException.
            int len2 = values[0].Length;
            var v = new T[len1, len2];
            for (int i = 0; i < len1; i++)
            {
                for (int j = 0; j < len2; j++)
                {
                    v[i, j] = values[i][j];
                }
            }
            return v;
        }

        public static T[,,] Convert1<T>(T[][][] values)
        {
            if (values == null)
            {
                return null;
            }
            int len1 = values.Length;
            if (len1 == 0)
            {
                return null;
            }
            // Both inner sizes are taken from values[0] and values[0][0], so the input must be
            // uniform. An empty first slice returns null, the same as an empty outer array.
            int len2 = values[0].Length;
            if (len2 == 0)
            {
                return null;
            }
            int len3 = values[0][0].Length;
            var v = new T[len1, len2, len3];
            for (int i = 0; i < len1; i++)
            {
                for (int j = 0; j < len2; j++)
                {
                    for (int k = 0; k < len3; k++)
                    {
                        v[i, j, k] = values[i][j][k];
                    }
                }
            }
            return v;
        }

        #endregion

        #region DeepClone

        /// <summary>
        /// 深度复制数组。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T[][][] DeepClone<T>(T[][][] values)
        {
            if (values == null)
            {
                return null;
            }
            // Every nesting level gets a new array, so replacing a row in the copy leaves the
            // source untouched.
            T[][][] re = new T[values.Length][][];
            for (int i = 0; i < values.Length; i++)
            {
                re[i] = DeepClone(values[i]);
            }
            return re;
        }

        public static T[][] DeepClone<T>(T[][] values)
        {
            if (values == null)
            {
                return null;
            }
            T[][] re = new T[values.Length][];
            for (int i = 0; i < values.Length; i++)
            {
                re[i] = DeepClone(values[i]);
            }
            return re;
        }

        public static T[] DeepClone<T>(T[] values)
        {
            if (values == null)
            {
                return null;
            }
            T[] re = new T[values.Length];
            // Array.Copy copies element values. For a reference-type T, the copy and the source
            // point to the same objects, so only the array structure is duplicated.
            Array.Copy(values, re, values.Length);
            return re;
        }
        #endregion
    }
}
