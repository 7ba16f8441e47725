// Stand-in for Microsoft Excel's COM interop assembly (Microsoft.Office.Interop.Excel) and the Excel
// program behind it, which these machines lack. It holds only what MsExcelWorkbook and MsExcelSheet
// call, and hands the real work on to NPOI: workbooks are .xlsx files, indices are 1-based as in Excel.
using System.IO;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// 计算模式。
    /// </summary>
    public enum XlCalculation
    {
        xlCalculationAutomatic,
        xlCalculationManual
    }

    /// <summary>
    /// 另存为时的访问模式。
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        xlNoChange
    }

    /// <summary>
    /// 插入单元格时的移动方向。
    /// </summary>
    public enum XlInsertShiftDirection
    {
        xlShiftDown
    }

    /// <summary>
    /// 插入单元格时的格式来源。
    /// </summary>
    public enum XlInsertFormatOrigin
    {
        xlFormatFromLeftOrAbove
    }

    /// <summary>
    /// Excel程序（无界面）。
    /// </summary>
    public class Application
    {
        public Application()
        {
            this.Workbooks = new Workbooks();
            this.ScreenUpdating = true;
            this.DisplayAlerts = true;
        }

        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; }
        public bool DisplayAlerts { get; set; }
        public XlCalculation Calculation { get; set; }
        public Workbooks Workbooks { get; private set; }

        public void Quit()
        {
        }
    }

    /// <summary>
    /// 已打开的工作簿。
    /// </summary>
    public class Workbooks
    {
        /// <summary>
        /// 打开.xlsx文件；其余参数（Type.Missing）不起作用。
        /// </summary>
        public Workbook Open(string filename, params object[] options)
        {
            using (FileStream stream = File.OpenRead(filename))
            {
                return new Workbook(new XSSFWorkbook(stream));
            }
        }
    }

    /// <summary>
    /// 工作簿。
    /// </summary>
    public class Workbook
    {
        internal readonly XSSFWorkbook Book;

        internal Workbook(XSSFWorkbook book)
        {
            this.Book = book;
            this.Sheets = new Sheets(this);
        }

        public Sheets Sheets { get; private set; }

        public object ActiveSheet
        {
            get { return new Worksheet(this, this.Book.GetSheetAt(this.Book.ActiveSheetIndex)); }
        }

        /// <summary>
        /// 保存到指定文件；其余参数不起作用。
        /// </summary>
        public void SaveAs(string filename, params object[] options)
        {
            using (FileStream stream = File.Create(filename))
            {
                this.Book.Write(stream);
            }
        }

        /// <summary>
        /// 关闭工作簿，不保存未保存的修改。
        /// </summary>
        public void Close(params object[] options)
        {
        }
    }

    /// <summary>
    /// 工作簿中的工作表。
    /// </summary>
    public class Sheets
    {
        private readonly Workbook _workbook;

        internal Sheets(Workbook workbook)
        {
            this._workbook = workbook;
        }

        public int Count
        {
            get { return this._workbook.Book.NumberOfSheets; }
        }

        /// <summary>
        /// 按名称或从1开始的序号取工作表，没有时为null。
        /// </summary>
        public object this[object index]
        {
            get
            {
                string name = index as string;
                int sheetIndex = name != null ? this._workbook.Book.GetSheetIndex(name) : (int)index - 1;
                if (sheetIndex < 0 || sheetIndex >= this.Count)
                {
                    return null;
                }
                return new Worksheet(this._workbook, this._workbook.Book.GetSheetAt(sheetIndex));
            }
        }
    }
}
