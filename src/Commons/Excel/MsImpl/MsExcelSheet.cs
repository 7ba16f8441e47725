/*
 * Wraps one interop worksheet and turns callers' zero-based row and column numbers into Excel's
 * one-based cells. Writes go through GetRange, which anchors a block at a cell and resizes it, so
 * a row or a whole table is set in one assignment. Each method that builds a range overwrites the
 * shared range field.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Data;
using Qualero.LineGene.Commons.Excel;

namespace Qualero.LineGene.Commons.Excel.MsImpl {
    class MsExcelSheet : ExcelSheet {
        private Worksheet _excelSheet;
        private Range _excelRange;

        public MsExcelSheet(Worksheet sheet) {
            this._excelSheet = sheet;
        }

        public void SetName(string sheetName) {
            this._excelSheet.Name = sheetName;
        }

        public string GetCellText(int rowIndex, int columnIndex) {
            object value = (_excelSheet.Cells[rowIndex + 1, columnIndex + 1] as Range).Value;
            if(value == null) {
                return string.Empty;
            }

            if(value as string != null) {
                return (string)value;
            }

            // Numbers come back as doubles and are written with the "#.#" pattern, which keeps at
            // most one decimal: 2.46 gives "2.5" and 3.0 gives "3".
            if(value as double? != null) {
                return ((double)value).ToString("#.#");
            }
            return value.ToString();
        }

        public void SetCellText(int rowIndex, int columnIndex, string text) {
            this.GetRange(rowIndex, columnIndex, 1, 1).Value = text;
        }

        public void SetRowText(int rowIndex, string[] columnValues, int columnIndex = 0) {
            this.GetRange(rowIndex, columnIndex, 1, columnValues.Length).Value = columnValues;
        }

        public void InsertRows(int rowIndex, int rowCount) {
            // Inserting at the same row rowCount times pushes that row down by rowCount rows. Each
            // new row takes its format from the row above.
            this._excelRange = (Range)_excelSheet.Rows[rowIndex + 1];
            for(int i = 0;i < rowCount;i++) {
                _excelRange.Insert(XlInsertShiftDirection.xlShiftDown, XlInsertFormatOrigin.xlFormatFromLeftOrAbove);
            }
        }

        public void CopyRows(int srcRowIndex, int srcRowCount, int destRowIndex, int copies = 1) {
            // 注意，srcRowIndex是从0开始，而Worksheet.Range使用的索引号，是从1开始的，
            // 下面代码中srcRowIndex的处理，已经进行了转换。
            this._excelRange = _excelSheet.Range[string.Format("{0}:{1}", srcRowIndex + 1, srcRowIndex + srcRowCount)].EntireRow;
            // Each copy lands directly below the one before it. With srcRowIndex 2, srcRowCount 3,
            // destRowIndex 10 and copies 2, rows "3:5" are copied to "11:13" and then to "14:16".
            for(int i = 0;i < copies;i++) {
                this._excelRange.Copy(_excelSheet.Range[string.Format("{0}:{1}", destRowIndex + srcRowCount * i + 1, destRowIndex + srcRowCount * (i + 1))]);
            }
        }

        public void DataTableToExcel(DataTable dt, int rowIndex, int columnIndex, bool containsHeader = false) {
            int rowCount = dt.Rows.Count;
            int columnCount = dt.Columns.Count;
            // With no columns nothing is written, not even a header.
            if(columnCount == 0) {
                return;
            }
            if(containsHeader) {
                string[] columnValues = (
                   from DataColumn x in dt.Columns
                   select x.ColumnName).ToArray();
                this.SetRowText(rowIndex, columnValues, columnIndex);
                // Data rows start below the header; the header is still written when the table has
                // no rows.
                rowIndex++;
            }
            if(rowCount == 0) {
                return;
            }
            // Values become strings first, so the block is written with one Range assignment
            // instead of one call per cell.
            string[,] array = new string[rowCount, columnCount];
            for(int i = 0;i < rowCount;i++) {
                for(int j = 0;j < columnCount;j++) {
                    array[i, j] = dt.Rows[i][j].ToString();
                }
            }
            this.GetRange(rowIndex, columnIndex, rowCount, columnCount).Value = array;
        }

        public Range GetRange(int rowIndex, int columnIndex, int rowCount, int columnCount) {
            this._excelRange = _excelSheet.Cells[rowIndex + 1, columnIndex + 1] as Range;
            this._excelRange = this._excelRange.Resize[rowCount, columnCount];
            return this._excelRange;
        }
    }
}
