/*
 * Builds a small .xlsx template with NPOI, fills a copy of its sheet through ExcelWrapper, saves
 * it as a report and reopens that with NPOI to check each moved or written cell. Reading the
 * template again shows that saving went to the new file and left the template with one sheet.
 */
using System;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Qualero.LineGene.Commons.Excel;
using Xunit;

namespace Qualero.LineGene.Tests
{
    public class ExcelTests : TempDirTest
    {
        /// <summary>
        /// Gives an empty string for a row or cell that was never created, so absent cells compare
        /// equal to blank ones.
        /// </summary>
        private static string Text(ISheet sheet, int row, int column)
        {
            IRow r = sheet.GetRow(row);
            ICell cell = r == null ? null : r.GetCell(column);
            return cell == null ? "" : cell.ToString();
        }

        [Fact]
        public void ExcelWrapper_FillsACopiedSheetAndSavesUnderANewName()
        {
            string template = Path.Combine(this.Dir, "template.xlsx");
            string report = Path.Combine(this.Dir, "report.xlsx");
            XSSFWorkbook made = new XSSFWorkbook();
            ISheet sheet = made.CreateSheet("Template");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Title");
            sheet.CreateRow(1).CreateCell(0).SetCellValue("r2");
            IRow row = sheet.CreateRow(2);
            row.CreateCell(0).SetCellValue("r3");
            row.CreateCell(1).SetCellValue(3.5);
            using (FileStream stream = File.Create(template))
            {
                made.Write(stream);
            }
            DataTable table = new DataTable();
            table.Columns.Add("Well");
            table.Columns.Add("Ct");
            table.Rows.Add("A1", "21.5");
            table.Rows.Add("B1", "N/A");

            using (ExcelWrapper excel = new ExcelWrapper(template))
            {
                // The copy becomes the second sheet: the saved file reports active index 1, and
                // GetSheet(1) reaches it.
                excel.Book.CopySheet("Template", "Report");
                excel.Book.SetActiveSheet("Report");
                ExcelSheet copy = excel.Book.GetSheet(1);
                Assert.Equal("3.5", copy.GetCellText(2, 1));
                Assert.Equal("", copy.GetCellText(9, 9));
                excel.Book.GetSheet("Report").SetName("Run 42");
                copy.SetCellText(0, 1, "Run 42");
                // Inserting two rows at row 1 pushes r2 to row 3 and the r3/3.5 row to row 4,
                // which leaves rows 1 and 2 empty.
                copy.InsertRows(1, 2);
                // x and y land in row 2 starting at column 1, so column 0 stays blank.
                copy.SetRowText(2, new[] { "x", "y" }, 1);
                // With the header flag, Well and Ct go to row 6 and the data rows to rows 7 and 8.
                copy.DataTableToExcel(table, 6, 0, true);
                // Copies rows 6 to 8 to row 9 twice, which gives blocks at rows 9 and 12; row 15
                // stays absent.
                copy.CopyRows(6, 3, 9, 2);
                excel.Book.Save(report);
            }

            using (FileStream stream = File.OpenRead(report))
            {
                XSSFWorkbook saved = new XSSFWorkbook(stream);
                Assert.Equal(2, saved.NumberOfSheets);
                Assert.Equal(1, saved.ActiveSheetIndex);
                ISheet original = saved.GetSheet("Template");
                Assert.Equal(new[] { "Title", "", "r2", "r3", "3.5" }, new[] { Text(original, 0, 0), Text(original, 0, 1),
                    Text(original, 1, 0), Text(original, 2, 0), Text(original, 2, 1) });
                ISheet filled = saved.GetSheet("Run 42");
                Assert.Equal(new[] { "Title", "Run 42", "", "", "x", "y", "r2", "r3", "3.5" }, new[] { Text(filled, 0, 0), Text(filled, 0, 1),
                    Text(filled, 1, 0), Text(filled, 2, 0), Text(filled, 2, 1), Text(filled, 2, 2), Text(filled, 3, 0), Text(filled, 4, 0), Text(filled, 4, 1) });
                for (int block = 6; block <= 12; block += 3)
                {
                    Assert.Equal(new[] { "Well", "Ct", "A1", "21.5", "B1", "N/A" }, new[] { Text(filled, block, 0), Text(filled, block, 1),
                        Text(filled, block + 1, 0), Text(filled, block + 1, 1), Text(filled, block + 2, 0), Text(filled, block + 2, 1) });
                }
                // Row 10 is the copy of row 7, so the table's text 21.5 arrives there as a numeric
                // cell.
                Assert.Equal(CellType.Numeric, filled.GetRow(10).GetCell(1).CellType);
                Assert.Null(filled.GetRow(15));
            }
            using (FileStream stream = File.OpenRead(template))
            {
                Assert.Equal(1, new XSSFWorkbook(stream).NumberOfSheets);
            }
        }
    }
}
