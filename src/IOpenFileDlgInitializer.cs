/*
 * Settings for an open-file dialog: whether the file must exist, the selected filter, the starting
 * folder and the preselected name.
 */
using System.Windows.Forms;

namespace Qualero.LineGene
{
    // 不从FileDialog继承是出于测试目的。
	public interface IOpenFileDlgInitializer    
	{
        bool CheckFileExists { get; set; }
        int FilterIndex { get; set; }
        string InitialDirectory { get; set; }

        string FileName { get; set; }
	}
}
