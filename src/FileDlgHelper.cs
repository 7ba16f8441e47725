/*
 * Wraps the Windows Forms save and open dialogs behind small interfaces. Static factory methods
 * build a helper, optionally let the caller configure it through a delegate, and return it. No
 * dialog is shown until GetFilename or GetFilenames is first called. The result is then cached and
 * the dialog reference set to null, so later calls return the cached name. Properties that forward
 * to the dialog must be set before that first call, since afterwards they would use the released
 * dialog.
 */
using System;
using System.IO;

namespace Qualero.LineGene
{
    internal class SaveFileDlgHelper : ISaveFileDlgInitializer, IGetSaveFilename
    {
        public SaveFileDlgHelper(string filter)
        {
            this._saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this._saveFileDialog.Filter = filter;
            this._saveFileDialog.CheckPathExists = true;
            this._saveFileDialog.AddExtension = true;
            this._saveFileDialog.FilterIndex = 1;
            this._saveFileDialog.RestoreDirectory = true;
            this._saveFileDialog.OverwritePrompt = true;
            // The default extension comes from the last pattern in the filter. For "fqd
            // file|*.fqd", the text after the last '|' is "*.fqd", so DefaultExt becomes "fqd".
            if( !String.IsNullOrEmpty( filter ) )
            {
                int ix = filter.LastIndexOf( '|' );
                if( ix > 0 )
                {
                    String value = filter.Substring( ix + 1 );
                    if( value.StartsWith( "*." ) )
                        this._saveFileDialog.DefaultExt = value.Substring( 2 );
                }
            }
        }

        /// <summary>
        /// 如果选择的工程不存在，则返回空字符串
        /// </summary>
        /// <returns></returns>
        public string GetFilename()
        {
            // A null _fileName means the dialog has not been shown yet. After the first call it
            // holds either the chosen path or an empty string for a cancelled dialog.
            if( this._fileName == null )
            {
                if( this._saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                    this._fileName = this._saveFileDialog.FileName;
                else
                    this._fileName = string.Empty;
                // Releasing the dialog makes the result final: a second call returns the cached
                // value and never shows a dialog again.
                this._saveFileDialog = null;
            }
            return this._fileName;
        }

        public string Filter
        {
            get
            { return _saveFileDialog.Filter; }
            set
            { _saveFileDialog.Filter = value; }
        }

        public int FilterIndex
        {
            get
            { return _saveFileDialog.FilterIndex; }
            set
            { _saveFileDialog.FilterIndex = value; }
        }

        public bool CheckFileExists
        {
            get
            { return _saveFileDialog.CheckFileExists; }
            set
            { _saveFileDialog.CheckFileExists = value; }
        }

        public string InitialDirectory
        {
            get
            { return _saveFileDialog.InitialDirectory; }
            set
            { _saveFileDialog.InitialDirectory = value; }
        }

        public string DefaultFileName
        {
            get
            {
                return _saveFileDialog.FileName;
            }
            set
            {
                // A null or empty value goes straight to the dialog. Otherwise the path is split:
                // the file name goes to FileName, and a non-empty directory part becomes
                // InitialDirectory. For example, C:\data\run.fqd sets FileName to run.fqd and
                // InitialDirectory to C:\data.
                if( string.IsNullOrEmpty( value ) )
                    _saveFileDialog.FileName = value;
                else
                {
                    _saveFileDialog.FileName = Path.GetFileName( value );

                    String txt = Path.GetDirectoryName( value );
                    if( !string.IsNullOrEmpty( txt ) )
                        _saveFileDialog.InitialDirectory = txt;
                }
            }
        }

        public bool OverwritePrompt
        {
            get
            { return _saveFileDialog.OverwritePrompt; }
            set
            { _saveFileDialog.OverwritePrompt = value; }
        }

        public System.Windows.Forms.SaveFileDialog FileDlg
        {
            get
            { return _saveFileDialog; }
        }
        private System.Windows.Forms.SaveFileDialog _saveFileDialog;
        private String _fileName;
    }

