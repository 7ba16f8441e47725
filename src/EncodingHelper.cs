/*
 * Looks up a text encoding by name and returns the caller's fallback encoding when the lookup
 * throws for any reason, such as an unknown name.
 */
using System;
using System.Text;

namespace Qualero.LineGene
{
    public static class EncodingHelper
    {
        /// <summary>
        /// 如果指定名字的字符集不存在，则返回默认字符集
        /// </summary>
        /// <param name="encodingName"></param>
        /// <returns></returns>
        public static Encoding GetEncoding(String encodingName, Encoding defaultEncoding)
        {
            try
            {
                return Encoding.GetEncoding(encodingName);
            }
            catch (Exception)
            {
                return defaultEncoding;
            }
        }
    }
}
