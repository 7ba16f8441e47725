// Stand-in for Microsoft Excel's COM interop assembly (Microsoft.Office.Interop.Excel): a worksheet,
// handed on to an NPOI sheet.
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// 工作表。
    /// </summary>
    public class Worksheet
    {
        internal readonly Workbook Workbook;
        internal readonly ISheet Sheet;

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            this.Workbook = workbook;
            this.Sheet = sheet;
        }

        private int Index
        {
            get { return this.Workbook.Book.GetSheetIndex(this.Sheet); }
        }

        public string Name
        {
            get { return this.Sheet.SheetName; }
            set { this.Workbook.Book.SetSheetName(this.Index, value); }
        }

        /// <summary>
        /// 整个工作表的单元格，Cells[行, 列]取单个单元格。
        /// </summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, Range.MaxRowCount, Range.MaxColumnCount); }
        }

        /// <summary>
        /// 整个工作表的行，Rows[行]取整行。
        /// </summary>
        public Range Rows
        {
            get { return this.Cells; }
        }

        /// <summary>
        /// Range["首行:末行"]取整行区域。
        /// </summary>
        public Range Range
        {
            // Shares Cells, so Range[...] takes only "first:last" row numbers, unlike Excel, which
            // also takes cell addresses such as "A1:C3".
            get { return this.Cells; }
        }

        /// <summary>
        /// 复制工作表到before之前或after之后。
        /// </summary>
        public void Copy(object before, object after)
        {
            ISheet copy = this.Workbook.Book.CloneSheet(this.Index);
            Worksheet target = (after as Worksheet) ?? (Worksheet)before;
            this.Workbook.Book.SetSheetOrder(copy.SheetName, target.Index + (after is Worksheet ? 1 : 0));
        }

        /// <summary>
        /// 选中工作表，使其成为活动工作表。
        /// </summary>
        public void Select()
        {
            this.Workbook.Book.SetActiveSheet(this.Index);
            this.Workbook.Book.SetSelectedTab(this.Index);
        }
    }
}
