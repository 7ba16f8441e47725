/*
 * Message box contract. The Show methods that offer choices report the button the user pressed as
 * a MsgBoxResult.
 */
namespace Qualero.LineGene
{
    public enum MsgBoxResult
    {
        OK,
        Cancel,
        Yes,
        No
    }

    public interface IMsgBox
    {
        void ShowWarning(string message);
        void ShowError(string message);
        void ShowInformation(string message);

        MsgBoxResult ShowOkCancel(string message);
        MsgBoxResult ShowYesNo(string message);
        MsgBoxResult ShowYesNoCancel(string message);

    }
}
