using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Qualero.LineGene.Commons
{
    /// <summary>
    /// Class CsvWriter.
    /// </summary>
    public class CsvWriter
    {
        /// <summary>
        /// Gets the separator char.
        /// </summary>
        /// <value>The separator char.</value>
        public char SeparatorChar { get; private set; }

        /// <summary>
        /// Gets the wrap char.
        /// </summary>
        /// <value>The wrap char.</value>
        public char WrapChar { get; private set; }

        /// <summary>
        /// Gets the need wrap chars.
        /// </summary>
        /// <value>The need wrap chars.</value>
        public char[] NeedWrapChars { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [wrap all].
        /// </summary>
        /// <value><c>true</c> if [wrap all]; otherwise, <c>false</c>.</value>
        public bool WrapAll { get; private set; }

        /// <summary>
        /// Gets the row number.
        /// </summary>
        /// <value>The row number.</value>
        public int RowNumber { get; private set; }

        /// <summary>
        /// Gets or sets the writer.
        /// </summary>
        /// <value>The writer.</value>
        TextWriter Writer { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvWriter"/> class.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="wrapAll">if set to <c>true</c> [wrap all].</param>
        /// <param name="wrapChar">The wrap char.</param>
        /// <param name="separateChar">The separate char.</param>
        public CsvWriter(TextWriter writer, bool wrapAll, char wrapChar, char separateChar)
        {
            Writer = writer;
            WrapChar = wrapChar;
            SeparatorChar = separateChar;
            WrapAll = wrapAll;
            // A value containing a line break, the wrap char or the separator must be wrapped, or
            // it would not read back as one field.
            NeedWrapChars = new char[] { '\r', '\n', WrapChar, SeparatorChar };
            RowNumber = 0;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CsvWriter"/> class.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="wrapAll">if set to <c>true</c> [wrap all].</param>
        public CsvWriter(TextWriter writer, bool wrapAll)
            : this(writer, wrapAll, '"', ',')
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvWriter"/> class.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public CsvWriter(TextWriter writer)
            : this(writer, false, '"', ',')
        { }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="values">The values.</param>
        public void WriteLine(IEnumerable<String> values)
        {
            // The line break goes before each row except the first, so the output never ends with
            // a line break.
            if (RowNumber > 0)
            {
                Writer.WriteLine();
            }
            Writer.Write(
                string.Join(SeparatorChar.ToString(), values.Select(o => FormatCsvValue(o)).ToArray()));
            RowNumber++;
        }

        /// <summary>
        /// Formats the CSV value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.String.</returns>
        protected string FormatCsvValue(string value)
        {
            // Null and empty are both written as an empty field and cannot be told apart when read
            // back.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // With WrapAll every non-empty value is wrapped. Otherwise only values containing a
            // NeedWrapChars character are wrapped.
            if (this.WrapAll || value.IndexOfAny(NeedWrapChars) >= 0)
            {
                // Wrap chars inside the value are doubled. With the defaults, a"b becomes "a""b".
                return WrapChar.ToString() + value.Replace(WrapChar.ToString(), WrapChar.ToString() + WrapChar.ToString()) + WrapChar.ToString();
            }
            else return value;
        }
    }
}
