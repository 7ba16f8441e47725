/*
 * Contract for asking the user for one file or several files to open.
 */
using System.Windows.Forms;
using Qualero.LineGene;

namespace Qualero.LineGene
{
    public interface IGetOpenFilename
    {
        string GetFilename();
        string[] GetFilenames();
    }
}
