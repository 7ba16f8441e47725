/*
 * Settings for a save-file dialog, including the suggested file name and whether overwriting a
 * file prompts the user.
 */
using System.Windows.Forms;

namespace Qualero.LineGene
{
    // 不从FileDialog继承是出于测试目的。
    public interface ISaveFileDlgInitializer
	{
		int FilterIndex { get; set; }
		bool CheckFileExists { get; set; }
		string InitialDirectory { get; set; }
		string DefaultFileName { get; set; }
		bool OverwritePrompt { get; set; }
	}
}
