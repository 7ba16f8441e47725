// Stand-in for Microsoft Excel's COM interop assembly (Microsoft.Office.Interop.Excel): a block of
// cells, read and changed through NPOI. Row and column numbers are 1-based as in Excel; Insert and
// Copy work on whole rows, as MsExcelSheet uses them; formulas are copied as written.
using System;
using System.Globalization;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// 单元格区域。
    /// </summary>
    public class Range
    {
        internal const int MaxRowCount = 1048576;
        internal const int MaxColumnCount = 16384;

        private readonly Worksheet _worksheet;
        private readonly int _row;
        private readonly int _column;
        private readonly int _rowCount;
        private readonly int _columnCount;

        internal Range(Worksheet worksheet, int row, int column, int rowCount, int columnCount)
        {
            this._worksheet = worksheet;
            this._row = row;
            this._column = column;
            this._rowCount = rowCount;
            this._columnCount = columnCount;
        }

        /// <summary>
        /// 区域内第row行、第column列的单元格。
        /// </summary>
        public object this[int row, int column]
        {
            get { return new Range(this._worksheet, this._row + row - 1, this._column + column - 1, 1, 1); }
        }

        /// <summary>
        /// 区域内的第row整行。
        /// </summary>
        public object this[int row]
        {
            // Always gives a whole row counted from the range's first row, unlike Excel, where a
            // single index on a cell range counts cells across each row and then down.
            get { return new Range(this._worksheet, this._row + row - 1, 1, 1, MaxColumnCount); }
        }

        /// <summary>
        /// "首行:末行"形式的整行区域。
        /// </summary>
        public Range this[string address]
        {
            // Only "first:last" row numbers are parsed, so an address such as "A1:C3" throws
            // FormatException here, while Excel accepts any cell address.
            get
            {
                string[] rows = address.Split(':');
                int first = int.Parse(rows[0]);
                return new Range(this._worksheet, first, 1, int.Parse(rows[rows.Length - 1]) - first + 1, MaxColumnCount);
            }
        }

        /// <summary>
        /// 区域所在的整行。
        /// </summary>
        public Range EntireRow
        {
            get { return new Range(this._worksheet, this._row, 1, this._rowCount, MaxColumnCount); }
        }

        /// <summary>
        /// Resize[行数, 列数]：同一左上角、指定大小的区域。
        /// </summary>
        public ResizeIndexer Resize
        {
            get { return new ResizeIndexer(this); }
        }

        /// <summary>
        /// 取值为左上角单元格的值（字符串、double、bool或null）；
        /// 赋值时，标量填满区域，一维数组按列、二维数组按行列填入。像Excel一样，数字文本存为数字。
        /// </summary>
        public object Value
        {
            // Gives only the top-left cell even for a larger range, unlike Excel, which returns a
            // two-dimensional array for a multi-cell range.
            get
            {
                IRow row = this._worksheet.Sheet.GetRow(this._row - 1);
                ICell cell = row == null ? null : row.GetCell(this._column - 1);
                if (cell == null)
                {
                    return null;
                }
                CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                switch (type)
                {
                    case CellType.String:
                        return cell.StringCellValue;
                    case CellType.Numeric:
                        return cell.NumericCellValue;
                    case CellType.Boolean:
                        return cell.BooleanCellValue;
                    default:
                        return null;
                }
            }
            set
            {
                Array values = value as Array;
                for (int i = 0; i < this._rowCount; i++)
                {
                    IRow row = this._worksheet.Sheet.GetRow(this._row - 1 + i) ?? this._worksheet.Sheet.CreateRow(this._row - 1 + i);
                    for (int j = 0; j < this._columnCount; j++)
                    {
                        object item = values == null ? value : values.Rank == 1 ? values.GetValue(j) : values.GetValue(i, j);
                        ICell cell = row.GetCell(this._column - 1 + j) ?? row.CreateCell(this._column - 1 + j);
                        string text = Convert.ToString(item, CultureInfo.CurrentCulture);
                        double number;
                        if (item == null)
                        {
                            cell.SetCellType(CellType.Blank);
                        }
                        else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                        {
                            cell.SetCellValue(number);
                        }
                        else
                        {
                            cell.SetCellValue(text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 在区域的行之前插入同样多的空行，原有的行下移；新行取上一行的格式。
        /// </summary>
        public void Insert(XlInsertShiftDirection shift, object copyOrigin)
        {
            // The shift and copyOrigin arguments are ignored and whole sheet rows move down,
            // whereas Excel shifts only the cells in the range's own columns.
            ISheet sheet = this._worksheet.Sheet;
            int first = this._row - 1;
            if (first <= sheet.LastRowNum)
            {
                sheet.ShiftRows(first, sheet.LastRowNum, this._rowCount);
            }
            IRow above = first > 0 ? sheet.GetRow(first - 1) : null;
            for (int i = 0; above != null && i < this._rowCount; i++)
            {
                IRow row = sheet.CreateRow(first + i);
                foreach (ICell cell in above.Cells)
                {
                    row.CreateCell(cell.ColumnIndex).CellStyle = cell.CellStyle;
                }
            }
        }

        /// <summary>
        /// 把区域的整行（值、格式、行高）复制到目标区域的行，覆盖目标行原有内容。
        /// </summary>
        public void Copy(object destination)
        {
            // Whole rows are copied whatever the column span, and formulas keep their text, while
            // Excel adjusts relative references to the new position.
            ISheet sheet = this._worksheet.Sheet;
            Range target = (Range)destination;
            for (int n = 0; n < this._rowCount; n++)
            {
                // 目标在下方时从末行复制起，以免重叠的行先被覆盖
                int i = target._row > this._row ? this._rowCount - 1 - n : n;
                IRow source = sheet.GetRow(this._row - 1 + i);
                IRow old = target._worksheet.Sheet.GetRow(target._row - 1 + i);
                if (old != null)
                {
                    target._worksheet.Sheet.RemoveRow(old);
                }
                if (source == null)
                {
                    continue;
                }
                IRow row = target._worksheet.Sheet.CreateRow(target._row - 1 + i);
                row.Height = source.Height;
                foreach (ICell cell in source.Cells)
                {
                    ICell copy = row.CreateCell(cell.ColumnIndex);
                    copy.CellStyle = cell.CellStyle;
                    switch (cell.CellType)
                    {
                        case CellType.String:
                            copy.SetCellValue(cell.StringCellValue);
                            break;
                        case CellType.Numeric:
                            copy.SetCellValue(cell.NumericCellValue);
                            break;
                        case CellType.Boolean:
                            copy.SetCellValue(cell.BooleanCellValue);
                            break;
                        case CellType.Formula:
                            copy.SetCellFormula(cell.CellFormula);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Range.Resize[行数, 列数]。
        /// </summary>
        public class ResizeIndexer
        {
            private readonly Range _range;

            internal ResizeIndexer(Range range)
            {
                this._range = range;
            }

            public Range this[int rowCount, int columnCount]
            {
                get { return new Range(this._range._worksheet, this._range._row, this._range._column, rowCount, columnCount); }
            }
        }
    }
}
