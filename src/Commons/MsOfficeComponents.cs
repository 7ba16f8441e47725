/*
 * Names the Microsoft Office applications the program can refer to.
 */
namespace Qualero.LineGene.Commons {
    public enum MsOfficeComponents {
        Word,
        Excel,
        PowerPoint,
        Outlook
    }
}
