/*
 * Runs a hidden, separate Excel instance for each opened workbook and exposes its sheets as
 * MsExcelSheet objects. Open starts Excel and turns off screen updating, alerts and automatic
 * calculation, saving their earlier values first. Close must follow a successful Open: it restores
 * those values, closes the workbook without saving, quits Excel and releases the COM objects.
 * Sheet numbers passed in are zero-based.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;

namespace Qualero.LineGene.Commons.Excel.MsImpl {
    class MsExcelWorkbook : ExcelWorkbook {
        private Application _excelApp;
        private Workbook _excelBook;

        /// <summary>
        /// Open captures these settings and Close writes them back.
        /// </summary>
        private XlCalculation _oldCalculation;
        private bool _oldScreenUpdating;
        private bool _oldDisplayAlerts;

        public string ExcelPath { get; private set; }

        public void Open(string path) {
            this.ExcelPath = path;
            this._excelApp = new Microsoft.Office.Interop.Excel.Application();

            this._excelApp.Visible = false;

            // 关闭屏幕更新，以便加速操作速度
            this._oldScreenUpdating = this._excelApp.ScreenUpdating;
            this._excelApp.ScreenUpdating = false;

            // 关闭警告
            this._oldDisplayAlerts = this._excelApp.DisplayAlerts;
            this._excelApp.DisplayAlerts = false;

            try {
                // Type.Missing leaves each optional interop argument at Excel's default.
                this._excelBook = _excelApp.Workbooks.Open(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            catch(Exception) {
                // 打开失败时退出Excel，不留下后台进程
                this._excelApp.Quit();
                // Clearing _excelApp after quitting makes Dispose skip Close, since no workbook
                // was opened. The original exception is then rethrown.
                this.ReleaseObj(this._excelApp);
                this._excelApp = null;
                throw;
            }

            this._oldCalculation = this._excelApp.Calculation;
            this._excelApp.Calculation = XlCalculation.xlCalculationManual;

        }

        public void Save(string path) {
            // SaveAs writes to the given path. Close discards unsaved changes, so edits reach disk
            // only through this call.
            this._excelBook.SaveAs(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        /// <summary> 拷贝工作表 </summary>
        public void CopySheet(string srcSheetName, string destSheetName) {
            Worksheet sheet = _excelBook.Sheets[srcSheetName] as Worksheet;
            // The copy goes after the current last sheet, so it becomes the last sheet and the
            // next line can find it by the sheet count to rename it.
            sheet.Copy(Type.Missing, _excelBook.Sheets[_excelBook.Sheets.Count] as Worksheet);

            (_excelBook.Sheets[_excelBook.Sheets.Count] as Worksheet).Name = destSheetName;
        }

        public void SetActiveSheet(string sheetName) {
            (this._excelBook.Sheets[sheetName] as Worksheet).Select();
        }

        /// <summary>
        /// Excel's Sheets collection is one-based, so index 0 selects the first sheet.
        /// </summary>
        public void SetActiveSheet(int sheetIndex) {
            (this._excelBook.Sheets[sheetIndex + 1] as Worksheet).Select();
        }

        public ExcelSheet GetActiveSheet() {
            return new MsExcelSheet(this._excelBook.ActiveSheet as Worksheet);
        }

        public ExcelSheet GetSheet(string sheetName) {
            return new MsExcelSheet(this._excelBook.Sheets[sheetName] as Worksheet);
        }

        public ExcelSheet GetSheet(int sheetIndex) {
            return new MsExcelSheet(this._excelBook.Sheets[sheetIndex + 1] as Worksheet);
        }

        public int GetSheetCount() {
            return this._excelBook.Sheets.Count;
        }

        public void Close() {
            // Restore stuffs.
            this._excelApp.ScreenUpdating = this._oldScreenUpdating;
            this._excelApp.Calculation = this._oldCalculation;
            this._excelApp.DisplayAlerts = this._oldDisplayAlerts;

            // Close and release.
            this._excelBook.Close(false, Type.Missing, Type.Missing);

            // The workbook is released before Excel quits. _excelApp is cleared so that Dispose
            // will not close again.
            this.ReleaseObj(this._excelBook);
            this._excelApp.Quit();
            this.ReleaseObj(this._excelApp);
            this._excelApp = null;

            // Forcing a collection lets remaining runtime wrappers, such as those held by sheet
            // objects, be finalized and drop their COM references.
            System.GC.Collect();
        }

        public virtual void Dispose() {
            if(this._excelApp != null) {
                this.Close();
            }
        }

        /// <summary>
        /// Release failures are ignored so that cleanup in Open and Close goes on.
        /// </summary>
        private void ReleaseObj(object obj) {
            if(obj == null) {
                return;
            }
            try {
                Marshal.ReleaseComObject(obj);
            }
            catch(Exception)
            {
            }
        }
    }
}
