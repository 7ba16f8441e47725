/*
 * Shows message boxes through the IMsgBox interface. DefaultMsgBox maps each kind of message to
 * Windows Forms buttons and an icon, then converts the dialog result into MsgBoxResult.
 * MsgBoxHelper holds the instance that callers use; it is created on first read and can be
 * replaced by any non-null implementation.
 */
using System;
using System.Windows.Forms;

namespace Qualero.LineGene
{
    public class DefaultMsgBox : IMsgBox
    {
        private String _msgBoxCaption;
        public String MsgBoxCaption
        {
            get
            {
                // When no caption is set, or it is empty, the caption falls back to the product
                // name without a trailing .exe. For example, Tool.exe becomes Tool. The result is
                // cached, and assigning an empty value makes it be derived again.
                if (string.IsNullOrEmpty(_msgBoxCaption))
                {
                    _msgBoxCaption = Application.ProductName;
                    // 如果那是来自从源代码直接编译的程序，那么这个是源代码起始目录名，如"554_app_source"
                    if (_msgBoxCaption != null && _msgBoxCaption.ToLower().EndsWith(".exe"))
                        _msgBoxCaption = _msgBoxCaption.Substring(0, _msgBoxCaption.Length - 4);
                }
                return _msgBoxCaption;
            }
            set
            {
                _msgBoxCaption = value;
            }
        }

        public void ShowWarning(string message)
        {
            ShowMsgBox(message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        public void ShowError(string message)
        {
            ShowMsgBox(message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        public void ShowInformation(string message)
        {
            ShowMsgBox(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public MsgBoxResult ShowOkCancel(string message)
        {
            return ShowMsgBox(message, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        public MsgBoxResult ShowYesNo(string message)
        {
            return ShowMsgBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public MsgBoxResult ShowYesNoCancel(string message)
        {
            return ShowMsgBox(message, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        protected virtual MsgBoxResult ShowMsgBox(String message, MessageBoxButtons button, MessageBoxIcon icon)
        {

            DialogResult ret = MessageBox.Show(message, MsgBoxCaption, button, icon);
            // Only OK, Yes and No map to values of their own. Cancel, closing the box and any
            // other result all come back as Cancel.
            if (ret == DialogResult.OK)
                return MsgBoxResult.OK;
            else if( ret == DialogResult.Yes )
                return MsgBoxResult.Yes;
            else if( ret == DialogResult.No )
                return MsgBoxResult.No;
            else
                return MsgBoxResult.Cancel;
        }
    }

    public static class MsgBoxHelper
    {
        static MsgBoxHelper() { }
        private static IMsgBox _msgBox;
        // 增加间接性：使用者代码不直接引用MessageBox，便于移植或扩展
        public static IMsgBox MsgBox
        {
            get
            {
                if( _msgBox == null )
                    _msgBox = new DefaultMsgBox();
                return _msgBox;
            }
            set
            {
                // Null is rejected, so the getter builds a DefaultMsgBox only on first use. To
                // return to the default box, assign a new DefaultMsgBox.
                if( value == null )
                    throw new ArgumentNullException( "value" );
                _msgBox = value;
            }
        }
    }
}