    internal class OpenFileDlgHelper : IOpenFileDlgInitializer, IGetOpenFilename
    {
        public OpenFileDlgHelper(string filter)
        {
            this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._openFileDialog.Filter = filter;
            this._openFileDialog.CheckPathExists = true;
            // CheckFileExists limits the open dialog to existing files. Callers can change it
            // through the initializer interface before the dialog is shown.
            this._openFileDialog.CheckFileExists = true;
            this._openFileDialog.AddExtension = true;
            this._openFileDialog.FilterIndex = 1;
            this._openFileDialog.RestoreDirectory = true;
        }

        public String GetFilename()
        {
            // GetFilename and GetFilenames share _fileNames. Whichever runs first decides between
            // single and multiple selection, and the other then returns from the same cached
            // array.
            if( _fileNames == null )
            {
                _openFileDialog.Multiselect = false;
                if( this._openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                    this._fileNames = new string[] { this._openFileDialog.FileName };
                else
                    this._fileNames = new string[0];
                this._openFileDialog = null;
            }
            // A cancelled dialog leaves an empty array, which is reported here as an empty string.
            if( this._fileNames.Length == 0 )
                return string.Empty;
            return this._fileNames[ 0 ];
        }

        public String[] GetFilenames()
        {
            if( _fileNames == null )
            {
                // Multiselect is set just before showing, so this call allows several files. A
                // cancel gives an empty array, not null.
                _openFileDialog.Multiselect = true;
                if( this._openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                    this._fileNames = this._openFileDialog.FileNames;
                else
                    this._fileNames = new string[ 0 ];
                this._openFileDialog = null;
            }
            return this._fileNames;
        }

        public int FilterIndex
        {
            get
            { return _openFileDialog.FilterIndex; }
            set
            { _openFileDialog.FilterIndex = value; }
        }

        public bool CheckFileExists
        {
            get
            { return _openFileDialog.CheckFileExists; }
            set
            { _openFileDialog.CheckFileExists = value; }
        }

        public string InitialDirectory
        {
            get
            { return _openFileDialog.InitialDirectory; }
            set
            { _openFileDialog.InitialDirectory= value; }
        }

        public System.Windows.Forms.OpenFileDialog FileDlg
        {
            get
            { return _openFileDialog; }
        }

        public string FileName
        {
            get
            {
                return _openFileDialog.FileName;
            }
            set
            {
                // Only null is passed through directly. Any other value is split into file name
                // and directory, as in the save helper.
                if (value == null)
                {
                    _openFileDialog.FileName = null;
                }
                else
                {
                    _openFileDialog.FileName = Path.GetFileName(value);
                    String txt = Path.GetDirectoryName(value);
                    if (!string.IsNullOrEmpty(txt))
                        _openFileDialog.InitialDirectory = txt;
                }
            }
        }

        private System.Windows.Forms.OpenFileDialog _openFileDialog;
        private string[] _fileNames;
    }

    /// <summary>
    /// Helper for FileDialog.
    /// 
    /// 如果不想执行初始化操作，可以忽略委托参数。
    /// 如果不想马上得到选择结果，只在需要时调用返回值的GetFilename()，可以忽略返回值。
    /// 如果两者都不需要，直接忽略整个调用。（比如只是为了有个文件名初始值）
    /// </summary>
    public static class FileDlgHelper
    {
        /// <summary>
        /// Each call builds a new helper, so every returned object shows its own dialog, at most
        /// once.
        /// </summary>
        public static IGetSaveFilename Save(string filter)
        {
            return FileDlgHelper.Save(filter, null);
        }

        public static IGetSaveFilename Save(string filter, Action<ISaveFileDlgInitializer> initAction)
        {
            SaveFileDlgHelper helper = new SaveFileDlgHelper(filter);
            // The delegate runs before the helper is returned and before any dialog is shown, so
            // its settings apply when GetFilename is first called.
            if (initAction != null)
                initAction(helper);
            return helper;
        }

        public static IGetOpenFilename Open(string filter)
        {
            return FileDlgHelper.Open(filter, null);
        }

        public static IGetOpenFilename Open(string filter, Action<IOpenFileDlgInitializer> initAction)
        {
            // The open helper follows the same order: build, optionally configure, then return
            // without showing a dialog.
            OpenFileDlgHelper helper = new OpenFileDlgHelper(filter);
            if(initAction != null)
                initAction(helper);
            return helper;
        }

    }
}
