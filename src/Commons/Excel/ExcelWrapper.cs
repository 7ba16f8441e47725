/*
 * Opens a workbook through the interop-backed implementation as soon as it is constructed; Dispose
 * closes it and clears Book, so a second Dispose does nothing.
 */
using Qualero.LineGene.Commons.Excel.MsImpl;
using Qualero.LineGene.Commons.Log;
using System;

namespace Qualero.LineGene.Commons.Excel
{
    public class ExcelWrapper : IDisposable
    {
        public ExcelWorkbook Book
        {
            get;
            private set;
        }

        public ExcelWrapper(string excelPath)
        {
            this.Book = new MsExcelWorkbook();
            this.Book.Open(excelPath);
        }

        public void Dispose()
        {
            if (this.Book != null)
            {
                this.Book.Close();
                this.Book = null;
            }
        }
    }
}
