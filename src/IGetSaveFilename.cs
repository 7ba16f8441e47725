/*
 * Contract for asking the user for one file name to save to.
 */
using System.Windows.Forms;
using Qualero.LineGene;

namespace Qualero.LineGene
{
    public interface IGetSaveFilename
    {
        string GetFilename();
    }
}
