/*
 * Declares what the program uses to drive a spreadsheet: a workbook that is opened, edited through
 * its sheets, then saved and closed, and sheets addressed by row and column numbers. The shown
 * implementation treats every row, column and sheet number as zero-based.
 */
using System.Data;

namespace Qualero.LineGene.Commons.Excel {
    public interface ExcelWorkbook {
        string ExcelPath { get; }
        void Open(string path);
        void Save(string path);
        void CopySheet(string srcSheetName, string destSheetName);
        void SetActiveSheet(string sheetName);
        void SetActiveSheet(int sheetIndex);
        ExcelSheet GetSheet(string sheetName);
        ExcelSheet GetSheet(int sheetIndex);
        void Close();
    }

    public interface ExcelSheet {
        void SetName(string sheetName);
        void SetCellText(int rowIndex, int columnIndex, string text);
        string GetCellText(int rowIndex, int columnIndex);
        void SetRowText(int rowIndex, string[] columnValues, int columnIndex = 0);
        void DataTableToExcel(DataTable dt, int rowIndex, int colIndex, bool containsHeader = false);
        void InsertRows(int rowIndex, int rowCount);
        void CopyRows(int srcRowIndex, int srcRowCount, int destRowIndex, int copies = 1);
    }
}
