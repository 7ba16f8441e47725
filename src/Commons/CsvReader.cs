/*
 * Reads delimited text one record at a time, where a record may span several physical lines when a
 * wrapped field contains line breaks. ReadLine gets the first line of a record from ReadNextLine,
 * which skips blank lines and lines starting with CommentLineStart. It then scans the characters,
 * toggling the wrapped state on each WrapChar and splitting on SeparatorChar only outside a
 * wrapped field. If a field is still open at the end of a line, the line ending last seen by
 * _ReadNextLine is appended and the next raw line is read into the same field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Qualero.LineGene.Commons
{
    public class CsvReader
    {
        readonly TextReader Reader;
        public char SeparatorChar { get; private set; }
        public char WrapChar { get; private set; }
        public int RowNumber { get; private set; }
        public bool IgnoreMutilinePerRow { get; set; }
        /// <summary>
        /// Holds the terminator of the most recently read line so that line breaks inside a wrapped
        /// field are rebuilt as they appeared in the input. It stays \r\n until a terminator is
        /// seen, and also whenever IgnoreMutilinePerRow is true.
        /// </summary>
        string _lineEndChars = "\r\n";

        public CsvReader(TextReader reader, char wrapChar, char separateChar)
        {
            WrapChar = wrapChar;
            SeparatorChar = separateChar;

            IgnoreMutilinePerRow = false;//因为多行数据是可以共存的
            Reader = reader;
            RowNumber = 0;
        }

        public CsvReader(TextReader reader)
            : this(reader, '"', ',')
        { }

        /// <summary>
        /// Reads character by character up to the next \r or \n so that the actual terminator can
        /// be recorded. A second \r or \n right after it is consumed as part of the same
        /// terminator. Returns null only when the stream is exhausted and nothing was read.
        /// </summary>
        string _ReadNextLine()
        {
            if (IgnoreMutilinePerRow)
            {
                return Reader.ReadLine();
            }
            StringBuilder sb = new StringBuilder();
            int ch = 0;
            while ((ch = Reader.Read()) >= 0 && ch != '\n' && ch != '\r') sb.Append((char)ch);
            if (ch == '\n' || ch == '\r')
            {
                _lineEndChars = ((char)ch).ToString();
                ch = Reader.Peek();
                if (ch == '\n' || ch == '\r') _lineEndChars += ((char)Reader.Read()).ToString();
            }
            if (ch < 0 && sb.Length == 0) return null;
            return sb.ToString();
        }

        string ReadNextLine(bool isFirstLine)
        {
            string line = _ReadNextLine();
            if (line == null)
            {
                return line;
            }
            // Comment and blank-line skipping apply only at the start of a record; continuation
            // lines of a wrapped field are returned unchanged.
            if (isFirstLine && !string.IsNullOrEmpty(CommentLineStart))
            {
                while (line != null && line.StartsWith(CommentLineStart))
                {
                    line = _ReadNextLine();
                }
            }
            if (line == null)
            {
                return line;
            }
            if (isFirstLine && line.Trim() == string.Empty)
            {
                // Whitespace-only lines are skipped by recursion, which repeats the comment check
                // on the line that follows.
                return ReadNextLine(isFirstLine);
            }
            return line;
        }

        public string[] ReadLine()
        {
            string line = ReadNextLine(true);
            if (line == null)
            {
                return null;
            }

            List<string> entries = new List<string>();
            StringBuilder sb = new StringBuilder();

            bool insideMultilineText = false;

            do
            {
                if (insideMultilineText)
                {
                    // We are inside multiline text
                    sb.Append(_lineEndChars); // Add the new lines
                    // Reaching the end of input inside an open wrapped field ends the loop; the
                    // partial field is still added as the last entry.
                    if ((line = ReadNextLine(false)) == null) break; // read next line
                }
                char[] chars = line.ToCharArray();
                int len = chars.Length;
                // parse line
                for (int i = 0; i < len; i++)
                {
                    char ch = chars[i];
                    if (ch == WrapChar) // we have a WrapChar (ex: ")
                    {
                        // A doubled WrapChar stands for one literal character only inside a
                        // wrapped field. Outside one, a doubled WrapChar opens and then closes an
                        // empty wrapped span.
                        if (insideMultilineText && len > i + 1 && chars[i + 1] == WrapChar)
                        // Two WrapChars ("") inside a multiline data mean a single double quote in the data
                        {
                            sb.Append(ch);  // Append just one WrapChar and skip the next one
                            i++;
                        }
                        else
                        {
                            insideMultilineText = !insideMultilineText;
                            // The WrapChar is kept as text only past the third character and only
                            // when both neighbours are non-separator characters; the wrapped state
                            // is toggled either way. Example: a,"b,c",d gives a, then b,c, then d,
                            // because each quote borders a separator or sits near the line start.
                            if (i > 2 && chars[i - 1] != SeparatorChar && len > i + 1 && chars[i + 1] != SeparatorChar)
                            {
                                // Append StringBuilder(WrapChar) if the previous and the next chars are different from SeparatorChar
                                sb.Append(ch);
                            }
                        }
                    }
                    else if (ch == SeparatorChar && !insideMultilineText)
                    {
                        entries.Add(sb.ToString());
                        sb = new StringBuilder();
                    }
                    else sb.Append(ch);
                }
            } while (insideMultilineText);

            entries.Add(sb.ToString());

            // RowNumber counts records, not physical lines.
            RowNumber++;
            return entries.ToArray();
        }
        /// <summary>
        /// Null by default, which turns comment skipping off.
        /// </summary>
        public string CommentLineStart;
    }
}
