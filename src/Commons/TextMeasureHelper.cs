/*
 * Shortens a file path for display by keeping its root, an ellipsis and the longest tail that fits
 * a given pixel width in the given font.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Qualero.LineGene.Commons
{
    /// <summary>
    /// 文本测量助手。
    /// </summary>
    public static class TextMeasureHelper
    {
        /// <summary>
        /// 裁剪文件路径来适合绘制区域。
        /// </summary>
        /// <param name="path">原始路径。</param>
        /// <param name="font">绘制字体。</param>
        /// <param name="clipWidth">绘制区域宽度。</param>
        /// <returns>裁剪后的路径字符串。</returns>
        public static string ClipFilePath(string path, Font font, int clipWidth)
        {
            Size sz = TextRenderer.MeasureText(path, font);
            if (sz.Width <= clipWidth)
            {
                return path;
            }

            string prefix = $"{Path.GetPathRoot(path)}...";

            // This is the width left for the tail after the root and ellipsis.
            int maxClipWidth = clipWidth - TextRenderer.MeasureText(prefix, font).Width;

            // Moves the start index leftward, growing the tail one character at a time, and stops
            // at the first tail that would overflow; the tail one character shorter is then used.
            // Example: C:\data\reports\q1.txt might become C:\...rts\q1.txt, so the tail can begin
            // in the middle of a name.
            for (int i = path.Length - 1; i > 0; i--)
            {
                if (maxClipWidth < TextRenderer.MeasureText(path.Substring(i - 1), font).Width)
                {
                    return prefix + path.Substring(i);
                }
            }

            // Reached when almost the whole path fits beside the prefix; the path is then returned
            // unclipped.
            return path;
        }
    }
}
